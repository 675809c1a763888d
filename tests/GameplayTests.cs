/*
 * Plays the whole game as a separate process through Play.Run, feeding it scripts of device
 * commands (frames, tap, press, type, hold, release, online, screen, objects) and checking the
 * printed log, draw lists and object lists. Play.After cuts the output at the last echo of a
 * command, and Play.Screen picks the n-th draw list, so each check looks only at what followed a
 * chosen step. Play.Race gets from the menu into a race with five frames, a tap on PLAY and four
 * more frames. Tests that need saved state across plays pass one save folder to several runs, and
 * all others get a fresh folder.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test for each part of the game, played through the start as a player would: menu buttons
/// are tapped where the menu draws them (PLAY at 358,145, HOW TO 358,295, QUIT 358,445, FB 40,200,
/// TW 40,400, sound 784,400), the crash screen's share card at 600,300, like at 40,40, rate at
/// 750,40.
/// </summary>
public class GameplayTests
{
	/// <summary>
	/// Counts literal, non-overlapping occurrences, for example count("aaa", "aa") is 1; escaping
	/// lets brackets and dots in log text match as written.
	/// </summary>
	static int count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	/// <summary>
	/// Reads x from the first object-list line that starts with "ship (" after a newline and two
	/// spaces, so lines such as ship/wingLeft never match.
	/// </summary>
	static float shipX(string objects) { return float.Parse(Regex.Match(objects, @"\n  ship \((-?[\d.]+),").Groups[1].Value); }

	[Fact]
	public void StartUpGoesThroughThePreloadSceneAndItsServicesLiveOn()
	{
		// One "__ FB Start" line means the Facebook start is not repeated when the race scene
		// loads, and the globals object must still be listed in the race scene.
		string output = Play.Run(Play.Race + "objects\n");
		Assert.Contains("twitter: init", output);
		Assert.Equal(1, count(output, "__ FB Start"));
		string objects = Play.After(output, "objects");
		Assert.Contains("\n  globals ", objects);
		Assert.Contains("\n  ship ", objects);
	}

	[Fact]
	public void MainMenuPlaysShowsTheTutorialAndTogglesSound()
	{
		// Screen 0 is taken on the tutorial, screen 1 after a tap at 10,10 and the sound toggle,
		// and screen 2 one frame after PLAY; the second sound tap must unpause the listener.
		string output = Play.Run("frames 5\ntap 358 295\nframes 1\nscreen\ntap 10 10\nframes 4\ntap 784 400\nframes 1\nscreen\n" +
		                         "tap 784 400\nframes 2\ntap 358 145\nframes 1\nscreen\nframes 3\nobjects\n");
		Assert.Contains("texture (0.0, 0.0, 800.0, 600.0) tutorial", Play.Screen(output, 0));
		Assert.Contains("audio: listener paused", output);
		Assert.Contains(") soundOff", Play.Screen(output, 1));
		Assert.DoesNotContain("\"PLAY\"", Play.Screen(output, 0));
		Assert.Contains("\"PLAY\"", Play.Screen(output, 1));
		Assert.Contains("audio: listener unpaused", output);
		Assert.Contains("\"Loading...\"", Play.Screen(output, 2));
		// Only output from the PLAY tap on is searched, so the banner has to be hidden when the
		// race is started.
		Assert.Contains("ad: banner (smart banner, Bottom) hidden", Play.After(output, "tap 358 145"));
		Assert.Contains("\n  ship ", Play.After(output, "objects"));
	}

	[Fact]
	public void RateDialogComesOnTheSecondQuitOpensThePageAndQuits()
	{
		string save = Play.NewDataDir();
		// In a fresh save folder the first quit logs Quit with no dialog.
		string first = Play.Run("frames 5\ntap 358 445\nframes 2\n", save);
		Assert.Contains("\nQuit\n", first);
		// The second play in the same folder must show the Rate and Quit dialog, and the tap at
		// 300,350 is expected to act as Rate.
		string second = Play.Run("frames 5\ntap 358 445\nframes 2\nscreen\ntap 300 350\nframes 1\npress Escape\nframes 1\n", save);
		Assert.Contains("button (240.0, 318.0, 120.0, 60.0) \"Rate\"", Play.Screen(second, 0));
		Assert.Contains("button (400.0, 318.0, 120.0, 60.0) \"Quit\"", Play.Screen(second, 0));
		Assert.Contains("OpenURL: http://studio.example/", Play.After(second, "tap 300 350"));
		// Split keeps only the output between the Rate tap and the Escape press, which must hold
		// no Quit; the Escape press must then quit.
		Assert.DoesNotContain("\nQuit\n", Play.After(second, "tap 300 350").Split("> press")[0]);
		Assert.Contains("\nQuit\n", Play.After(second, "press Escape"));
		// A third play in the same folder quits at once again, so the dialog comes only on the
		// second quit.
		string third = Play.Run("frames 5\ntap 358 445\nframes 2\n", save);
		Assert.Contains("\nQuit\n", third);

		string other = Play.NewDataDir();
		Play.Run("frames 5\ntap 358 445\nframes 2\n", other);
		// A second folder repeats the first two plays, but here the tap at 460,350 is expected to
		// take the dialog's Quit button, which quits only after that tap.
		string button2 = Play.Run("frames 5\ntap 358 445\nframes 2\ntap 460 350\nframes 1\n", other);
		Assert.DoesNotContain("\nQuit\n", Play.After(button2, "frames 5").Split("> tap 460")[0]);
		Assert.Contains("\nQuit\n", Play.After(button2, "tap 460 350"));
	}

	[Fact]
	public void SocialLogInDrawsTheNamesAndPicturesOrSaysItIsOffline()
	{
		// Both accounts are given through the environment, so both log-in taps succeed and the
		// screen must show both names, both pictures and exactly two loggedInLight markers.
		string output = Play.Run("frames 5\ntap 40 200\nframes 5\ntap 40 400\nframes 5\nscreen\n", null, "Ann Lee", "annlee");
		string screen = Play.Screen(output, 0);
		Assert.Contains("\"FB: Ann Lee, TW: annlee\"", screen);
		Assert.Contains("Ann Lee large profile image", screen);
		Assert.Contains("annlee profile image", screen);
		Assert.Equal(2, count(screen, "loggedInLight with"));

		// With the connection off, the Facebook tap only shows the offline popup and no log-in is
		// started.
		string offline = Play.Run("online no\nframes 5\ntap 40 200\nframes 1\nscreen\n");
		Assert.Contains("\"No internet connection, connect and click again in 2 seconds\"", Play.Screen(offline, 0));
		Assert.DoesNotContain("facebook: login", offline);
	}

	[Fact]
	public void LeftSteersTheShipAndTheCameraFollows()
	{
		string output = Play.Run(Play.Race + "hold left\nframes 10\nrelease left\nobjects\nframes 30\nobjects\n");
		// Takes the object list printed right after releasing left and stops at the echo of the
		// next command.
		string objects = Play.After(output, "release left").Split("> frames 30")[0];
		float x = shipX(objects);
		// Nine steps of a push that eases up to its full strength and stays there.
		Assert.InRange(x, -2.6f, -2.0f);
		// The shake starts after its first half-second period.
		Assert.Contains("\n  Main Camera (" + x.ToString("F2") + ", 4.50, -15.00)", objects);
		// The left wing sits 1.5 to the left of the ship, so it moves with the ship.
		Assert.Contains("\n  ship/wingLeft (" + (x - 1.5f).ToString("F2"), objects);
		// After takes the last objects echo, so this list is printed thirty frames later, once the
		// shake is running.
		objects = Play.After(output, "objects");
		Match camera = Regex.Match(objects, @"\n  Main Camera \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		// Adds up the camera's distance on each axis from its resting place (ship x, 4.5, -15);
		// for example, an offset of 0.1 on each axis gives 0.3, which is within the range.
		float shake = System.Math.Abs(float.Parse(camera.Groups[1].Value) - shipX(objects)) + System.Math.Abs(float.Parse(camera.Groups[2].Value) - 4.5f) + System.Math.Abs(float.Parse(camera.Groups[3].Value) + 15);
		Assert.InRange(shake, 0.005f, 1.0f);
	}

	[Fact]
	public void TheRaceLaysTheTrackAndPlaysItsSounds()
	{
		string output = Play.Run(Play.Race + "objects\nframes 400\n");
		string objects = Play.After(output, "objects");
		// Exactly 30 cloned track pieces must be listed, each named track/<word> (Clone).
		Assert.Equal(30, Regex.Matches(objects, @"\n  track/\w+ \(Clone\) ").Count);
		Assert.Contains("\n  ship/exhausts/exhaustLeft/sparks (Clone) ", objects);
		Assert.Contains("audio: play 'track", output);
		Assert.Contains("audio: one shot 'vehiclePassBySound'", output);
	}

	[Fact]
	public void TrafficSpawnsOnTheLanesAndComesAtTheShip()
	{
		// Replace turns "frames 10" into "frames 11", so eleven frames pass between the two object
		// dumps.
		string output = Play.Run(Play.Race + "frames 60\nobjects\nframes 10\nobjects\n".Replace("frames 10", "frames 11"));
		// Finds the first traffic vehicle (its name with both Clone suffixes, then x and z) in the
		// dump taken after sixty frames; y must be 0.00.
		Match before = Regex.Match(Play.After(output, "frames 60").Split("> frames 11")[0], @"\n  (traffic/laneSpawn\d/\w+ \(Clone\) \(Clone\)) \(([-\d.]+), 0.00, ([-\d.]+)\)");
		Assert.True(before.Success);
		// Eleven physics steps at 0.5 units a step times the speed multiplier 1.8.
		float z = float.Parse(before.Groups[3].Value) - 9.9f;
		// The same vehicle must be in the last dump with x unchanged and z lower by 9.9.
		Assert.Contains("\n  " + before.Groups[1].Value + " (" + before.Groups[2].Value + ", 0.00, " + z.ToString("F2") + ")", Play.After(output, "frames 11"));
	}

	[Fact]
	public void EnemiesRoamCloseInAndShoot()
	{
		string output = Play.Run(Play.Race + "frames 400\nobjects\n");
		Assert.Contains("audio: one shot 'rocket fire' on enemyMissileShooter", output);
		Assert.Contains("audio: play 'laser' on enemyRayShooter", output);
		// They start 300 to 360 ahead of the ship and close in on it.
		string objects = Play.After(output, "objects");
		foreach (string enemy in new[] { "enemyRayShooter", "enemyRayShooterRotating", "enemyRotatingDiagonal", "enemyMissileShooter" })
			Assert.InRange(float.Parse(Regex.Match(objects, @"\n  " + enemy + @" \([-\d.]+, 0.00, ([-\d.]+)\)").Groups[1].Value), -30.0f, 260.0f);
	}

	[Fact]
	public void AVehicleReachingTheShipBringsUpTheCrashScreenWithTheScore()
	{
		// Five hundred frames with no steering are enough for a vehicle to reach the ship.
		string output = Play.Run(Play.Race + "frames 500\nscreen\n");
		Match score = Regex.Match(Play.After(output, "screen"), "\"Your score: ([\\d.]+)\"");
		Assert.True(score.Success);
		Assert.True(float.Parse(score.Groups[1].Value) > 2.0f);
		// The save folder is new, so the printed high score must equal this run's score.
		Assert.Contains("\"High Score: " + score.Groups[1].Value + "\"", output);
	}

	[Fact]
	public void CrashScreenSharesRatesOnceRestartsAndShowsAnAdOnTheFifth()
	{
		// Sharing from the crash screen has to ask for a Facebook log-in and then post, and the
		// rate tap has to open the store page; the two taps at 400,500 must load a level and leave
		// no score on screen 1.
		string output = Play.Run(Play.Race + "frames 500\ntap 600 300\nframes 150\ntap 750 40\nframes 5\nscreen\ntap 400 500\ntap 400 500\nframes 2\nscreen\n", null, "Ann Lee");
		Assert.Contains("facebook: login asked", Play.After(output, "tap 600 300"));
		Assert.Contains("facebook: post by Ann Lee: Beat my previous top score", output);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.valrovikgames.crashonator", Play.After(output, "tap 750 40"));
		Assert.DoesNotContain("iCrashALot", Play.Screen(output, 0));
		Assert.Contains("__ Load level", Play.After(output, "tap 400 500"));
		Assert.DoesNotContain("Your score", Play.Screen(output, 1));

		// Five rounds of crashing and restarting; exactly one interstitial in all, found after the
		// last "frames 600" echo, shows that it is the fifth restart that brings it.
		string crashes = Play.Run(Play.Race + string.Concat(System.Linq.Enumerable.Repeat("frames 600\ntap 400 500\ntap 400 500\n", 5)));
		Assert.Equal(1, count(crashes, "ad: interstitial shown"));
		Assert.Contains("ad: interstitial shown", Play.After(crashes, "frames 600"));
	}

	[Fact]
	public void ConnectionIsRecheckedAfterSceneLoadsAndEveryThirtySeconds()
	{
		string output = Play.Run("frames 5\nframes 150\nonline no\nframes 1500\ntap 40 200\nframes 1\nscreen\n");
		// Exactly two ping tests must start during the 150 frames, and exactly one during the 1500
		// frames after going offline.
		Assert.Equal(2, count(Play.After(output, "frames 150").Split("> online")[0], "Connection ping test started"));
		Assert.Equal(1, count(Play.After(output, "online no").Split("> tap")[0], "Connection ping test started"));
		Assert.Contains("\"No internet connection, connect and click again in 2 seconds\"", Play.Screen(output, 0));
	}

	[Fact]
	public void PopupsShowOneAtATimeForTheirTime()
	{
		// Two taps while offline ask for two popups; screens 0 and 1 (taken 120 frames apart) must
		// each show exactly one, and by screen 2 (240 frames later) none is left.
		string output = Play.Run("online no\nframes 5\ntap 40 200\ntap 40 400\nframes 1\nscreen\nframes 120\nscreen\nframes 120\nscreen\n");
		Assert.Contains("box (280.0, 0.0, 520.0, 70.0) \"No internet", Play.Screen(output, 0));
		Assert.Equal(1, count(Play.Screen(output, 0), "No internet"));
		Assert.Equal(1, count(Play.Screen(output, 1), "No internet"));
		Assert.Equal(0, count(Play.Screen(output, 2), "No internet"));
	}

	[Fact]
	public void AdsAreCreatedLoadedShownAndHidden()
	{
		string output = Play.Run(Play.Race);
		Assert.Contains("ad: banner (smart banner, Bottom) YOUR_ADMOB_BANNER_AD_UNIT_ID requested, keywords: game", output);
		Assert.Contains("ad: interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID requested", output);
		Assert.Contains("HandleAdLoaded event received.banner", output);
		Assert.Contains("HandleAdLoaded event received.interstitial", output);
		// The banner must be shown before it is hidden.
		Assert.True(output.IndexOf("ad: banner (smart banner, Bottom) shown") < output.IndexOf("ad: banner (smart banner, Bottom) hidden"));
	}

	[Fact]
	public void ConsoleListsSetsAndSendsVariables()
	{
		// BackQuote opens the console, a typed prefix draws a completion and Tab fills it in; an
		// unclosed quote gives a type error; the tap at 70,60 starts a server so the later set is
		// sent by RPC; Substring(9) drops Race's leading "frames 5\n" (nine characters).
		string output = Play.Run("frames 5\npress BackQuote\ntype m_shipHorSteerM\nframes 1\nscreen\npress Tab\ntype 3\npress Return\ntype m_zVelocityMultiplier \"abc\npress Return\nframes 1\nscreen\n" +
		                         "tap 70 60\ntype m_zVelocityMultiplier 2\npress Return\npress BackQuote\n" + Play.Race.Substring(9) + "hold left\nframes 10\nobjects\n");
		Assert.Contains("label (0.0, 320.0, 120.0, 20.0) \"m_shipHorSteerM\"", Play.Screen(output, 0));
		Assert.Contains("label (116.0, 320.0, 56.0, 20.0) \"axSpeed\"", Play.Screen(output, 0));
		Assert.Contains("\"m_shipHorSteerMaxSpeed 3\"", Play.Screen(output, 1));
		// A quote with no closing quote is a character of a string argument.
		Assert.Contains("\"ERR: type mismatch between the actual variable and the inputed data", Play.Screen(output, 1));
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("RPC ReceiveGlobalVariable(m_shipHorSteerMaxSpeed, 3) to Others", output);
		float x = shipX(Play.After(output, "objects"));
		// After the console set the steer speed to 3, the same ten frames of left must leave x
		// between -0.7 and -0.4, far less than the -2.6 to -2.0 in
		// LeftSteersTheShipAndTheCameraFollows.
		Assert.InRange(x, -0.7f, -0.4f);
	}

	[Fact]
	public void NetworkDebugGuiStartsAServerConnectsAndDisconnects()
	{
		string output = Play.Run("frames 5\ntap 70 60\nframes 1\nscreen\ntap 70 160\ntap 70 120\nframes 1\nscreen\n");
		Assert.Contains("network: server on port 25001 for 32 connections", output);
		Assert.Contains("label (10.0, 70.0, 200.0, 20.0) \"Status: Connected\"", Play.After(output, "tap 70 60"));
		Assert.Contains("network: disconnect", output);
		Assert.Contains("network: connect to 127.0.0.1:25001", output);
	}
}
