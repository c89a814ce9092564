/*
 * Slides the mode-select panel in and out horizontally and, when it is shown, displays the
 * player's best speed and platform medals for the chosen level. LevelSelected must be called first
 * to store the level index that ShowWindow and ModeSelected read. ModeSelected hides the menu,
 * records the chosen challenge for the loader and starts loading that level asynchronously. The
 * first instance to wake becomes the static instance that other code reaches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PlanetXSerializableClasses;

public class ModeSelectWindow : MonoBehaviour {

	enum State{Shown, Hidden};
	State currentState = State.Hidden;
	float startXPosition;
	float activatedXPosition = -557;
	public float lerpTime;
	public static ModeSelectWindow instance; 
	public Image speedMedal;
	public Image platformMedal;

	RectTransform myRectTransform;
	uint levelToLoad;
	
	void Awake()
	{
		myRectTransform = GetComponent<RectTransform>();
		startXPosition = myRectTransform.anchoredPosition.x;
		if(instance == null)
		{
			instance = this;
		}
	}
	
	public void ShowWindow()
	{
		// Stopping any running slide lets the new one start from wherever the panel is now, since
		// LerpWindow reads its start x when it begins.
		StopAllCoroutines();
		StartCoroutine(LerpWindow(State.Shown));
		Sprite pic;
		// The best time is truncated to whole seconds before the medal lookup, so 59.9 seconds is
		// passed as 59.
		pic = LevelGradesManager.instance.GetTimeMedal((int)levelToLoad, (int)LevelStatistics.pxData.personalBestSpeed[levelToLoad].timeInSeconds);
		#region medals
		if(pic == null)
		{
			speedMedal.enabled = false;
		}
		else
		{
			speedMedal.enabled = true;
			speedMedal.sprite = pic;
		}

		pic = LevelGradesManager.instance.GetPlatformMedal( (int)levelToLoad, LevelStatistics.pxData.personalBestPlatforms[levelToLoad].platforms);
		if(pic == null)
		{
			platformMedal.enabled = false;
		}
		else
		{
			platformMedal.enabled = true;
			platformMedal.sprite = pic;
		}
		#endregion
	}
	
	public void HideWindow()
	{
		// A second request while hiding (or hidden) lets the running slide finish.
		if(currentState == State.Hidden)
		{
			return;
		}
		StopAllCoroutines();
		StartCoroutine(LerpWindow(State.Hidden));
	}

	public void LevelSelected(uint _levelToLoad)
	{
		this.levelToLoad = _levelToLoad;
	}

	public void ModeSelected(LevelChallenge challenge)
	{
		GUIManager.ChangeMenuState(MenuState.Menu);
		ShowMenu.DisplayMenuEvent(false);
		LevelLoader.levelChallenge = challenge;
		SceneManager.LevelLoadAsync(levelToLoad);
	}


	IEnumerator LerpWindow(State newState)
	{
		// A request for the state the panel is already in does nothing, though ShowWindow still
		// refreshes the medals.
		if(newState == currentState)
		{
			yield break;
		}
		currentState = newState;
		float timeSpent = 0;
		float from = myRectTransform.anchoredPosition.x;
		float to;
		float totalTime;
		if(newState == State.Shown)
		{
			to = activatedXPosition;
			totalTime = lerpTime;
		}
		else
		{
			to = startXPosition;
			// Hiding takes 1.3 times as long as showing; with a lerpTime of 0.5 it takes 0.65
			// seconds.
			totalTime = lerpTime * (1.3f);
		}
		// Unscaled time keeps the slide moving even when the game's time scale is zero.
		while((timeSpent+=Time.unscaledDeltaTime)<totalTime)
		{
			myRectTransform.anchoredPosition = new Vector2(Mathf.Lerp(from, to, timeSpent/totalTime), myRectTransform.anchoredPosition.y);
			yield return null;
		}
		// The loop stops before the fraction reaches 1, so the panel is snapped exactly onto the
		// target here.
		myRectTransform.anchoredPosition = new Vector2(to, myRectTransform.anchoredPosition.y);
	}
}
