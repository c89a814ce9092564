/*
 * Holds the player's per-level state and death sequence: a static level timer, static death counts
 * per scene, platforms used and the challenge type. KillPlayer counts a death once, stops movement
 * and raises Death, either at once or after the death animation. Any Death event then destroys the
 * player object. StartTimer runs a per-frame timer that, on speed challenges, kills the player
 * once maxTime is reached. GetLevelData packs these values for the current scene and clears its
 * death count.
 */
using UnityEngine;
using System.Collections;
using System;
using PlanetXSerializableClasses;

public class Player : MonoBehaviour {

    [SerializeField]
    private bool cheatsEnabled = false;
    /// <summary>
    /// Static, so it outlasts player instances; a cheat key toggles it.
    /// </summary>
    public static bool playerImmortal = false;

	/// <summary>
	/// Static, but reset to zero in each Awake, so a respawned player starts the timer again.
	/// </summary>
	private static float       levelTime;
    [HideInInspector]
	public  int         maxTime = int.MaxValue;
	private bool        levelActive         = false;
    private int         platformsUsed       = 0;

    public LevelChallenge                   levelChallenge
    {
        get;
        set;
    }

    /// <summary>
    /// Allocated once with one slot per scene build index, so deaths on a level add up across
    /// respawns until GetLevelData clears them.
    /// </summary>
    private static int[] deathsPerLevel;
	public AnimationClip deathclip;
	private PlayerMovement myMovement;

	[HideInInspector]
	public bool dead;

	private AudioSource myAudio;
	private int defaultSleepTimeout;

	// Use this for initialization
	void Awake()
	{
        if(deathsPerLevel == null)
        {
            deathsPerLevel = new int[Application.levelCount]; 
        }
        levelActive = true;
		levelTime = 0;
		myMovement = GetComponentInChildren<PlayerMovement>();
		myAudio = GetComponent<AudioSource>();
	    AudioManager.instance.RegisterAudioSource(myAudio);
	}

	private void OnEnable()
	{
		Events.PlayerEvent += new PXPlayerEventsDelegate (Events_PlayerEvent);
		defaultSleepTimeout = Screen.sleepTimeout;
		// Keeps the screen awake while a player is enabled; OnDisable restores the value saved on
		// the line above.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private void OnDisable()
	{
		Events.PlayerEvent -= new PXPlayerEventsDelegate (Events_PlayerEvent);
        Screen.sleepTimeout = defaultSleepTimeout;
	}
	
	private void Events_PlayerEvent(PlayerEvents playerEvent)
	{
		if(playerEvent == PlayerEvents.PlatformSpawn)
            ++platformsUsed;

		if(playerEvent == PlayerEvents.Death)
			Destroy (gameObject);
	}

    void Update()
    {
        if (cheatsEnabled)
            CheatAndDebugStuff();
    }
    #region Cheats
    private void CheatAndDebugStuff ()
    {
        if (Input.GetKey(KeyCode.C))
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                playerImmortal = !playerImmortal;
                print("Player immortal: " + playerImmortal);
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                Time.timeScale = 0.0f;
            }
            if (Input.GetKeyUp(KeyCode.T))
            {
                Time.timeScale = 1.0f;
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                Time.timeScale *= 2.0f;
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                Time.timeScale /= 2.0f;
            }
        }
    }
    #endregion
    public void KillPlayer(bool useAnimation = true)
	{
        // The dead flag keeps repeated callers, such as the pit check each physics step or the
        // fire timer each frame, to a single counted death.
        if (!playerImmortal && !dead)
        {
            dead = true;
            myMovement.Dead();
            ++deathsPerLevel[Application.loadedLevel];
            // The pit fall in PlayerMovement passes false, so Death is raised at once with no
            // animation.
            if (useAnimation)
                StartCoroutine(PlayerDeath());
            else
            {
                AudioManager.instance.DeregisterAudioSource(myAudio);
                if (PXAds.instance)
                    PXAds.instance.PlayerDeath();
                Events.Player_Event(PlayerEvents.Death);
            }
        }
	}

	private IEnumerator PlayerDeath()
	{
		myAudio.Play();
		AudioManager.instance.DeregisterAudioSource(myAudio);
		Animator animator = GetComponentInChildren<Animator>();
		if(animator) {
			animator.SetTrigger("death");
		}
		if(deathclip) {
			// Death is raised after the clip length plus 1 s, or after 1.5 s when there is no
			// clip.
			yield return new WaitForSeconds(deathclip.length + 1);
		}
		else {
			yield return new WaitForSeconds(1.5f);
		}
        if (PXAds.instance != null)
            PXAds.instance.PlayerDeath();
        Events.Player_Event(PlayerEvents.Death);

	}

	public void StartTimer ()
	{
		StartCoroutine (LevelTime ());
	}

    
	private IEnumerator LevelTime ()
	{
        // Both loops stop once the player is dead or the level is no longer active. Only a speed
        // challenge sends the time to ChallengeGUI and enforces maxTime: with maxTime 30, the
        // player is killed on the first frame where levelTime reaches 30. The default int.MaxValue
        // leaves the timer with no real limit.
        if (levelChallenge == LevelChallenge.SpeedChallenge)
        {
            while (levelActive && !dead)
            {
                levelTime += Time.deltaTime;
                ChallengeGUI.timeSpent = levelTime;
                if (levelTime >= maxTime)
                    KillPlayer();
                yield return null;
            }
        }
        else
        {
            while (levelActive && !dead)
            {
                levelTime += Time.deltaTime;
                yield return null;
            }
        }
	}

    public LevelData GetLevelData()
    {
        // The time is rounded to two decimals, so 12.3456 becomes 12.35.
        LevelData levelData = new LevelData(Application.loadedLevel, deathsPerLevel[Application.loadedLevel], levelChallenge, (float)Math.Round(levelTime, 2), platformsUsed);
        // Cleared so the next attempt at this scene counts its deaths from zero.
        deathsPerLevel[Application.loadedLevel] = 0;
        return levelData;
    }
}
