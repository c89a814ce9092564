/*
 * A trigger at the end of a level. When a living player enters, it plays a sound, takes the
 * player's LevelData, raises Events.LevelCompleted, records the data with LevelStatistics and
 * opens the level-exit menu. The static levelCompleted flag blocks repeated triggering until a
 * Player spawn event resets it for the next run. The handler is subscribed in Awake and removed in
 * OnDisable.
 */
using UnityEngine;
using PlanetXSerializableClasses;

[RequireComponent(typeof(BoxCollider2D))]
public class LevelExitScript : MonoBehaviour
{
    public static bool      levelCompleted { get; private set; }
    public static LevelData levelData;
    private AudioSource myAudio;

    private void Awake()
    {
        // This setting is global to Physics2D, so it affects every object on these two layers.
        Physics2D.IgnoreLayerCollision(gameObject.layer, 8);
        myAudio = GetComponent<AudioSource>();
        Reset();

        Events.ObjectSpawnedEvent += Events_ObjectSpawnedEvent;
    }
    void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
    {
        if (type == ObjectTypes.Player)
            Reset(); // New instance of level is starting
    }

    private void Reset()
    {
        levelCompleted = false;
    }
    private void OnDisable()
    {
        Events.ObjectSpawnedEvent -= Events_ObjectSpawnedEvent;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && !levelCompleted)
        {
            Player player = other.GetComponentInParent<Player>();
            // A dead player leaves levelCompleted false, so a later living entry still counts.
            if (player.dead)
                return;

            myAudio.mute = !Options.optionSettings.sfx;
            myAudio.Play();

            // Kept in a static field so other code can read the result of the last completed
            // level.
            levelData = player.GetComponent<Player>().GetLevelData();
            Events.LevelCompleted(levelData);
            LevelStatistics.LevelCompleted(levelData);
            levelCompleted = true;
            
            ShowMenu.DisplayMenuEvent.Invoke(true);
            GUIManager.ChangeMenuState(MenuState.Level_Exit);
        }
    }
}
