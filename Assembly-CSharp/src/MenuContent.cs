/*
 * Animates the main menu content panels in response to GUIManager menu events. Each state maps to
 * one MenuContentElements group. A request for the group already showing hides it, and a request
 * for another group shows that one. The exit event of one menu change therefore hides the old
 * panel, and the start event shows the new one. Each coroutine calls the GUIManager callback to
 * advance the change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuContent : MonoBehaviour
{
	GUIHelper guiHelper = new GUIHelper();

	public MenuContentElements levelSelect_Surface;
	public MenuContentElements levelSelect_Cave;
	public MenuContentElements levelSelect_Ice;
	public MenuContentElements levelSelect_Fire;
	public MenuContentElements accountCreation;
	public MenuContentElements accountMessages;
	public MenuContentElements accountLogin;
	public MenuContentElements leaderboard;
	public MenuContentElements levelExit;

	MenuContentElements currentTarget;
	bool menuActive = true;

	void OnEnable()
	{
		GUIManager.menuEvent += GUIManager_menuEvent;
	}

	void OnDisable()
	{
		GUIManager.menuEvent -= GUIManager_menuEvent;
	}

	void GUIManager_menuEvent (MenuState _state, System.Action _callback)
	{
		switch (_state) 
		{ 
			case MenuState.None:
				break;
		
			case MenuState.LevelSelect_Surface:
				StartCoroutine(MenuEvent(levelSelect_Surface, _callback));
				break;
		
			case MenuState.LevelSelect_Cave:
				StartCoroutine(MenuEvent(levelSelect_Cave, _callback));
				break;
		
			case MenuState.LevelSelect_Ice:
				StartCoroutine(MenuEvent(levelSelect_Ice, _callback));
				break;
		
			case MenuState.LevelSelect_Fire:
				StartCoroutine(MenuEvent(levelSelect_Fire, _callback));
				break;
		
			case MenuState.Account_Creation:
				StartCoroutine(MenuEvent(accountCreation, _callback));
				break;
		
			case MenuState.Account_Login:
				StartCoroutine(MenuEvent(accountLogin, _callback));
				break;
		
			case MenuState.Account_Messages:
				StartCoroutine(MenuEvent(accountMessages, _callback));
				break;
		
			case MenuState.Leaderboard:
				// Leaderboard data is requested only when the leaderboard is about to show, not
				// when it is being hidden.
				if (leaderboard != currentTarget)
				{
					Client.instance.GetLeaderboardData();
				}
				StartCoroutine(MenuEvent(leaderboard, _callback));
				break;

			case MenuState.Menu:
				StartCoroutine(MenuEvent(null, _callback));
				break;

			case MenuState.Level_Exit:
				// The exit panel shows only for a completed level; the second test lets the exit
				// step hide it again.
				if (LevelExitScript.levelCompleted || currentTarget == levelExit)
				{
					StartCoroutine(MenuEvent(levelExit, _callback));
				}
				else
				{
					StartCoroutine(MenuEvent(null, _callback));
				}
				break;

			default:
				break;
		}
	}

	IEnumerator MenuEvent(MenuContentElements _elements, System.Action _callback)
	{
		// The mode window is hidden at the start of every menu step, whether it shows or hides a
		// panel.
		ModeSelectWindow.instance.HideWindow();

		if (currentTarget == _elements && _elements != null)
		{
			if (guiHelper.Active)
			{
				StopAllCoroutines();
			}

			if (_elements.settings.moveIn)
			{
				// Hiding by movement uses half the configured duration with the final flag set.
				// None of the hide animations are awaited, so the callback fires straight away.
				StartCoroutine(guiHelper.Move(currentTarget.transforms, currentTarget.parent, currentTarget.originalPositions, currentTarget.settings.duration / 2, true));
			}
			else if (_elements.settings.fadeIn)
			{
				StartCoroutine(guiHelper.Fade(_elements.texts, _elements.settings.duration, 0));
				StartCoroutine(guiHelper.Fade(_elements.images, _elements.settings.duration, 0));
			}
			else
			{
				_elements.parent.gameObject.SetActive(false);
			}
			_elements = null; // hidden: the next request for it shows it again
		}
		else if (_elements != null)
		{ 
			if (!_elements.parent.gameObject.activeSelf)
			{
				_elements.parent.gameObject.SetActive(true);
			}

			// Moving in is awaited before fading, so a group with both settings slides first and
			// then fades.
			if (_elements.settings.moveIn)
			{
				yield return StartCoroutine(guiHelper.Move(_elements.transforms, _elements.parent, _elements.originalPositions, _elements.settings.duration, false));
			}
			
			if (_elements.settings.fadeIn)
			{
				StartCoroutine(guiHelper.Fade(_elements.images, _elements.settings.duration, 1));
				yield return StartCoroutine(guiHelper.Fade(_elements.texts, _elements.settings.duration, 1));
			}
		}

		// A null target, from Menu or the hide branch, records that no panel is showing.
		currentTarget = _elements;
		_callback();
	}
}

[System.Serializable]
public class MenuContentElements
{
	public RectTransform parent;
	public RectTransform[] transforms;
	public Vector3[] originalPositions;
	public Vector3[] targetPositions;

	public Image[] images;
	public Text[] texts;
	public Button[] buttons;
	public MenuContentSettings settings;
}

[System.Serializable]
public class MenuContentSettings
{
	public bool moveIn;
	public bool fadeIn;
	public float duration = 0.5f;
}
