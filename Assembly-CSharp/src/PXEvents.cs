/*
 * Declares the delegate signatures for player, spawn, level-settings, level-start and
 * level-completed events, and the enums naming spawned object kinds and player events.
 */
using UnityEngine;
using PlanetXSerializableClasses;

public delegate void PXPlayerEventsDelegate (PlayerEvents playerEvent);
public delegate void PXObjectSpawnedDelegate (ObjectTypes type, GameObject gameObject);
public delegate void PXLevelSettingsEvent(LevelSettings levelSettings);
public delegate void PXStartLevelDelegate(int levelNumber);
public delegate void PXLevelCompletedDelegate(LevelData data);

public enum ObjectTypes{MMLevelManager, AudioManager, UI, Player, PX, PlatformController}
public enum PlayerEvents{Spawned, Death, PlatformSpawn, PlatformDespawn}
