/*
 * Checks the game's rules by running its own classes in the test process and driving them through
 * the World and Host harness: typed keys, touches, frames and scene loads. Most tests first call
 * World.Reset, which gives a fresh engine and fresh Globals, then build a small scene and read
 * values back from Globals, the screen's draw list or the objects themselves. The Console helper
 * puts the console components on one object, opens the console and types each line in turn, so
 * several console checks can share one run. Tests that change persistent data or the screen use
 * their own data folder.
 */
using System.Collections.Generic;
using System.IO;
using Simple;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game's play rests on, run in-process through the game's own classes.
/// </summary>
public class RuleTests
{
	[Fact]
	public void ContainerTakesTheCommandAndTypedArgumentsSkippingDoubledSpaces()
	{
		// The two spaces after "0" must not produce an empty argument: only the four values after
		// the command count, so size is 4.
		SimpleContainer args = new SimpleContainer("set 0  1.5 word 7");
		Assert.Equal("set", args.command);
		Assert.Equal(4, args.size);
		Assert.True(args.getAtIndex(0).isInt());
		Assert.Equal(0, args.getAtIndex(0).iData);
		Assert.True(args.getAtIndex(1).isFloat());
		Assert.Equal(1.5f, args.getAtIndex(1).fData);
		Assert.True(args.getAtIndex(2).isString());
		Assert.Equal("word", args.getAtIndex(2).sData);
		Assert.Equal(7, args.getAtIndex(3).iData);
		// A command with no arguments gives size 0.
		Assert.Equal(0, new SimpleContainer("set").size);
	}

	/// <summary>The console on the preload scene's object, shown; each line is typed and run.</summary>
	internal static string Console(params string[] lines)
	{
		// Reset comes first so each call starts from default variables, and earlier tests cannot
		// affect the result.
		World.Reset();
		World.Start(delegate
		{
			GameObject globals = new GameObject("globals");
			globals.AddComponent<Globals>();
			globals.AddComponent<NetworkView>();
			globals.AddComponent<NXConsole>();
			globals.AddComponent<SimpleConsole>();
		});
		// The back quote opens the console, and the next frame lets it show before anything is
		// typed.
		Host.PressKey(KeyCode.BackQuote);
		World.Frames(1);
		foreach (string line in lines)
		{
			Host.Type(line);
			World.Frames(1);
			Host.PressKey(KeyCode.Return);
			// Two frames after Return let the line run and its reply be drawn before the next line
			// is typed.
			World.Frames(2);
		}
		return World.Screen();
	}

	[Fact]
	public void ConsoleSetsAVariableOrSaysWhatIsWrong()
	{
		// Two lines set values, and three fail: "abc" is not a float, "1 2" has too many values,
		// and m_bogus is not a variable.
		string screen = Console("m_missileMaxSpeed 3", "m_zVelocityMultiplier 2.5", "m_shipHorSteerMaxSpeed abc", "m_shipHorSteerMaxSpeed 1 2", "m_bogus 1");
		Assert.Equal(3.0f, Globals.variables.m_missileMaxSpeed);
		Assert.Contains("\"m_missileMaxSpeed 3\"", screen);
		Assert.Equal(2.5f, Globals.variables.m_zVelocityMultiplier);
		Assert.Contains("\"ERR: type mismatch between the actual variable and the inputed data, type must be: System.Single,", screen);
		Assert.Contains("\"ERR: invalid num args for 'set' , must be: 'varName value'\"", screen);
		// 80 is the value left by World.Reset, so neither failed line changed it.
		Assert.Equal(80.0f, Globals.variables.m_shipHorSteerMaxSpeed);
		Assert.Contains("\"ERR: unknown command: m_bogus\"", screen);
	}

	[Fact]
	public void ZeroWeightsAreNeverDrawnAndTheOthersByTheirShare()
	{
		// The weights sum to 4, so 1 becomes 0.25 and 3 becomes 0.75, while the zeros stay 0.
		float[] normalized = NXMath.ComputeNormalizedProbabilities(new float[] { 1, 0, 3, 0 });
		Assert.Equal(new float[] { 0.25f, 0, 0.75f, 0 }, normalized);
		// A fixed seed makes the 4000 draws repeat from run to run.
		UnityEngine.Random.seed = 7;
		int[] drawn = new int[4];
		for (int i = 0; i < 4000; i++)
			drawn[NXMath.ChooseItemBasedOnProbability(normalized)]++;
		Assert.Equal(0, drawn[1]);
		Assert.Equal(0, drawn[3]);
		// A 0.25 share of 4000 is 1000, and the check allows 150 either way.
		Assert.InRange(drawn[0], 850, 1150);
		Assert.Equal(4000, drawn[0] + drawn[2]);
	}

	[Fact]
	public void SaveGameValuesLastWhenPlayerPrefsAreReadAgain()
	{
		string folder = Play.NewDataDir();
		Host.SetPersistentDataPath(folder);
		SaveGame save = new SaveGame();
		Assert.Equal(0, save.rateMessageCounter);
		save.highScore = 12.5f;
		save.rateMessageCounter += 1;
		save.rateMessageCounter += 1;
		save.wasRateButtonPressed = true;

		// Setting the same folder again and building a new SaveGame makes it read back what the
		// first one stored.
		Host.SetPersistentDataPath(folder);
		SaveGame again = new SaveGame();
		Assert.Equal(12.5f, again.highScore);
		Assert.Equal(2, again.rateMessageCounter);
		Assert.True(again.wasRateButtonPressed);
	}

	[Fact]
	public void ScoreGrowsOnlyInTheRaceAndTheCrashKeepsItAndShowsTheScreenOnce()
	{
		World.Reset();
		// The collision screen prefab is registered so the crash has something to instantiate.
		Host.RegisterResource("Prefabs/collisionScreen", new GameObject("collisionScreen"));
		Host.RegisterScene("menu", delegate { new GameObject("globals").AddComponent<Globals>(); });
		World.Start(delegate { });
		Host.Start("menu");
		World.Frames(50);
		// After 50 frames in the menu, the score has not moved.
		Assert.Equal(0.0f, Globals.GameScene.m_gameScore);

		Application.LoadLevel("race");
		World.Frames(51);
		// After 51 frames in the race, the score is close to 1.
		Assert.InRange(Globals.GameScene.m_gameScore, 0.99f, 1.01f);

		Globals.GameScene.m_showCrashScreen = true;
		World.Frames(20);
		// After the crash flag is set, the score matches the score saved before the collision and
		// grows by no more than a few hundredths. Only one screen clone exists after 20 frames.
		Assert.Equal(Globals.GameScene.m_gameScore, Globals.GameScene.m_gameScoreBeforeCollision);
		Assert.InRange(Globals.GameScene.m_gameScore, 0.99f, 1.03f);
		Assert.Single(Host.Objects().FindAll(o => o.StartsWith("collisionScreen (Clone) ")));
	}

	/// <summary>
	/// Records each button ID passed to the callback, in the order it is handled.
	/// </summary>
	class Recorder : NXButtonCallback
	{
		public List<string> handled = new List<string>();
		public override void OnClickedCallback(string buttonID) { handled.Add(buttonID); }
	}

	[Fact]
	public void ARepeatedPressIsQueuedOnceAndTheQueueEmpties()
	{
		Recorder buttons = new GameObject("menu").AddComponent<Recorder>();
		buttons.EnqueueButtonPress("PLAY");
		buttons.EnqueueButtonPress("QUIT");
		buttons.EnqueueButtonPress("PLAY");
		// The second trigger adds nothing, which shows the first one emptied the queue.
		buttons.TriggerButtonCallbacks();
		buttons.TriggerButtonCallbacks();
		Assert.Equal(new[] { "PLAY", "QUIT" }, buttons.handled);
	}

	/// <summary>
	/// Unity raises trigger events only when one side has a Rigidbody. The empty wing array means
	/// the controller has no wing objects.
	/// </summary>
	static MyController ship()
	{
		GameObject ship = new GameObject("ship");
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<BoxCollider>().isTrigger = true;
		MyController controller = ship.AddComponent<MyController>();
		controller.m_userInput = ship.AddComponent<NXShipUserInput>();
		controller.m_wings = new GameObject[0];
		return controller;
	}

	[Fact]
	public void KeysSetTheSpeedMultiplierAndSteerWithARampedCappedSpeed()
	{
		World.Reset();
		MyController controller = null;
		World.Start(delegate
		{
			new GameObject("globals").AddComponent<Globals>();
			controller = ship();
		});
		// Holding up gives 3.1, holding down gives 0.4, and holding neither gives 1.8.
		Host.HoldKey("up");
		World.Frames(1);
		Assert.Equal(3.1f, Globals.variables.m_zVelocityMultiplier);
		Host.ReleaseKey("up");
		Host.HoldKey("down");
		World.Frames(1);
		Assert.Equal(0.4f, Globals.variables.m_zVelocityMultiplier);
		Host.ReleaseKey("down");
		World.Frames(1);
		Assert.Equal(1.8f, Globals.variables.m_zVelocityMultiplier);

		// The push ramps up to its full 5 at once, and the speed eases up to where the damping
		// takes what that push adds, with no jump above it or drop; a lower maximum caps it.
		Host.HoldKey("right");
		float last = 0;
		for (int i = 0; i < 130; i++)
		{
			World.Frames(1);
			Assert.InRange(controller.rigidbody.velocity.x, last, 24.32f);
			last = controller.rigidbody.velocity.x;
		}
		Assert.InRange(last, 24.2f, 24.32f);
		// Lowering the maximum to 10 caps the speed at exactly 10 on the next frame.
		Globals.variables.m_shipHorSteerMaxSpeed = 10;
		World.Frames(1);
		Assert.Equal(10.0f, controller.rigidbody.velocity.x);
		Host.ReleaseKey("right");
		// After the key is released, 50 frames bring the speed below 0.1.
		World.Frames(50);
		Assert.InRange(controller.rigidbody.velocity.x, 0.0f, 0.1f);
	}

	[Fact]
	public void PickUpsAddScoreOrFreezeAndAnyOtherTriggerCrashes()
	{
		World.Reset();
		World.Start(delegate
		{
			new GameObject("globals").AddComponent<Globals>();
			ship();
		});
		World.Frames(1);
		string[] tags = { "powerUpSmall", "powerUpLarge", "powerUpFreeze" };
		// These are running totals. The small pickup adds 30 and the large one adds 100, while the
		// freeze pickup adds nothing but sets the 1.5 timer. The 0.2 margin allows for score
		// gained over the frames in between.
		float[] scores = { 30, 130, 130 };
		for (int i = 0; i < tags.Length; i++)
		{
			GameObject pickUp = new GameObject(tags[i]);
			pickUp.tag = tags[i];
			pickUp.AddComponent<BoxCollider>().isTrigger = true;
			World.Frames(1);
			Object.Destroy(pickUp);
			Assert.InRange(Globals.GameScene.m_gameScore - scores[i], 0.0f, 0.2f);
			Assert.False(Globals.GameScene.m_showCrashScreen);
		}
		Assert.Equal(1.5f, Globals.GameScene.m_enemyFreezeTimer);
		// An untagged trigger counts as a crash.
		new GameObject("car").AddComponent<BoxCollider>().isTrigger = true;
		World.Frames(1);
		Assert.True(Globals.GameScene.m_showCrashScreen);
	}

	[Fact]
	public void HelpersForOtherCode()
	{
		World.Reset();
		GameObject template = new GameObject("template");
		World.Start(delegate { });
		// The name begins with a slash because it is added straight onto persistentDataPath.
		NXHelpers.TakeScreenshotPNGAndSaveToFile("/shot.png");
		byte[] png = File.ReadAllBytes(Application.persistentDataPath + "/shot.png");
		// Compares header bytes at fixed offsets with their expected values.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 3, 32, 0, 0, 2, 88 }, new byte[] { png[0], png[1], png[2], png[3], png[16], png[17], png[18], png[19], png[20], png[21], png[22], png[23] });

		PrefabCache cache = new PrefabCache(template, null, 1);
		GameObject first = cache.InstantiateObject();
		GameObject second = cache.InstantiateObject();
		Assert.NotSame(first, second);
		// DestroyObject deactivates the object and keeps it, so the next InstantiateObject returns
		// that same object and reactivates it.
		cache.DestroyObject(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, cache.InstantiateObject());
		Assert.True(first.activeSelf);
		// Reused, it is listed as active once; destroying the cache destroys what it made.
		System.Collections.IList active = (System.Collections.IList)typeof(PrefabCache).GetField("m_activeObjects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cache);
		// The active list holds two entries, so the reused object appears only once.
		Assert.Equal(2, active.Count);
		cache.DestroyObject(second);
		cache.DestroyCache();
		// Unity destroys objects at the end of the frame, so a frame must pass before they compare
		// equal to null.
		World.Frames(1);
		Assert.True(first == null && second == null);

		Transform t = new GameObject("pair").transform;
		// The second call returns the component added by the first.
		Assert.Same(t.GetOrAddComponent<NXBooleanPair>(), t.GetOrAddComponent<NXBooleanPair>());

		Host.TouchUp(100, 50);
		// With true, the touch's y of 50 is checked directly against 40 to 60. With false, it is
		// measured from the bottom, so 600 − 50 = 550 falls inside 540 to 560.
		Assert.True(NXHelpers.IsAnyUpTouchOnRect(new Rect(90, 40, 20, 20), 600, true));
		Assert.False(NXHelpers.IsAnyUpTouchOnRect(new Rect(90, 540, 20, 20), 600, true));
		Assert.True(NXHelpers.IsAnyUpTouchOnRect(new Rect(90, 540, 20, 20), 600, false));
	}
}
