/*
 * Holds per-level grade thresholds and turns a platform count or a time in seconds into a medal
 * sprite. The first manager to wake keeps the thresholds across scene loads; zero fields are
 * filled with defaults when it wakes. Each medal method checks the gold, silver and bronze
 * thresholds in that order with a strict less-than, so the first threshold above the value decides
 * the sprite. LevelLoader reads the caps for the current level through GetLevelGrades.
 */
using System;
using System.Collections.Generic;
using PlanetXSerializableClasses;
using UnityEngine;

/// <summary>
/// Handles level grading and time/platform count challenges per level.
/// <para>Name: LevelGradesManager</para>
/// <para>Version: 1.0</para>
/// </summary>
public class LevelGradesManager : MonoBehaviour
{
    [SerializeField]
    private Sprite goldPlatform;
    [SerializeField]
    private Sprite silverPlatform;
    [SerializeField]
    private Sprite bronzePlatform;
    [SerializeField]
    private Sprite platformChallengeFinished;

    [SerializeField]
    private Sprite goldTime;
    [SerializeField]
    private Sprite silverTime;
    [SerializeField]
    private Sprite bronzeTime;
    [SerializeField]
    private Sprite timeChallengeFinished;

    /// <summary>
    /// Each list position is a level number, because every lookup indexes this list directly, so
    /// its order must match the level numbers passed in; an index outside the list throws.
    /// </summary>
    [SerializeField, HideInInspector]
    private List<LevelGrades> grades = new List<LevelGrades>();

    /// <summary>
    /// Singleton
    /// </summary>
    public static LevelGradesManager instance;

    /// <summary>
    /// Initializes the GameObject
    /// </summary>
    private void Awake()
    {
        // The first instance is kept and survives scene loads; any later one destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        PopulateGrades();
        LevelStatistics.pxData.HandleLevelData();
    }

    /// <summary>
    /// Populates default values in grades
    /// </summary>
    private void PopulateGrades()
    {
        for (var i = 0; i < grades.Count; i++)
        {
            // A zero threshold counts as unset. With the defaults 8, 9 and 10, gold needs a time
            // under 8 seconds.
            grades[i].goldTime = grades[i].goldTime == 0 ? 8 : grades[i].goldTime;
            grades[i].silverTime = grades[i].silverTime == 0 ? 9 : grades[i].silverTime;
            grades[i].bronzeTime = grades[i].bronzeTime == 0 ? 10 : grades[i].bronzeTime;
            grades[i].maxTime = grades[i].maxTime == 0 ? 999 : grades[i].maxTime;

            // With the default thresholds 1, 2 and 3, only 0 platforms earns gold, 1 silver and 2
            // bronze; 3 or more gets the finished sprite.
            grades[i].goldPlatforms = grades[i].goldPlatforms == 0 ? 1 : grades[i].goldPlatforms;
            grades[i].silverPlatforms = grades[i].silverPlatforms == 0 ? 2 : grades[i].silverPlatforms;
            grades[i].bronzePlatforms = grades[i].bronzePlatforms == 0 ? 3 : grades[i].bronzePlatforms;
            grades[i].platformCount = grades[i].platformCount == 0 ? 999 : grades[i].platformCount;
        }
    }

    /// <summary>
    /// Returns the grades for a wanted level
    /// </summary>
    public LevelGrades GetLevelGrades(int levelNumber)
    {
        // No range check here; levelNumber is used straight as the list index.
        return grades[levelNumber];
    }

    /// <summary>
    /// Returns the platformcount related sprite of the LevelData, or null
    /// </summary>
    public Sprite GetPlatformMedal(LevelData data = null)
    {
        // int.MaxValue marks a level with no recorded platform result, so no sprite is shown.
        if (data == null || data.platforms == int.MaxValue)
        {
            return null;
        }

        // Example with default thresholds: 1 platform is not under 1 but is under 2, so the silver
        // sprite is returned.
        if (data.platforms < grades[data.levelNumber].goldPlatforms)
        {
            return goldPlatform;
        }
        if (data.platforms < grades[data.levelNumber].silverPlatforms)
        {
            return silverPlatform;
        }
        if (data.platforms < grades[data.levelNumber].bronzePlatforms)
        {
            return bronzePlatform;
        }
        // The count is at or above the bronze threshold: the challenge was done but no medal was
        // earned.
        return platformChallengeFinished;
    }

    /// <summary>
    /// Returns the platformcount related sprite
    /// </summary>
    /// <param name="levelNumber">Level number</param>
    /// <param name="platformCount">Platformcount</param>
    public Sprite GetPlatformMedal(int levelNumber, int platformCount)
    {
        // Same marker as the LevelData overload: int.MaxValue means no result.
        if (platformCount == int.MaxValue)
        {
            return null;
        }
        if (platformCount < grades[levelNumber].goldPlatforms)
        {
            return goldPlatform;
        }
        if (platformCount < grades[levelNumber].silverPlatforms)
        {
            return silverPlatform;
        }
        if (platformCount < grades[levelNumber].bronzePlatforms)
        {
            return bronzePlatform;
        }
        return platformChallengeFinished;
    }

    /// <summary>
    /// Returns the time challenge related sprite of the LevelData, or null
    /// </summary>
    public Sprite GetTimeMedal(LevelData data = null)
    {
        if (data == null || data.timeInSeconds == int.MaxValue)
        {
            return null;
        }
        // Example with thresholds 8, 9 and 10: a time of 9 is not under 8 or 9 but is under 10, so
        // bronze is returned.
        if (data.timeInSeconds < grades[data.levelNumber].goldTime)
        {
            return goldTime;
        }
        if (data.timeInSeconds < grades[data.levelNumber].silverTime)
        {
            return silverTime;
        }
        if (data.timeInSeconds < grades[data.levelNumber].bronzeTime)
        {
            return bronzeTime;
        }
        return timeChallengeFinished;
    }

    /// <summary>
    /// Returns the time challenge related sprite
    /// </summary>
    /// <param name="levelNumber">Level number</param>
    /// <param name="timeInSeconds">Time</param>
    public Sprite GetTimeMedal(int levelNumber, int timeInSeconds)
    {
        // Unlike the LevelData overload, any time of 9999 or more counts as no result here.
        if (timeInSeconds >= 9999)
        {
            return null;
        }
        if (timeInSeconds < grades[levelNumber].goldTime)
        {
            return goldTime;
        }
        if (timeInSeconds < grades[levelNumber].silverTime)
        {
            return silverTime;
        }
        if (timeInSeconds < grades[levelNumber].bronzeTime)
        {
            return bronzeTime;
        }
        return timeChallengeFinished;
    }
}

/// <summary>
/// Holds level grade values
/// </summary>
[Serializable]
public class LevelGrades
{
    /// <summary>
    /// Each tier value is an exclusive upper bound. LevelLoader uses platformCount and maxTime as
    /// the limits for the platform and speed challenges.
    /// </summary>
    public int goldPlatforms;
    public int silverPlatforms;
    public int bronzePlatforms;
    public int platformCount;
    public int goldTime;
    public int silverTime;
    public int bronzeTime;
    public int maxTime;
}
