using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches between two sets of menu links with cross-fades: start links in scene 0 and gameplay
/// links and images in any other scene. showingStartText records which set is current, so repeated
/// requests for the same set do nothing.
/// </summary>
public class MenuLinks : MonoBehaviour 
{
	public GameObject start;
	public GameObject gameplay;

	public Text[] startLinks;
	public Text[] gameplayLinks;
	public Image[] gameplayImages;

	bool showingStartText = true;
	GUIHelper guiHelper = new GUIHelper();

	void ShowGameplay()
	{
		// A running fade is aborted only on a real switch of sets.
		if (guiHelper.Active && showingStartText)
		{
			guiHelper.Abort();
		}

		if (showingStartText)
		{
			showingStartText = false;
			// The outgoing set fades out in 0.2 s while the incoming set fades in over 0.4 s.
			StartCoroutine(guiHelper.Fade(startLinks, 0.2f, 0));
			StartCoroutine(guiHelper.Fade(gameplayLinks, 0.4f, 1));
			StartCoroutine(guiHelper.Fade(gameplayImages, 0.4f, 1));
		}
	}

	void ShowStart()
	{
		if (guiHelper.Active && !showingStartText)
		{
			guiHelper.Abort();
		}

		if (!showingStartText)
		{
			showingStartText = true;
			StartCoroutine(guiHelper.Fade(gameplayLinks, 0.2f, 0));
			StartCoroutine(guiHelper.Fade(gameplayImages, 0.2f, 0));
			StartCoroutine(guiHelper.Fade(startLinks, 0.4f, 1));
		}
	}

	void OnLevelWasLoaded(int _level)
	{
		if (_level == 0)
		{
			ShowStart();
		}
		else
		{
			ShowGameplay();
		}
	}

	void EnableStart()
	{
		// Each call flips the start object's active state.
		start.SetActive(!start.activeSelf);
	}
	/// <summary>
	/// Called without an argument, this deactivates the gameplay object.
	/// </summary>
	void EnableGameplay(bool _enable = false)
	{
		gameplay.SetActive(_enable);
	}
}
