/*
 * Plays one ambience track per world, follows the main camera, and crossfades when the world
 * changes. The first instance becomes the static singleton and later copies destroy themselves.
 * Levels map to tracks by number: 0 is the menu, 1–10 wind, 11–20 earth, 21–30 ice and anything
 * higher fire. SetNextLevel fades out, swaps the clip and fades back in only when the new level's
 * track differs from the current one, and loading scene 0 always fades to the menu track.
 */
using UnityEngine;
using System.Collections;

public class AmbiencePlayer : MonoBehaviour {

	public static AmbiencePlayer instance;
	Transform target;
	Transform myTransform;
	AudioSource myAudio;

	public AudioClip mainMenuAmbience;
	public AudioClip windAmbience;
	public AudioClip earthAmbience;
	public AudioClip iceAmbience;
	public AudioClip fireAmbience;

	enum AmbienceType{Menu, Wind, Earth, Ice, Fire};
	public float fadeMusicTime;

	uint currentLevel;
	float maxVolume;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		StartCoroutine(StartAudio());
		target = Camera.main.transform;
		myTransform = GetComponent<Transform>();
		myAudio = GetComponent<AudioSource>();

	}

	void Start () {
		ToggleMute();
		// The volume set on the AudioSource at start becomes the level that every fade-in returns
		// to.
		maxVolume = myAudio.volume;
		myAudio.clip = mainMenuAmbience;
		if(Options.optionSettings != null)
			myAudio.mute = !Options.optionSettings.music;
	}

	void OnLevelWasLoaded (int loadedLevel)
	{
		// Only the singleton reacts to scene loads.
		if(instance != this)
			return;
		// The loaded scene index is stored as the current level, which SetNextLevel compares
		// against.
		currentLevel = (uint)loadedLevel;
		target = Camera.main.transform;
		if(Application.loadedLevel == 0)
		{
			StartCoroutine(FadeAmbience(0, true));
		}
	}

	// Update is called once per frame
	void Update () {
		// Keeps the audio at the camera; after SetNextLevel clears target, Camera.main is fetched
		// again each frame until one exists.
		if(target)
			myTransform.position = target.position;
		else if(Camera.main)
			target = Camera.main.transform;
	}

	public void SetVolume(float volume)
	{
		// Zero volume stops playback, and raising the volume from zero restarts it.
		if(volume == 0)
			myAudio.Stop();
		else if (myAudio.volume == 0)
			myAudio.Play();
		myAudio.volume = volume;
	}

	public void SetNextLevel(uint levelNumber)
	{
		target = null;
		// Going from level 12 to 15 keeps the earth track with no fade, while 10 to 11 fades wind
		// out and earth in.
		if(CompareAmbience(currentLevel, levelNumber))
			return;

		StartCoroutine(FadeAmbience(levelNumber, true));
	}

	bool CompareAmbience (uint levelNumber1, uint levelNumber2)
	{
		return GetAmbienceType(levelNumber1) == GetAmbienceType(levelNumber2);
	}

	bool IsBetween (uint number, uint low, uint high)
	{
		return number >= low && number <= high;
	}

	AmbienceType GetAmbienceType(uint levelNumber)
	{
		if(levelNumber == 0)
			return AmbienceType.Menu;
		else if(IsBetween(levelNumber, 1, 10))
			return AmbienceType.Wind;
		else if(IsBetween(levelNumber, 11, 20))
			return AmbienceType.Earth;
		else if(IsBetween(levelNumber, 21, 30))
			return AmbienceType.Ice;
		else 
			return AmbienceType.Fire;
	}

	public void ToggleMute()
	{
		if(Options.optionSettings == null)
			return;
		myAudio.mute = !Options.optionSettings.music;
		if(AudioManager.instance != null)
		AudioManager.instance.UpdateSources();
	}

	IEnumerator FadeAmbience(uint levelNumber, bool fadeOut = true)
	{
		float timeSpent = 0;
		float totalTime = fadeMusicTime;
		if(fadeOut)
		{
			// Unscaled time lets the fade run while the game is paused; with fadeMusicTime 2, the
			// volume is half of maxVolume after one second.
			while((timeSpent += Time.unscaledDeltaTime) < totalTime)
			{
				myAudio.volume = Mathf.Lerp(maxVolume, 0, timeSpent/totalTime);
				yield return null;
			}
			myAudio.volume = 0;
		}
		else 
		{
			while((timeSpent += Time.unscaledDeltaTime) < totalTime)
			{
				myAudio.volume = Mathf.Lerp(0, maxVolume, timeSpent/totalTime);
				yield return null;
			}
			myAudio.volume = maxVolume;
		}
		// After fading out, the clip is swapped and a fade-in is chained, so a full change lasts
		// twice fadeMusicTime.
		if(fadeOut)
		{
			ChangeMusic(GetAmbienceType(levelNumber));
			StartCoroutine(FadeAmbience(levelNumber, false));
		}
	}
		
	void ChangeMusic(AmbienceType type)
	{
		myAudio.Stop();
		switch(type)
		{
			case AmbienceType.Menu: myAudio.clip = mainMenuAmbience;break;
			case AmbienceType.Wind: myAudio.clip = windAmbience;break;
			case AmbienceType.Earth: myAudio.clip = earthAmbience;break;
			case AmbienceType.Ice: myAudio.clip = iceAmbience;break;
			case AmbienceType.Fire: myAudio.clip = fireAmbience;break;
			default: myAudio.clip = mainMenuAmbience;break;
		}
		myAudio.Play();
	}

	IEnumerator StartAudio()
	{
		// Playback begins two seconds after waking.
		yield return new WaitForSeconds(2);
		myAudio.Play();
		yield return null;
	}
}
