using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start (example/) as a player does: typed device commands in, the
/// printed log and draw lists out. Each play has its own save folder unless one is given.
/// </summary>
static class Play
{
	public const string Race = "frames 5\ntap 358 145\nframes 4\n";

	public static string Run(string input, string dataDir = null, string facebook = null, string twitter = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"));
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		start.Environment["STANDIN_DATA_DIR"] = dataDir ?? NewDataDir();
		start.Environment["STANDIN_FACEBOOK_ACCOUNT"] = facebook ?? string.Empty;
		start.Environment["STANDIN_TWITTER_ACCOUNT"] = twitter ?? string.Empty;
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(input);
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(120000));
			Assert.Equal(0, process.ExitCode);
			return output;
		}
	}

	public static string NewDataDir()
	{
		return Path.Combine(Path.GetTempPath(), "screenspace-test-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>What was printed from the last echo of this command on.</summary>
	public static string After(string output, string command)
	{
		int at = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
		Assert.True(at >= 0, "no '" + command + "' in the output");
		return output.Substring(at);
	}

	/// <summary>The draw list that the n-th "screen" printed (from 0).</summary>
	public static string Screen(string output, int n)
	{
		string[] parts = output.Split("> screen\n");
		Assert.True(parts.Length > n + 1, "fewer than " + (n + 1) + " screens");
		int end = parts[n + 1].IndexOf("\n> ", StringComparison.Ordinal);
		return end < 0 ? parts[n + 1] : parts[n + 1].Substring(0, end);
	}
}
