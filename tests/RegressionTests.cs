/*
 * Runs single game components inside the test process instead of as a separate game. World.Reset
 * clears the scene, World.Start runs a delegate that builds objects and sets fields, World.Frames
 * steps the scene, and World.log collects the lines it logs. Anything a component loads by path is
 * registered on Host before World.Start. Each test builds the smallest scene that reproduces one
 * behaviour and checks positions, scales, rotations, private lists or log lines. Because World and
 * the environment variables are shared by every test, these tests depend on the assembly setting
 * in Play.cs that runs tests one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Simple;
using UnityEngine;
using Xunit;

/// <summary>
/// Faults that gave wrong results in play, each mended in place. The rate dialog's counter and its
/// default button place are GameplayTests.RateDialogComesOnTheSecondQuitOpensThePageAndQuits.
/// </summary>
public class RegressionTests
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
		// A fixed seed makes the 300 frames of shake the same on every run.
		UnityEngine.Random.seed = 3;
		float longest = 0;
		for (int i = 0; i < 300; i++)
		{
			World.Frames(1);
			longest = Mathf.Max(longest, shake.transform.position.magnitude);
			// Moving the camera back to the origin each frame keeps the offsets from adding up, so
			// each measure is one frame's offset.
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
			// The vehicle is looked up as child 0 of the spawn dummy.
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

	/// <summary>A missile shooter 60 ahead of a ship with no collider, with one light.</summary>
	static EnemyMissileShooter missileShooter()
	{
		World.Reset();
		GameObject holder = new GameObject("missileHolder");
		new GameObject("missile").transform.parent = holder.transform;
		holder.AddComponent<Rigidbody>();
		holder.AddComponent<EnemyMissile>();
		Host.RegisterResource("Prefabs/enemy/missileHolder", holder);
		// A clip of 44100 samples at 44100 Hz lasts one second.
		Host.RegisterResource("sound/rocket fire", AudioClip.Create("rocket fire", 44100, 1, 44100, false));
		EnemyMissileShooter shooter = null;
		World.Start(delegate
		{
			new GameObject("globals").AddComponent<Globals>();
			GameObject shooterObject = new GameObject("shooter");
			shooterObject.transform.position = new Vector3(0, 0, 60);
			// The light is the shooter's only child, so tests reach it with GetChild(0).
			new GameObject("lightFlarePlane").transform.parent = shooterObject.transform;
			shooterObject.AddComponent<AudioSource>();
			shooter = shooterObject.AddComponent<EnemyMissileShooter>();
			shooter.m_playerShip = new GameObject("ship");
		});
		return shooter;
	}

	[Fact]
	public void MissileShooterLightsBlinkOnlyWhileClosingInAndFiring()
	{
		Transform light = missileShooter().transform.GetChild(0);
		// It roams for at least a second first.
		World.Frames(45);
		// A zero scale means the light is off while the shooter roams.
		Assert.Equal(Vector3.zero, light.localScale);
		bool lit = false;
		// Steps up to 300 more frames until the light's scale becomes positive.
		for (int i = 0; i < 300 && !lit; i++)
		{
			World.Frames(1);
			lit = light.localScale.x > 0;
		}
		Assert.True(lit);
	}

	[Fact]
	public void AMissileThatFliesOutIsListedAndRecycledOnce()
	{
		EnemyMissileShooter shooter = missileShooter();
		// Reads the private m_missiles list by reflection, so it can be watched while the game
		// runs.
		IList missiles = (IList)typeof(EnemyMissileShooter).GetField("m_missiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shooter);
		int most = 0;
		// Several volleys of three, none of which hits anything.
		for (int i = 0; i < 1000; i++)
		{
			World.Frames(1);
			most = Math.Max(most, missiles.Count);
			// A HashSet of the same size as the list means no missile is listed twice.
			Assert.Equal(missiles.Count, new HashSet<object>(missiles.Cast<object>()).Count);
		}
		// At least two missiles at once shows that volleys were fired, and no more than three
		// shows that each one is taken out of the list.
		Assert.InRange(most, 2, 3);
	}

	[Fact]
	public void AdsWaitForTheirStartAndASecondStartReleasesTheFirstAds()
	{
		World.Reset();
		// Leaving a crash screen before any ads exist requests nothing.
		AdsMenu.ShowFullscreenAd(false);
		World.Start(delegate { new GameObject("ads").AddComponent<AdsMenu>(); });
		World.Frames(1);
		// A second AdsMenu added after the start has to destroy the first banner and interstitial
		// and request new ones, which gives two banner requests in all.
		new GameObject("ads again").AddComponent<AdsMenu>();
		World.Frames(1);
		Assert.Contains("ad: banner (smart banner, Bottom) destroyed", World.log);
		Assert.Contains("ad: interstitial destroyed", World.log);
		Assert.Equal(2, World.log.FindAll(line => line.StartsWith("ad: banner (smart banner, Bottom) YOUR_ADMOB_BANNER_AD_UNIT_ID requested")).Count);
	}

	[Fact]
	public void ALoggedInAccountLikesAndPostsAtOnce()
	{
		World.Reset();
		Environment.SetEnvironmentVariable("STANDIN_FACEBOOK_ACCOUNT", "Ann Lee");
		Environment.SetEnvironmentVariable("STANDIN_TWITTER_ACCOUNT", "annlee");
		NXFacebook facebook = null;
		NXTwitter twitter = null;
		World.Start(delegate
		{
			GameObject globals = new GameObject("globals");
			globals.AddComponent<Globals>();
			globals.AddComponent<InternetConnectionChecker>();
			facebook = globals.AddComponent<NXFacebook>();
			twitter = globals.AddComponent<NXTwitter>();
		});
		World.Frames(5);
		facebook.LoginUser();
		twitter.DoLogin();
		World.Frames(3);

		// Clearing the log leaves only the lines from the calls after the log-ins, so a new log-in
		// request would show up.
		World.log.Clear();
		facebook.LoginUserAndLike("123");
		facebook.LoginAndPostHighScore(30);
		twitter.LoginAndPostScore(7);
		// The variables are cleared before any assertion, so a failure cannot leave accounts set
		// for later tests.
		Environment.SetEnvironmentVariable("STANDIN_FACEBOOK_ACCOUNT", null);
		Environment.SetEnvironmentVariable("STANDIN_TWITTER_ACCOUNT", null);
		Assert.Contains("facebook: API POST 123/likes", World.log);
		Assert.Contains(World.log, line => line.StartsWith("facebook: post by Ann Lee: Beat my previous top score in Crashonator -> I didn't crash for 30.00"));
		Assert.Contains(World.log, line => line.StartsWith("twitter: post by annlee: I didn't crash for 7.00"));
		Assert.DoesNotContain(World.log, line => line.StartsWith("facebook: login asked") || line.StartsWith("twitter: sign-in asked"));
	}

	[Fact]
	public void ASkinsObjectsTakeItsTexturesWhenItIsSwitchedOn()
	{
		World.Reset();
		Texture[] textures = { new Texture2D(4, 4), new Texture2D(4, 4) };
		textures[0].name = "skin 0";
		textures[1].name = "skin 1";
		Material track = new Material(Shader.Find("Diffuse"));
		track.name = "track";
		// The shared track material starts with skin 0's texture.
		track.mainTexture = textures[0];
		SkinSwapper skins = null;
		Renderer[] decor = new Renderer[2];
		World.Start(delegate
		{
			GameObject camera = new GameObject("camera");
			camera.AddComponent<Camera>();
			TextureSwapper swapper = camera.AddComponent<TextureSwapper>();
			TextureSwapper.Swap swap = new TextureSwapper.Swap();
			swap.m_material = track;
			swap.m_textures = textures;
			swapper.m_swaps = new TextureSwapper.Swap[] { swap };
			skins = camera.AddComponent<SkinSwapper>();
			skins.m_textureSwapper = swapper;
			skins.m_camera = camera;
			skins.m_vignette = camera;
			// Each skin turns on its own decor object, and both decor objects use the track
			// material.
			skins.m_skins = new SkinSwapper.SkinGameObjects[2];
			for (int i = 0; i < 2; i++)
			{
				decor[i] = new GameObject("skin" + i + "Decor").AddComponent<Renderer>();
				decor[i].sharedMaterial = track;
				skins.m_skins[i] = new SkinSwapper.SkinGameObjects();
				skins.m_skins[i].m_gameObjectsToActivate = new GameObject[] { decor[i].gameObject };
			}
		});
		World.Frames(1);
		// After one frame skin 1's decor must be switched off.
		Assert.False(decor[1].gameObject.activeSelf);
		skins.SetSkin(1);
		Assert.Equal("skin 1", decor[1].material.mainTexture.name);
	}

	/// <summary>
	/// Gives the angle in degrees between two rotations: the absolute dot product of unit
	/// quaternions is the cosine of half the angle, and Min keeps rounding from going above 1. For
	/// example, identity and 30 degrees about up give a dot of cos 15 degrees, about 0.966; acos of
	/// that is 0.2618, and doubled it is 30 degrees.
	/// </summary>
	static float angle(Quaternion a, Quaternion b)
	{
		float dot = Mathf.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
		return 2.0f * (float)Math.Acos(Mathf.Min(dot, 1.0f)) * Mathf.Rad2Deg;
	}

	[Fact]
	public void SteerAndWingRotationsTurnToTheirLimitAndStayThere()
	{
		World.Reset();
		NXBooleanPair input = null;
		Quaternion start = Quaternion.AngleAxis(30, Vector3.up);
		List<Transform> turned = new List<Transform>();
		World.Start(delegate
		{
			input = new GameObject("input").AddComponent<NXBooleanPair>();
			foreach (Type rotator in new[] { typeof(ObjectRotatorWithDamping), typeof(ShipSteerXAxisRotation), typeof(ShipSteerYAxisRotation), typeof(ShipSteerZAxisRotation), typeof(ShipWingHorizontalRotation), typeof(ShipWingVerticalRotation) })
			{
				GameObject body = new GameObject(rotator.Name);
				body.transform.rotation = start;
				body.AddComponent<Rigidbody>();
				// Every rotator type has a public m_input field, and it is set by reflection on
				// the component just added.
				rotator.GetField("m_input").SetValue(body.AddComponent(rotator), input);
				turned.Add(body.transform);
			}
		});
		input.a = true;
		World.Frames(100);
		foreach (Transform body in turned)
			Assert.InRange(angle(start, body.rotation), 24.9f, 25.1f);
	}

	[Fact]
	public void AQuotedArgumentFollowedByAnotherIsTwoArguments()
	{
		SimpleContainer args = new SimpleContainer("m_zVelocityMultiplier \"a b\" 5");
		// The name is not counted; the quoted "a b" stays one string argument without its quotes,
		// and 5 is parsed as an integer.
		Assert.Equal(2, args.size);
		Assert.Equal("a b", args.getAtIndex(0).sData);
		Assert.Equal(5, args.getAtIndex(1).iData);
		// The console gets two values where set takes one, so it must print the argument-count
		// error.
		Assert.Contains("\"ERR: invalid num args for 'set' , must be: 'varName value'\"", RuleTests.Console("m_zVelocityMultiplier \"a b\" 5"));
	}
}
