/*
 * Shows and hides three account panels (creation, login and messages) in response to GUIManager
 * menu events, by fading each panel's cached images and texts. A menu event for one of these
 * states toggles that panel: it fades in if it is not the one recorded as showing, and fades out
 * if it is. Any other state only updates the record. Each fade coroutine calls the GUIManager
 * callback when it finishes, which lets GUIManager move on to the next step of a menu change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Account : MonoBehaviour
{
	private GUIHelper guiHelper = new GUIHelper();
	/// <summary>
	/// State of the panel last faded in; compared against each incoming account state to decide
	/// between showing and hiding.
	/// </summary>
	private MenuState currentlyShowing;
	
	// Creation
	public GameObject creation;
	private Image[] creationImages;
	private Text[] creationTexts;
	
	// Login
	public GameObject login;
	private Image[] loginImages;
	private Text[] loginTexts;
	
	// Messages
	public GameObject messages;
	private Image[] messagesImages;
	private Text[] messagesTexts;
	
	/// <summary>
	/// Child components are cached once here, so elements added under a panel later are not faded.
	/// </summary>
	void Awake()
	{
		creationImages = creation.GetComponentsInChildren<Image>();
		creationTexts = creation.GetComponentsInChildren<Text>();
		
		loginImages = login.GetComponentsInChildren<Image>();
		loginTexts = login.GetComponentsInChildren<Text>();
		
		messagesImages = messages.GetComponentsInChildren<Image>();
		messagesTexts = messages.GetComponentsInChildren<Text>();
		
		// Subscribes to a static event, so the matching unsubscribe in OnDestroy is needed to stop
		// calls to a destroyed object.
		GUIManager.menuEvent += GUIManager_menuEvent;
	}

	void OnDestroy()
	{
		GUIManager.menuEvent -= GUIManager_menuEvent;
	}

	/// <summary>
	/// Example: on a change from Account_Creation to Leaderboard, the first event carries
	/// Account_Creation while currentlyShowing is Account_Creation, so the panel fades out. The
	/// second event carries Leaderboard and falls to the default case, which only records it.
	/// </summary>
	void GUIManager_menuEvent (MenuState _state, System.Action _callback)
	{
		switch (_state)
		{
			case MenuState.Account_Creation:
				// Stops any fade still running so two fades do not fight over the same alpha
				// values.
				if (guiHelper.Active)
				{
					guiHelper.Abort();
				}
				StartCoroutine(ShowCreation(!(currentlyShowing == _state), _callback));
				break;
			case MenuState.Account_Login:
				if (guiHelper.Active)
				{
					guiHelper.Abort();
				}
				StartCoroutine(ShowLogin(!(currentlyShowing == _state), _callback));
				break;
			case MenuState.Account_Messages:
				if (guiHelper.Active)
				{
					guiHelper.Abort();
				}
				StartCoroutine(ShowMessages(!(currentlyShowing == _state), _callback));
				break;
			default:
				currentlyShowing = _state;
				break;
		}
	}
	
	/// <summary>
	/// The panel is activated before fading in, so the fade is visible, and deactivated only after
	/// fading out. The image fade runs alongside the text fade and is not awaited. Showing takes
	/// 0.4 s and hiding 0.2 s.
	/// </summary>
	IEnumerator ShowCreation(bool _show, System.Action _callback)
	{
		if (_show)
		{
			creation.SetActive(true);
		}	

		StartCoroutine(guiHelper.Fade(creationImages, _show ? 0.4f : 0.2f, _show ? 1 : 0));
		yield return StartCoroutine(guiHelper.Fade(creationTexts, _show ? 0.4f : 0.2f, _show ? 1 : 0));
		if (!_show)
		{
			creation.SetActive(false);
		}
		else
		{
			currentlyShowing = MenuState.Account_Creation;
		}
		
		_callback();
	}
	
	IEnumerator ShowLogin(bool _show, System.Action _callback)
	{
		if (_show)
		{
			login.SetActive(true);
		}	
		
		StartCoroutine(guiHelper.Fade(loginImages, _show ? 0.4f : 0.2f, _show ? 1 : 0));
		yield return StartCoroutine(guiHelper.Fade(loginTexts, _show ? 0.4f : 0.2f, _show ? 1 : 0));
		if (!_show)
		{
			login.SetActive(false);
		}
		else
		{
			currentlyShowing = MenuState.Account_Login;
		}
		
		_callback();
	}
	
	
	IEnumerator ShowMessages(bool _show, System.Action _callback)
	{
		if (_show)
		{
			messages.SetActive(true);
		}	
		
		StartCoroutine(guiHelper.Fade(messagesImages, _show ? 0.4f : 0.2f, _show ? 1 : 0));
		yield return StartCoroutine(guiHelper.Fade(messagesTexts, _show ? 0.4f : 0.2f, _show ? 1 : 0));
		if (!_show)
		{
			messages.SetActive(false);
		}	
		else
		{
			currentlyShowing = MenuState.Account_Messages;
		}
		
		_callback();
	}
}
