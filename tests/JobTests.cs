using Xunit;

/// <summary>
/// One test a job of the game, played through the start as a player would.
/// </summary>
public class JobTests
{
	[Fact]
	public void StartUpGoesThroughThePreloadSceneAndItsServicesLiveOn()
	{
		string output = Play.Run("frames 5\nscreen\n" + "tap 358 145\nframes 3\nobjects\n");
		Assert.Contains("ad: banner (smart banner, Bottom) shown", output);
		Assert.Contains("twitter: init", output);
		string objects = Play.After(output, "objects");
		Assert.Contains("  globals ", objects);
		Assert.Contains("  ship ", objects);
	}
}
