/*
 * Calls PXData directly, with no game running, to check how level results become personal bests
 * and unlocked levels, both for results played here and for rows the server sends back.
 */
using PlanetXSerializableClasses;
using Xunit;

public class PXDataTests
{
	[Fact]
	public void HandleLevelDataKeepsBestPerChallengeAndUnlocksOncePerNewLevel()
	{
		var data = new PXData();
		// Two speed rows for level 2, 20 s and 25 s, and a platform row: the 20 s row is kept as
		// the speed best, and the platform row fills the separate platforms array.
		data.dataUnhandled.Add(new LevelData(2, 1, LevelChallenge.SpeedChallenge, 20f, 9));
		data.dataUnhandled.Add(new LevelData(2, 2, LevelChallenge.SpeedChallenge, 25f, 3));
		data.dataUnhandled.Add(new LevelData(2, 0, LevelChallenge.PlatformChallenge, 30f, 4));
		data.HandleLevelData();
		Assert.Empty(data.dataUnhandled);
		Assert.Equal(20f, data.personalBestSpeed[2].timeInSeconds);
		Assert.Equal(9, data.personalBestSpeed[2].platforms);
		Assert.Equal(3, data.personalBestSpeed[2].deathCount);
		Assert.Equal(4, data.personalBestPlatforms[2].platforms);
		Assert.True(data.levelsCompleted[2]);
		// Completing level 2 opens index 4 but not 5; completing level 3 below then opens 5.
		Assert.True(data.levelsAvailable[4]);
		Assert.False(data.levelsAvailable[5]);

		data.dataUnhandled.Add(new LevelData(3, 0));
		data.HandleLevelData();
		Assert.True(data.levelsAvailable[5]);
		Assert.Equal(9999f, data.personalBestSpeed[3].timeInSeconds);
	}

	[Fact]
	public void RecievePersonalbestRebuildsProgressFromServerRows()
	{
		var data = new PXData();
		// Set by hand so the assert below shows the server rows replace the stored availability
		// instead of adding to it.
		data.levelsAvailable[10] = true;
		data.RecievePersonalbest(new[]
		{
			new LevelData(1, -1),
			new LevelData(2, 0, LevelChallenge.PlatformChallenge, 40f, 6),
			new LevelData(2, 0, LevelChallenge.PlatformChallenge, 50f, 5),
			new LevelData(3, 1, LevelChallenge.SpeedChallenge, 11f, 8),
		});
		Assert.False(data.levelsAvailable[10]);
		Assert.True(data.levelsAvailable[6]);
		Assert.False(data.levelsAvailable[7]);
		Assert.True(data.levelsCompleted[1]);
		// Of the two platform rows for level 2, the one with 5 platforms wins over 6 even though
		// its 50 s is slower than 40 s.
		Assert.Equal(5, data.personalBestPlatforms[2].platforms);
		Assert.Equal(50f, data.personalBestPlatforms[2].timeInSeconds);
		Assert.Equal(11f, data.personalBestSpeed[3].timeInSeconds);
		Assert.Equal(0, data.personalBestSpeed[3].deathCount);
	}
}
