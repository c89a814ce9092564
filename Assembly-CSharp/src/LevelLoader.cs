/*
 * Sets up a level: it creates the managers, applies the challenge caps and spawns the player.
 * Start runs these steps in order. LoadPrefabs creates each missing singleton manager, the
 * platform controller and the plant animator, and sets the parallax world. SetupChallenge then
 * reads this level's grades, and SpawnPlayer waits for a spawn point and creates the player. The
 * created objects are announced through Events last. Each player death cancels any spawn in
 * progress and starts a new one.
 */
using System.Collections;
using PlanetXSerializableClasses;
using UnityEngine;

/// <summary>
/// Loads prefabs and spawns player on level
/// <para>Name: LevelLoader</para>
/// <para>Version: 1.0</para>
/// </summary>
public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlasts this loader; SetupChallenge and SpawnPlayer read it to decide which
    /// caps apply.
    /// </summary>
    public static LevelChallenge levelChallenge;

    public AudioManager audioManagerPrefab;
    public SceneManager sceneManagerPrefab;
    public GameObject playerPrefab;
    public PlatformController platformControllerPrefab;
    public PlantsAnimator plantsAnimator;

    [HideInInspector]
    public LevelSettings levelSettings;

    /// <summary>
    /// Stays null when no LevelGradesManager exists; SpawnPlayer then leaves the player's challenge
    /// fields at their defaults.
    /// </summary>
    private LevelGrades levelGrades;

    /// <summary>
    /// These hold only objects this loader created. Each is null when its prefab is unset or the
    /// singleton already exists.
    /// </summary>
    private GameObject px;
    private GameObject pc;
    private GameObject am;
    /// <summary>
    /// A build scene index, used as the grades list index.
    /// </summary>
    private int currentLevel;

    private void OnEnable()
    {
        Events.PlayerEvent += Events_PlayerEvent;
    }

    /// <summary>
    /// Stopping first cancels any spawn still waiting or counting down, so a second death does not
    /// create two players.
    /// </summary>
    private void Events_PlayerEvent(PlayerEvents playerEvent)
    {
        if (playerEvent == PlayerEvents.Death)
        {
            StopAllCoroutines();
            StartCoroutine(SpawnPlayer());
        }
    }

    private void OnDisable()
    {
        Events.PlayerEvent -= Events_PlayerEvent;
    }

    /// <summary>
    /// Starts the main loading coroutines
    /// </summary>
    private IEnumerator Start()
    {
        currentLevel = Application.loadedLevel;
        yield return StartCoroutine(LoadPrefabs());
        // This runs before SpawnPlayer because SpawnPlayer reads levelGrades, which this step
        // sets.
        SetupChallenge();
        yield return StartCoroutine(SpawnPlayer());
        AnnouncePrefabs(px, pc, am);
    }

    /// <summary>
    /// Sets up the challenge
    /// </summary>
    private void SetupChallenge()
    {
        if (!LevelGradesManager.instance)
        {
            return;
        }
        levelGrades = LevelGradesManager.instance.GetLevelGrades(currentLevel);
        // int.MaxValue means no limit. Example: in a PlatformChallenge with platformCount 999, the
        // platform caps become 999 and maxTime becomes int.MaxValue.
        ChallengeGUI.maxTime = levelChallenge == LevelChallenge.SpeedChallenge ? levelGrades.maxTime : int.MaxValue;
        PlatformController.maxPlatformCount = levelChallenge == LevelChallenge.PlatformChallenge ? levelGrades.platformCount : int.MaxValue;
        ChallengeGUI.maxPlatformCount = levelChallenge == LevelChallenge.PlatformChallenge ? levelGrades.platformCount : int.MaxValue;
    }

    /// <summary>
    /// Loads prefabs
    /// </summary>
    private IEnumerator LoadPrefabs()
    {
        // The scene manager is created only when none exists, so loading another level does not
        // add a second one.
        px = sceneManagerPrefab != null && SceneManager.instance == null ? Instantiate(sceneManagerPrefab).gameObject : null;
        pc = platformControllerPrefab != null ? Instantiate(platformControllerPrefab).gameObject : null;
        am = audioManagerPrefab != null && AudioManager.instance == null ? Instantiate(audioManagerPrefab).gameObject : null;

        var ps = Camera.main.GetComponentInChildren<ParallaxScript>();
        if (plantsAnimator)
        {
            Instantiate(plantsAnimator);
        }

        if (ps)
        {
            ps.SetWorld(levelSettings.typeOfLevel);
        }
        // Waits one frame before Start moves on to SetupChallenge.
        yield return null;
    }

    /// <summary>
    /// Sends all prefabs for all interested receivers
    /// </summary>
    /// <param name="_px">Scene Manager</param>
    /// <param name="_pc">Platform Controller</param>
    /// <param name="_am">Audio Manager</param>
    private void AnnouncePrefabs(GameObject _px, GameObject _pc, GameObject _am)
    {
        // All three are announced even when null, so listeners must handle a null GameObject.
        Events.ObjectSpawned(ObjectTypes.PX, _px);
        Events.ObjectSpawned(ObjectTypes.PlatformController, _pc);
        Events.ObjectSpawned(ObjectTypes.AudioManager, _am);
    }

    /// <summary>
    /// Spawns player and announces it's prefab
    /// </summary>
    private IEnumerator SpawnPlayer()
    {
        GameObject spawnPoint = null;

        // Polls once per frame until an object tagged PlayerSpawn exists; the camera jumps to the
        // clamped spawn position first.
        while (spawnPoint == null)
        {
            spawnPoint = GameObject.FindWithTag("PlayerSpawn");
            if (spawnPoint != null)
            {
                Camera.main.GetComponent<CameraScript>().SetSpawn(spawnPoint.transform.position);
            }
            yield return null;
        }

        if (ChallengeGUI.startCountdown != null)
        {
            ChallengeGUI.startCountdown();
        }

        // Speed challenges wait three one-second steps before the player appears.
        if (levelChallenge == LevelChallenge.SpeedChallenge)
        {
            var i = 3;
            while (i > 0)
            {
                yield return new WaitForSeconds(1f);
                --i;
            }
        }

        var player = Instantiate(playerPrefab, spawnPoint.GetComponent<Transform>().position, Quaternion.identity) as GameObject;
        var playerComponent = player.GetComponent<Player>();
        // The fields are set only when the grades were found in SetupChallenge.
        if (levelGrades != null)
        {
            playerComponent.levelChallenge = levelChallenge;
            playerComponent.maxTime = (levelChallenge == LevelChallenge.SpeedChallenge ? levelGrades.maxTime : int.MaxValue);
        }

        // The spawn is announced before the timer starts; CameraScript starts tracking the player
        // on this event.
        Events.ObjectSpawned(ObjectTypes.Player, player);
        playerComponent.StartTimer();
        Events.LevelSettings(levelSettings);
    }
}

/// <summary>
/// Level settings with default values
/// </summary>
[System.Serializable]
public class LevelSettings
{
    public const string noSettingsAvailableS = "No level settings available";
    public const string noSettingsAvailableC = "No level settings available";

    public enum LevelType
    {
        SURFACE,
        CAVE,
        ICE,
        FIRE
    }

    public LevelType typeOfLevel;
    /// <summary>
    /// These defaults apply when no other value is set in the inspector.
    /// </summary>
    public float friction = 1f;
    public float durationUntilDeath = 5f;
}
