/*
 * A Button subclass whose click action depends on its buttonType. Most types request a GUIManager
 * menu change, while some call scene or mode-selection helpers directly. Level-select buttons also
 * parse a world and level number from their GameObject name into levelId, then show availability,
 * completion and medals from LevelStatistics. A single static field tracks the selected level
 * button, and any menu event clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIButton : Button
{
	public MenuState buttonType;
	public uint levelId;
	
	private bool parsed;
	private bool available;

	/// <summary>
	/// Shared across all buttons, so at most one level button counts as selected.
	/// </summary>
	private static GUIButton selectedLevel;

	public Image speedImage;
	public Image platformImage;
	public Sprite completedSprite;
	public Sprite uncompletedSprite;

	/// <summary>
	/// Listeners are added on every enable and removed in OnDisable, so they are not added twice.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		GUIManager.menuEvent += GUIManager_menuEvent;
		onClick.AddListener(Clicked);

		if (buttonType == MenuState.Level_Select)
		{
			LevelButtonLogics();

		}

		if(buttonType == MenuState.NextLevel && Application.loadedLevel == 40)
		{
			interactable = false;
		}
	}

	/// <summary>
	/// Any menu change, whatever its state, drops the selection.
	/// </summary>
	void GUIManager_menuEvent (MenuState _state, System.Action _callback)
	{
		selectedLevel = null;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		GUIManager.menuEvent -= GUIManager_menuEvent;
		onClick.RemoveListener(Clicked);
	}

	/// <summary>
	/// Only runs in play mode, because it reads saved progress and changes the sprite and label.
	/// </summary>
	void LevelButtonLogics()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		
		ParseName(name);
		
		Image img = GetComponent<Image>();
		Text text = GetComponentInChildren<Text>();

		available = LevelStatistics.pxData.LevelAvailable(levelId);
		// Uses the levelId that ParseName has just computed as an index into the progress arrays.
		GetComponent<Image>().sprite = LevelStatistics.pxData.levelsCompleted[levelId] ? completedSprite : uncompletedSprite;

		if (available)
		{
			Sprite medal = LevelGradesManager.instance.GetPlatformMedal((int)levelId, LevelStatistics.pxData.personalBestPlatforms[levelId].platforms);
			if(medal != null)
			{
				platformImage.enabled = true;
				platformImage.sprite = medal;
			}
			else
			{
				platformImage.enabled = false;
			}

			medal = LevelGradesManager.instance.GetTimeMedal((int)levelId, (int)LevelStatistics.pxData.personalBestSpeed[levelId].timeInSeconds);
			if(medal != null)
			{
				speedImage.enabled = true;
				speedImage.sprite = medal;
			}
			else
			{
				speedImage.enabled = false;
			}
		}
		else
		{
			platformImage.enabled = false;
			speedImage.enabled = false;
		}

		// Unavailable levels get alpha 0.3 on the image and the label; available ones are forced
		// back to alpha 1.
		Color col = img.color;
		col.a = 1;
		img.color = available ? col : new Color(col.r, col.g, col.b, 0.3f);
		
		col = text.color;
		col.a = 1;
		text.color = available ? col : new Color(col.r, col.g, col.b, 0.3f);
	}
	
	/// <summary>
	/// A 9-character name supplies one world digit three characters from the end and one level
	/// digit at the end. Any other length takes the world digit four from the end and a two-digit
	/// level number from the last two characters. Example: a name ending "2-3" gives label "2-3"
	/// and levelId (2-1)*10+3 = 13. One ending "1-10" gives levelId 10. A failed parse leaves that
	/// number 0.
	/// </summary>
	void ParseName(string name)
	{
		int world = 0;
		int level = 0;
		
		if (name.Length == 9)
		{
			string wStr = name[name.Length - 3].ToString();
			if (!int.TryParse(wStr, out world))
			{
				Debug.Log("no world number");
			}
			
			string lStr = name[name.Length - 1].ToString();
			if (!int.TryParse(lStr, out level))
			{
				Debug.Log("no level number");
			}
		}
		else
		{
			string wStr = name[name.Length - 4].ToString();
			if (!int.TryParse(wStr, out world))
			{
				Debug.Log("no world number");
			}
			
			string lStr = name.Substring(name.Length - 2, 2);
			if (!int.TryParse(lStr, out level))
			{
				Debug.Log("no level number");
			}
		}
		parsed = true;

		string before = world + "-" + level;
		world--;
		world *= 10;
		
		levelId = (uint)(world + level);
		
		GetComponentInChildren<Text>().text = before;
	}
	
	void Clicked()
	{
		switch (buttonType)
		{
			case MenuState.Level_Select:
				if (available)
				{
					// Clicks are ignored unless the button is at nearly full scale.
					if (GetComponent<RectTransform>().localScale.x > 0.9f)
					{
						// Clicking the selected button again deselects it. The glow then moves to
						// the same parking point LevelSelectedGlow uses, and the mode window
						// hides.
						selectedLevel = selectedLevel == this ? null : this;
						LevelSelectedGlow.ChangePosition(selectedLevel == this ? transform.position : new Vector3(-1000, -1000, -1000));
						ModeSelectWindow.instance.LevelSelected(levelId);
						if (selectedLevel != null)
						{
							ModeSelectWindow.instance.ShowWindow();
						}
						else
						{
							ModeSelectWindow.instance.HideWindow();
						}
					}
				}
				break;
			case MenuState.Explore_Mode:
				ModeSelectWindow.instance.ModeSelected(PlanetXSerializableClasses.LevelChallenge.None);
				break;
			case MenuState.Speed_Mode:
				ModeSelectWindow.instance.ModeSelected(PlanetXSerializableClasses.LevelChallenge.SpeedChallenge);
				break;
			case MenuState.Platform_Mode:
				ModeSelectWindow.instance.ModeSelected(PlanetXSerializableClasses.LevelChallenge.PlatformChallenge);
				break;
			case MenuState.NextLevel:
				SceneManager.LoadNextLevel();
				break;
			case MenuState.Restart:
				SceneManager.RestartLevel();
				break;
			case MenuState.StartMenu:
				SceneManager.ToTitle();
				break;
			case MenuState.Resume:
				// Resume closes the pause menu during play; after the level is completed, it
				// returns to the Level_Exit menu instead.
				if (!LevelExitScript.levelCompleted)
				{
					ShowMenu.DisplayMenuEvent(false);
				}
				else
				{
					GUIManager.ChangeMenuState(MenuState.Level_Exit);
				}
				break;
			default:
				GUIManager.ChangeMenuState(buttonType);
				break;
		}
	}
}
