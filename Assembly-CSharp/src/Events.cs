/*
 * A static event hub: game code calls the static raise methods for level start, object spawn,
 * player events, level settings and level completion, and listeners subscribe to the matching
 * static events. Each raiser checks for null first, so raising an event with no subscribers does
 * nothing. Handlers run synchronously on the caller's thread, in the order they subscribed.
 */
using UnityEngine;
using PlanetXSerializableClasses;

public class Events
{
    public static event PXStartLevelDelegate         LevelStartEvent;
    public static event PXObjectSpawnedDelegate      ObjectSpawnedEvent;
    public static event PXPlayerEventsDelegate       PlayerEvent;
    public static event PXLevelSettingsEvent         LevelSettingsEvent;
    public static event PXLevelCompletedDelegate     LevelCompletedEvent;

    public static void StartLevel(int levelNumber)
    {
        if (LevelStartEvent != null)
            LevelStartEvent(levelNumber);
    }

    public static void ObjectSpawned(ObjectTypes type, GameObject gameObject)
    {
        if (ObjectSpawnedEvent != null)
            ObjectSpawnedEvent(type, gameObject);
    }

    public static void Player_Event(PlayerEvents playerEvent)
    {
        if (PlayerEvent != null)
            PlayerEvent(playerEvent);
    }

    public static void LevelSettings(LevelSettings levelSettings)
    {
        if (LevelSettingsEvent != null)
            LevelSettingsEvent(levelSettings);
    }

    public static void LevelCompleted(LevelData data)
    {
        if (LevelCompletedEvent != null)
            LevelCompletedEvent(data);
    }
}
