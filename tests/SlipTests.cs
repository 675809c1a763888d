using Simple;
using UnityEngine;
using Xunit;

/// <summary>
/// Plain slips that gave wrong results on a job's path, each mended in place. The rate dialog's
/// counter is JobTests.RateDialogComesOnTheSecondQuitOpensThePageAndQuits.
/// </summary>
public class SlipTests
{
	[Fact]
	public void CameraShakeKeepsAnOffsetWithinItsAmplitude()
	{
		World.Reset();
		CameraShake shake = null;
		World.Start(delegate
		{
			new GameObject("globals").AddComponent<Globals>();
			shake = new GameObject("camera").AddComponent<CameraShake>();
			shake.m_shakeAmplitudeUser = 3.0f;
			shake.m_shakeFrequencyUser = 5.0f;
		});
		UnityEngine.Random.seed = 3;
		float longest = 0;
		for (int i = 0; i < 300; i++)
		{
			World.Frames(1);
			longest = Mathf.Max(longest, shake.transform.position.magnitude);
			shake.transform.position = Vector3.zero;
		}
		// Each axis is at most the amplitude, so no offset is longer than 3 * sqrt(3).
		Assert.InRange(longest, 1.0f, 5.2f);
	}

	[Fact]
	public void AVehicleIsRecycledOnceItIsTheOvershootPastTheLanesEnd()
	{
		World.Reset();
		GameObject vehicles = new GameObject("vehicles");
		new GameObject("car").transform.parent = vehicles.transform;
		Host.RegisterResource("Prefabs/test/vehicles", vehicles);
		GameObject spawn = null;
		World.Start(delegate
		{
			new GameObject("globals").AddComponent<Globals>();
			GameObject traffic = new GameObject("traffic");
			TrafficSpawner spawner = traffic.AddComponent<TrafficSpawner>();
			TrafficSpawner.LaneEditorInfo lane = new TrafficSpawner.LaneEditorInfo();
			lane.laneVehicleSpawnLocationDummy = spawn = new GameObject("spawn");
			spawn.transform.position = new Vector3(0, 0, 100);
			lane.laneVehicleDestroyLocationDummy = new GameObject("end");
			spawner.m_lanePresets = new TrafficSpawner.LaneEditorInfo[] { lane };
			spawner.m_parameters = new TrafficSpawner.Parameters();
			spawner.m_parameters.m_prefabWithChildModelsToSpawn = vehicles;
			spawner.m_parameters.m_minSpawnDistanceBetweenVehicles = 1000;
			spawner.m_customSpawnFrequencies = new TrafficSpawner.SpawnFrequencyCollection();
			spawner.m_customSpawnFrequencies.spawnFrequencies = new TrafficSpawner.SpawnFrequency[0];
		});
		float farthest = 0;
		bool spawned = false;
		for (int i = 0; i < 400; i++)
		{
			World.Frames(1);
			Transform vehicle = spawn.transform.childCount > 0 ? spawn.transform.GetChild(0) : null;
			if (vehicle != null && vehicle.gameObject.activeSelf)
			{
				spawned = true;
				farthest = Mathf.Max(farthest, Vector3.Distance(vehicle.position, spawn.transform.position));
			}
			else if (spawned)
				break;
		}
		Assert.True(spawned);
		// The lane is 100 long and the overshoot 40; a vehicle moves 0.9 a step.
		Assert.InRange(farthest, 139.0f, 140.0f);
	}

	[Fact]
	public void MissileShooterLightsBlinkOnlyWhileClosingInAndFiring()
	{
		World.Reset();
		GameObject holder = new GameObject("missileHolder");
		new GameObject("missile").transform.parent = holder.transform;
		holder.AddComponent<Rigidbody>();
		holder.AddComponent<EnemyMissile>();
		Host.RegisterResource("Prefabs/enemy/missileHolder", holder);
		Host.RegisterResource("sound/rocket fire", AudioClip.Create("rocket fire", 44100, 1, 44100, false));
		Transform light = null;
		World.Start(delegate
		{
			new GameObject("globals").AddComponent<Globals>();
			GameObject shooter = new GameObject("shooter");
			shooter.transform.position = new Vector3(0, 0, 60);
			light = new GameObject("lightFlarePlane").transform;
			light.parent = shooter.transform;
			shooter.AddComponent<AudioSource>();
			shooter.AddComponent<EnemyMissileShooter>().m_playerShip = new GameObject("ship");
		});
		// It roams for at least a second first.
		World.Frames(45);
		Assert.Equal(Vector3.zero, light.localScale);
		bool lit = false;
		for (int i = 0; i < 300 && !lit; i++)
		{
			World.Frames(1);
			lit = light.localScale.x > 0;
		}
		Assert.True(lit);
	}

	[Fact]
	public void AQuotedArgumentFollowedByAnotherIsTwoArguments()
	{
		SimpleContainer args = new SimpleContainer("m_zVelocityMultiplier \"a b\" 5");
		Assert.Equal(2, args.size);
		Assert.Equal("a b", args.getAtIndex(0).sData);
		Assert.Equal(5, args.getAtIndex(1).iData);
		Assert.Contains("\"ERR: invalid num args for 'set' , must be: 'varName value'\"", RuleTests.Console("m_zVelocityMultiplier \"a b\" 5"));
	}
}
