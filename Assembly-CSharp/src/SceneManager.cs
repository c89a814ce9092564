using System.Collections;
using UnityEngine;

/// <summary>
/// Handles scene swapping
/// <para>Name: _PX_SceneManager</para>
/// <para>Version: 1.0</para>
/// <para>Edits: 17.7.2014 Naming convention changes. Refactored original PlanetX scene manager. Added support for async level loading</para>
/// </summary>
public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Singleton, used to prohibiti other than one instances of scene manager
    /// </summary>
    public static SceneManager instance;

    /// <summary>
    /// Async level loading sub coroutine progress, exposed for UI
    /// </summary>
    public static float levelChangeProgress;

    /// <summary>
    /// To count level to be loaded
    /// </summary>
    public static uint levelToLoad { get; private set; }

    /// <summary>
    /// Asyncronous loading operator
    /// </summary>
    private static AsyncOperation asyncLevelLoadOperation = null;

    /// <summary>
    /// Level swapping can be controlled with this
    /// </summary>
    private static bool adsDone;

    /// <summary>
    /// Calls the static function with one public argument for UI use.
    /// </summary>
    public static void LevelLoadAsync(uint _level)
    {
        if (asyncLevelLoadOperation == null)
        {
            instance.StartCoroutine(PXLoadLevelAsync(_level));
        }
    }

    /// <summary>
    /// Loads levels asynchronously
    /// </summary>
    private static IEnumerator PXLoadLevelAsync(uint _level)
    {
        adsDone = false;
        levelToLoad = _level;
        AmbiencePlayer.instance.SetNextLevel(_level);
        asyncLevelLoadOperation = Application.LoadLevelAsync((int)_level);
        asyncLevelLoadOperation.allowSceneActivation = false;
        instance.StartCoroutine(LevelChangeProgressCounter());
        if (PXAds.instance)
        {
            PXAds.instance.LevelCompleted(ChangeScene);
        } 
        else
        {
            while (asyncLevelLoadOperation.progress != 0.9f)
            {
                yield return null;
            }
            ChangeScene();
        }
        yield return null;
    }

    private static void ChangeScene()
    {
        adsDone = true;
    }

    /// <summary>
    /// Simple dummy function to calculate estimated time to load
    /// </summary>
    private static IEnumerator LevelChangeProgressCounter()
    {
        var timeSpent = 0f;

        while (asyncLevelLoadOperation.progress < 0.9f)
        {
            levelChangeProgress = timeSpent;
            yield return null;
        }

        while ((timeSpent += Time.unscaledDeltaTime) < 0.5f || !adsDone)
        {
            levelChangeProgress = timeSpent;
            yield return null;
        }

        asyncLevelLoadOperation.allowSceneActivation = true;
        if (levelToLoad != 0)
        {
            ShowMenu.DisplayMenuEvent(false);
            GUIManager.ChangeMenuState(MenuState.Menu);
        }
        else
        {
            ShowMenu.DisplayMenuEvent(true);
            GUIManager.ChangeMenuState(MenuState.Menu);
        }
    }

    /// <summary>
    /// Makes levels available for asynchronous loading again
    /// </summary>
    private void OnLevelWasLoaded()
    {
        asyncLevelLoadOperation = null;
    }

    /// <summary>
    /// Initializes the GameObject and sets up Singleton 
    /// </summary>
    private void OnEnable()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Async level loader for the next level
    /// </summary>
    public static void LoadNextLevel()
    {
        LevelLoadAsync((uint)(Application.loadedLevel + 1));
    }

    /// <summary>
    /// Destroys all player gameObjects and restarts the level
    /// </summary>
    public static void RestartLevel()
    {
        ShowMenu.DisplayMenuEvent(false);
        GUIManager.ChangeMenuState(MenuState.Menu);
        Events.Player_Event(PlayerEvents.Death);
    }

    /// <summary>
    /// Goes to title screen
    /// </summary>
    public static void ToTitle()
    {
        GUIManager.ChangeMenuState(MenuState.Menu);
        ShowMenu.DisplayMenuEvent(true);
        LevelLoadAsync(0);
    }
}
