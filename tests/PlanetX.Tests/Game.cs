using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using PlanetXSerializableClasses;
using ProtoBuf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game from its start (host/) as a player would, with typed commands, in a fresh data folder.</summary>
static class Game
{
	public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

	static string FindRoot(string dir)
	{
		return File.Exists(Path.Combine(dir, "PlanetX.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
	}

	public static string Exe(string project, string name)
	{
		return Directory.GetFiles(Path.Combine(Root, project, "bin"), name, SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTimeUtc).First();
	}

	public static string NewData()
	{
		var data = Path.Combine(Path.GetTempPath(), "planetx-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		return data;
	}

	/// <summary>A Mono trust store (XDG_CONFIG_HOME) that holds the leaderboard server stand-in's certificate, made by README's cert-sync line.</summary>
	public static readonly string Trusting = TrustStore();
	/// <summary>The trust store the game and server start with.</summary>
	public static string ConfigHome = Trusting;

	static string TrustStore()
	{
		var config = NewData();
		var info = new ProcessStartInfo("cert-sync", "--user \"" + Path.Combine(Root, "stubs/LeaderboardServer/PlanetXTest.crt") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
		info.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
		using (var sync = Process.Start(info))
		{
			sync.StandardOutput.ReadToEnd();
			sync.WaitForExit();
		}
		return config;
	}

	public static Process Start(string exe, string data = null, string arguments = "")
	{
		var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		info.EnvironmentVariables.Remove("MONO_IOMAP"); // the game joins its own paths, with nothing to map a backslash
		info.EnvironmentVariables["XDG_CONFIG_HOME"] = ConfigHome;
		if (data != null)
			info.EnvironmentVariables["PLANETX_DATA_PATH"] = data;
		return Process.Start(info);
	}

	/// <summary>
	/// Starts the game, types the commands, quits, and returns all it printed. `pause SECONDS` is the test's own:
	/// it waits that long in real time before typing on, so that the network can answer between frames.
	/// </summary>
	public static string Play(string data, params string[] commands)
	{
		using (var game = Start(Exe("host", "PlanetX.exe"), data))
		{
			var output = game.StandardOutput.ReadToEndAsync();
			var errors = game.StandardError.ReadToEndAsync();
			foreach (var command in commands.Concat(new[] { "quit" }))
			{
				if (command.StartsWith("pause "))
				{
					Thread.Sleep((int)(float.Parse(command.Substring(6), System.Globalization.CultureInfo.InvariantCulture) * 1000));
					continue;
				}
				game.StandardInput.WriteLine(command);
				game.StandardInput.Flush();
			}
			game.StandardInput.Close();
			if (!game.WaitForExit(180000))
				game.Kill();
			return output.Result + errors.Result;
		}
	}

	/// <summary>From the title: a world's level select, a level, a mode, and the spawn countdown.</summary>
	public static string[] Level(string world, string level, string mode)
	{
		return new[] { "click " + world, "wait 1", "click Level " + level, "wait 1", "click " + mode, "wait 4" };
	}

	/// <summary>From the spawn: walks right, jumps the pit and walks into the exit.</summary>
	public static readonly string[] CrossLevel = { "press RightArrow", "wait 1.8", "press Space", "wait 0.2", "release Space", "wait 3", "release RightArrow" };

	public static string[] Join(params IEnumerable<string>[] parts)
	{
		return parts.SelectMany(p => p).ToArray();
	}

	/// <summary>The player's positions in each `show`, in order.</summary>
	public static List<float[]> Positions(string output)
	{
		return Regex.Matches(output, @"player at \((-?[\d.]+), (-?[\d.]+)\)").Cast<Match>()
			.Select(m => new[] { float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) }).ToList();
	}

	/// <summary>The `show` blocks, in order.</summary>
	public static string[] Shows(string output)
	{
		return Regex.Split(output, @"(?m)^(?=level \d+, menu)").Skip(1).ToArray();
	}

	/// <summary>Writes saved progress with every level available, as a player who has come far would have.</summary>
	public static void UnlockAll(string data)
	{
		var progress = new PXData();
		for (var i = 0; i < progress.levelsAvailable.Length; i++)
			progress.levelsAvailable[i] = true;
		var bytes = new MemoryStream();
		PlanetX.Serialize(bytes, progress);
		using (var file = File.Create(Path.Combine(data, "GameData.bin")))
			PlanetX.Serialize(file, new List<DataHeader> { new DataHeader(typeof(PXData), bytes.ToArray()) });
	}

	public static T Saved<T>(string data)
	{
		using (var file = File.OpenRead(Path.Combine(data, "GameData.bin")))
		{
			var header = PlanetX.Deserialize<List<DataHeader>>(file).Single(h => h.dataType == typeof(T));
			return PlanetX.Deserialize<T>(new MemoryStream(header.data));
		}
	}
}
