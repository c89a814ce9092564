/*
 * Shows leaderboard texts for the level chosen by a slider. Update polls the
 * Client.leaderboardInfo cache for the current slider index and redraws both top-ten lists when
 * the entry changes. Changing level rebuilds the level label and the player's own best results
 * from LevelStatistics.
 */
using UnityEngine;
using UnityEngine.UI;
using PlanetXSerializableClasses;

public class LeaderboardText : MonoBehaviour
{
	public Text platformText;
	public Text selfPlatformText;
	public Text speedText;
	public Text selfSpeedtext;
	public Text levelText;
	public Slider levelSlider;

	private int currentLevel;
	private LeaderboardInfo currentInfo = new LeaderboardInfo();

	void Update()
	{
		// Data is fetched elsewhere; this check picks it up once its cache entry becomes non-null
		// and differs from the one last drawn.
		if (Client.leaderboardInfo[currentLevel] != null && currentInfo != Client.leaderboardInfo[currentLevel])
		{
			currentInfo = Client.leaderboardInfo[currentLevel];
			UpdateLeaderboard();
		}
	}

	void UpdateLeaderboard()
	{
		platformText.text = string.Empty;
		if (currentInfo.platformChallenge != null)
		{
			for (int i = 0; i < currentInfo.platformChallenge.Count; i++)
			{
				platformText.text += (i + 1).ToString() + ". " + currentInfo.platformChallenge[i].playerName + " - " + currentInfo.platformChallenge[i].data + System.Environment.NewLine;
			}

			// Pads the list to ten rows; a list with ten or more entries gets no padding.
			for (int i = 0; i < 10 - currentInfo.platformChallenge.Count; i++)
			{
				platformText.text += "- Empty - " + System.Environment.NewLine;
			}
		}

		speedText.text = string.Empty;
		if (currentInfo.speedChallenge != null)
		{
			for (int i = 0; i < currentInfo.speedChallenge.Count; i++)
			{
				speedText.text += (i + 1).ToString() + ". " + currentInfo.speedChallenge[i].playerName + " - " + currentInfo.speedChallenge[i].data + System.Environment.NewLine;
			}

			for (int i = 0; i < 10 - currentInfo.speedChallenge.Count; i++)
			{
				speedText.text += "- Empty - " + System.Environment.NewLine;
			}
		}
	}

	void UpdatePersonalTexts()
	{
		if (selfSpeedtext == null || selfPlatformText == null) { return; }

		// Slider indices start at 0, while these lookups take the index plus one. Slider 0 reads
		// level 1.
		LevelData platformData = LevelStatistics.GetPersonalBestPlatforms((uint)(currentLevel + 1));
		LevelData speedData = LevelStatistics.GetPersonalBestSpeed((uint)(currentLevel + 1));

		// A time of 9999 or a platform count of int.MaxValue is printed as 0.
		selfSpeedtext.text = string.Format("{0}: {1} ({2})", "Your best", speedData.timeInSeconds == 9999 ? "0" : speedData.timeInSeconds.ToString("F2"), speedData.platforms == int.MaxValue ? 0 : speedData.platforms);
		selfPlatformText.text = string.Format("{0}: {1} ({2})", "Your best", platformData.platforms == int.MaxValue ? 0 : platformData.platforms, platformData.timeInSeconds == 9999 ? "0" : platformData.timeInSeconds.ToString("F2"));
	}

	void RequestLeaderboardForLevel(int _level)
	{
		Client.instance.GetLeaderboardData(_level);
	}

	void RequestLeaderboardAllLevels()
	{
		Client.instance.GetLeaderboardData();
	}

	public void UpdateCurrentLevel()
	{
		currentLevel = (int)levelSlider.value;
		// Replacing currentInfo with a fresh instance clears the lists now and lets the next
		// Update draw the new level's cached entry.
		currentInfo = new LeaderboardInfo();
		UpdateLeaderboard();
		ParseLevelName();
		UpdatePersonalTexts();
	}

	public void AddToCurrentLevel()
	{
		levelSlider.value++;
		UpdateCurrentLevel();
	}

	public void RemoveFromCurrentLevel()
	{
		levelSlider.value--;
		UpdateCurrentLevel();
	}

	void OnLevelWasLoaded(int _level)
	{
		// The slider is set from the loaded scene's build index.
		levelSlider.value = (float)_level;
		UpdateCurrentLevel();
	}

	void OnEnable()
	{
		UpdatePersonalTexts();
	}

	/// <summary>
	/// Ten levels per world, from a 0-based slider. Value 0 shows "LEVEL 1-1", 10 shows "LEVEL
	/// 2-1", 25 shows "LEVEL 3-6", and anything from 30 up is labelled world 4.
	/// </summary>
	void ParseLevelName()
	{
		if (levelSlider.value < 10)
		{
			levelText.text = "LEVEL 1-" + (levelSlider.value + 1).ToString();
		}
		else if (levelSlider.value < 20)
		{
			levelText.text = "LEVEL 2-" + (levelSlider.value - 9).ToString();
		}
		else if (levelSlider.value < 30)
		{
			levelText.text = "LEVEL 3-" + (levelSlider.value - 19).ToString();
		}
		else
		{
			levelText.text = "LEVEL 4-" + (levelSlider.value - 29).ToString();
		}
	}
}
