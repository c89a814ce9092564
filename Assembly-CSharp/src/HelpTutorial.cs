using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the tutorial toggle and mutes the ambience until at least one level has been completed;
/// after that, the tutorial starts hidden at ambience volume 0.75.
/// </summary>
public class HelpTutorial : MonoBehaviour
{
	public Toggle menuToggle;

	void Start()
	{
		bool completed = false;
		for (int i = 0; i < LevelStatistics.pxData.levelsCompleted.Length; i++)
		{
			if (LevelStatistics.pxData.levelsCompleted[i])
			{
				completed = true;
				break;
			}
		}

		if (completed)
		{
			menuToggle.isOn = false;
			// Invoking the listeners directly makes them run even when isOn already held this
			// value.
			menuToggle.onValueChanged.Invoke(false);
			AmbiencePlayer.instance.SetVolume(0.75f);
		}
		else
		{
			menuToggle.isOn = true;
			menuToggle.onValueChanged.Invoke(true);
			AmbiencePlayer.instance.SetVolume(0);
		}
	}

	public void HideTutorial()
	{
		AmbiencePlayer.instance.SetVolume(0.75f);
	}
}
