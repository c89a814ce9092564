/*
 * Each test drives the built game through Game.Play, which starts a new process, types the given
 * commands followed by quit, and returns everything it printed. Assertions then read that text:
 * Game.Shows cuts it into one block per show command, in order, and Game.Positions takes the
 * player's coordinates from those blocks. Between runs, state lives only in the data folder, so a
 * test that calls Play twice on one folder is checking what the first run saved. Game.UnlockAll
 * writes a save file beforehand wherever a test needs levels past the first ones.
 */
using System.IO;
using System.Linq;
using PlanetXSerializableClasses;
using Xunit;

/// <summary>Each test plays one part of the game from the start, as a player would.</summary>
public class GameplayTests
{
	[Fact]
	public void SaveAndLoadKeepProgressAndOptionsInGameData()
	{
		var data = Game.NewData();
		// Vibration is clicked on the title before level 1-1 is crossed, and GameData.bin is read
		// only after that process has quit.
		Game.Play(data, Game.Join(new[] { "click Vibration" }, Game.Level("Surface", "1-1", "Explore"), Game.CrossLevel));
		var progress = Game.Saved<PXData>(data);
		// The finished level shows up first in dataUnhandled; calling HandleLevelData here turns
		// it into flags, so index 1 is level 1-1 and index 4 is level 1-4, which completing 1-1
		// opens.
		Assert.Equal(1, progress.dataUnhandled.Single().levelNumber);
		progress.HandleLevelData();
		Assert.True(progress.levelsCompleted[1]);
		Assert.True(progress.levelsAvailable[4]);
		Assert.False(Game.Saved<OptionSettings>(data).vibration);

		// A new process on the same folder has nothing but the save file to go on, so completion,
		// availability and the vibration option must all be loaded from it.
		var again = Game.Play(data, "click Surface", "wait 1", "show");
		Assert.Contains("Level 1-1: 1-1 [Level completed]", again);
		Assert.Contains("Level 1-4: 1-4 [Level not completed]", again);
		Assert.Contains("vibration off", again);
	}

	[Fact]
	public void OptionsToggleMuteAndPersist()
	{
		var data = Game.NewData();
		// With music and sound both off the first block reads muted; one more Music click turns
		// music on and clears muted; a third click turns it off again, and that is the state the
		// next run must load.
		var output = Game.Play(data, "click Music", "click Sound", "show", "click Music", "show", "click Music", "show");
		var shows = Game.Shows(output);
		Assert.Contains("(muted); options: music off, sfx off", shows[0]);
		Assert.DoesNotContain("(muted)", shows[1]);
		Assert.Contains("music on", shows[1]);
		var again = Game.Play(data, "show");
		Assert.Contains("(muted); options: music off, sfx off, vibration on", again);
	}

	[Fact]
	public void MenuPanelsPauseAndHelp()
	{
		// The five show blocks are: Surface level select, the title after Back, the title after
		// Help is clicked, level 1-1 paused, and level 1-1 resumed.
		var output = Game.Play(Game.NewData(), Game.Join(new[] { "click Surface", "wait 1", "show", "click Back", "wait 1", "show", "click Help", "show" },
			Game.Level("Surface", "1-1", "Explore"), new[] { "click Pause", "wait 1", "show", "click Resume", "wait 1", "show" }));
		var shows = Game.Shows(output);
		Assert.Contains("menu state LevelSelect_Surface", shows[0]);
		Assert.Contains("Level 1-10", shows[0]);
		Assert.Contains("menu state Menu", shows[1]);
		Assert.DoesNotContain("Level 1-10", shows[1]);
		Assert.Contains("Help Text", shows[1]);
		Assert.DoesNotContain("Help Text", shows[2]);
		Assert.Contains("Help [off]", shows[2]);
		Assert.Contains("level 1, menu shown", shows[3]);
		// The pause menu must not list any title-screen button.
		Assert.DoesNotMatch(@"buttons: .*\b(Surface|Cave|Login)\b", shows[3]);
		Assert.Contains("time scale 0", shows[3]);
		Assert.Contains("Resume", shows[3]);
		Assert.Contains("level 1, menu hidden", shows[4]);
		Assert.Contains("time scale 1", shows[4]);
	}

	[Fact]
	public void LevelSelectShowsAvailabilityAndLoadsTheChosenLevel()
	{
		// Level 1-4 is clicked while faded, and the first block lists no mode buttons; only 1-3
		// then offers the three modes, and Platforms loads level 3 with its challenge.
		var output = Game.Play(Game.NewData(), "click Surface", "wait 1", "click Level 1-4", "wait 1", "show", "click Level 1-3", "wait 1", "show",
			"click Platforms", "wait 2", "show");
		var shows = Game.Shows(output);
		Assert.Contains("Level 1-3: 1-3 [Level not completed]", shows[0]);
		Assert.Contains("Level 1-4: 1-4 (faded)", shows[0]);
		Assert.Contains("Level 1-9: 1-9 (faded)", shows[0]);
		Assert.Contains("Level 1-10: 1-10 (faded)", shows[0]);
		Assert.DoesNotContain("Platforms", shows[0]);
		Assert.Contains("Explore, Speed, Platforms", shows[1]);
		Assert.StartsWith("level 3,", shows[2]);
		Assert.Contains("challenge PlatformChallenge", shows[2]);
		Assert.DoesNotMatch(@"buttons: .*\b(Explore|Speed|Platforms)\b", shows[2]);
	}

	[Fact]
	public void PlayerWalksJumpsAndIsStoppedByTheLevelBounds()
	{
		var output = Game.Play(Game.NewData(), Game.Join(Game.Level("Surface", "1-1", "Explore"),
			new[] { "show", "press RightArrow", "wait 1", "release RightArrow", "show", "press Space", "wait 0.3", "release Space", "show", "wait 2",
				"press LeftArrow", "wait 3", "release LeftArrow", "show", "touch Joystick 900", "wait 1", "untouch Joystick", "show" }));
		var at = Game.Positions(output);
		// Spawn x is -9 to one decimal; later blocks follow the moves in order.
		Assert.Equal(-9f, at[0][0], 1);
		Assert.True(at[1][0] > -6f, "walked right");
		Assert.True(at[2][1] > at[1][1] + 0.5f, "jumped");
		// The bound -13.01 allows the level edge near -13 plus a small overshoot.
		Assert.True(at[3][0] >= -13.01f && at[3][0] < at[1][0], "walked left and stopped at the level's edge");
		// Holding the on-screen joystick for one second must carry the player more than 2 units
		// right.
		Assert.True(at[4][0] > at[3][0] + 2f, "the joystick walks too");
	}

	[Fact]
	public void PlatformsSpawnInMidAirAndCountAgainstTheChallenge()
	{
		// The first Space press jumps; the second, made in the air, places a platform, using one
		// of the five.
		var output = Game.Play(Game.NewData(), Game.Join(Game.Level("Surface", "1-1", "Platforms"),
			new[] { "show", "press Space", "wait 0.3", "release Space", "wait 0.1", "press Space", "wait 0.1", "release Space", "show", "wait 1", "show", "wait 6", "show" }));
		var shows = Game.Shows(output);
		Assert.Contains("Platforms left: 5", shows[0]);
		Assert.Contains("platforms 1", shows[1]);
		Assert.Contains("Platforms left: 4", shows[1]);
		Assert.True(Game.Positions(shows[2])[0][1] > 2f, "stands on the platform in mid-air");
		Assert.DoesNotContain("platforms 1", shows[3]);
		// After six more seconds the platform is gone and the player is back on the ground at y
		// 1.3.
		Assert.Equal(1.3f, Game.Positions(shows[3])[0][1], 1);
	}

	[Fact]
	public void FallingIntoThePitKillsAndRespawns()
	{
		// Walking right for 2.4 s with no jump runs into the pit that CrossLevel jumps at 1.8 s;
		// two seconds later the player stands at the spawn (-9, 1.3) again.
		var output = Game.Play(Game.NewData(), Game.Join(Game.Level("Surface", "1-1", "Explore"),
			new[] { "press RightArrow", "wait 2.4", "release RightArrow", "wait 1", "show", "wait 2", "show" }));
		var at = Game.Positions(output);
		Assert.True(at[0][1] < -3f, "fell into the pit");
		Assert.Equal(-9f, at[1][0], 1);
		Assert.Equal(1.3f, at[1][1], 1);
	}

	[Fact]
	public void ReachingTheExitRecordsTheResultAndOffersTheNextLevel()
	{
		var data = Game.NewData();
		// The blocks are: the exit menu, level 2 after Next Level, and Surface level select after
		// going back to the title.
		var output = Game.Play(data, Game.Join(Game.Level("Surface", "1-1", "Speed"), Game.CrossLevel,
			new[] { "show", "click Next Level", "wait 5", "show", "click Pause", "click To Title", "wait 2", "click Surface", "wait 1", "show" }));
		var shows = Game.Shows(output);
		Assert.Contains("menu state Level_Exit", shows[0]);
		Assert.Contains("Level completed!", shows[0]);
		Assert.StartsWith("level 2,", shows[1]);
		Assert.Contains("Level 1-1: 1-1 [Level completed]", shows[2]);
		Assert.Contains("Level 1-1 Speed Medal", shows[2]);
		Assert.DoesNotContain("Level 1-4: 1-4 (faded)", shows[2]);
		Assert.True(Game.Saved<PXData>(data).dataUnhandled.Single(d => d.levelNumber == 1).timeInSeconds < 10);
	}

	[Fact]
	public void SpeedChallengeCountsDownAndTimesOut()
	{
		// Take(5) drops the last "wait 4", so the first show falls inside the spawn countdown;
		// four seconds later the timer reads 19, and 20 more seconds run it out.
		var output = Game.Play(Game.NewData(), Game.Join(Game.Level("Surface", "1-2", "Speed").Take(5), new[] { "wait 1", "show", "wait 3", "show", "wait 20", "show" }));
		var shows = Game.Shows(output);
		Assert.Contains("Player spawns in: ", shows[0]);
		Assert.Contains("Time Left: 19", shows[1]);
		Assert.Contains("dead", shows[2]);
	}

	[Fact]
	public void EnemiesAndHazardsKillThePlayer()
	{
		var data = Game.NewData();
		Game.UnlockAll(data);
		// UnlockAll makes the Cave and Fire levels selectable; each level gets CrossLevel's moves,
		// but RightArrow is let go after 1.1 s instead of 3, so the player stops short of the
		// exit.
		foreach (var level in new[] { new[] { "Surface", "1-1" }, new[] { "Surface", "1-4" }, new[] { "Cave", "2-4" }, new[] { "Fire", "4-4" } })
		{
			var output = Game.Play(data, Game.Join(Game.Level(level[0], level[1], "Explore"),
				new[] { "press RightArrow", "wait 1.8", "press Space", "wait 0.2", "release Space", "wait 1.1", "release RightArrow", "show", "wait 5", "show" }));
			var at = Game.Positions(output);
			var shows = Game.Shows(output);
			// killed: back at the spawn, or dead now; a plain level leaves the player standing near x 10
			var killed = at[1][0] < 0 || shows[1].Contains(", dead");
			Assert.True(level[1] == "1-1" ? !killed : killed, level[1] + (killed ? " killed" : " not killed"));
		}
	}

	[Fact]
	public void TutorialsShowInTheFirstThreeLevels()
	{
		var data = Game.NewData();
		Game.UnlockAll(data);
		// Level 1-1 shows tutorial 1 or 2 at once, and level 1-2 shows its tutorial within 1.5 s.
		var first = Game.Play(data, Game.Join(Game.Level("Surface", "1-1", "Explore"), new[] { "show" }));
		Assert.Matches("Tutorial [12]: ", first);
		var second = Game.Play(data, Game.Join(Game.Level("Surface", "1-2", "Explore"), new[] { "wait 1.5", "show" }));
		Assert.Contains("Level 2 Tutorial", second);
		// In level 1-3 the tutorial is absent at spawn and appears only after the jump and 2.9
		// more seconds of walking.
		var third = Game.Play(data, Game.Join(Game.Level("Surface", "1-3", "Explore"), new[] { "show" }, Game.CrossLevel.Take(5), new[] { "wait 2.9", "show" }));
		var shows = Game.Shows(third);
		Assert.DoesNotContain("Level 3 Tutorial", shows[0]);
		Assert.Contains("Level 3 Tutorial", shows[1]);
	}

	[Fact]
	public void AmbienceFollowsTheWorld()
	{
		var data = Game.NewData();
		Game.UnlockAll(data);
		// The level numbers follow world and level: 2-1 gives (2-1)*10+1 = 11 and 3-10 gives
		// (3-1)*10+10 = 30. The Cave world plays the Earth ambience at full volume, and the
		// title's ambience returns after To Title.
		var output = Game.Play(data, Game.Join(new[] { "show" }, Game.Level("Cave", "2-1", "Explore"), new[] { "show", "click Pause", "click To Title", "wait 6", "show" },
			Game.Level("Ice", "3-10", "Explore"), new[] { "show" }));
		var shows = Game.Shows(output);
		Assert.Contains("ambience Menu ambience", shows[0]);
		Assert.StartsWith("level 11,", shows[1]);
		Assert.Contains("ambience Earth ambience at volume 1.00", shows[1]);
		Assert.Contains("ambience Menu ambience", shows[2]);
		Assert.StartsWith("level 30,", shows[3]);
		Assert.Contains("ambience Ice ambience", shows[3]);
	}
}
