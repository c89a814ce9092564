/*
 * Player progress store that keeps per-level personal bests for the speed and platform challenges,
 * plus completed and unlocked flags for levels 0 to 40. New results queue in dataUnhandled, and
 * HandleLevelData folds them into the bests, adds up deaths and unlocks one more level for each
 * newly completed level. RecievePersonalbest instead rebuilds all of this state from a given
 * array, after first resetting the flags and bests. Level numbers index the 41-slot arrays
 * directly, so they must lie between 0 and 40.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace PlanetXSerializableClasses
{
    [ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields, SkipConstructor = true)]
    public class PXData
    {
        /// <summary>
        /// Results waiting for HandleLevelData to merge them; the list is emptied after each merge.
        /// </summary>
        public List<LevelData> dataUnhandled;
        public List<LevelData> dataToSend;
        /// <summary>
        /// Indexed by level number; ClearPersonalBest fills every slot, so lookups do not hit null.
        /// </summary>
        public LevelData[] personalBestSpeed;
        public LevelData[] personalBestPlatforms;
        public bool[] levelsCompleted;
        public bool[] levelsAvailable;

        /// <summary>
        /// This runs only for objects built in code; with SkipConstructor set, a deserialized
        /// instance keeps only what the stream holds.
        /// </summary>
        public PXData()
        {
            this.dataUnhandled = new List<LevelData>();
            this.personalBestSpeed = new LevelData[41];
            this.personalBestPlatforms = new LevelData[41];
            this.levelsCompleted = new bool[41];
            this.levelsAvailable = new bool[41];
            // Levels 0 to 3 start unlocked.
            for (int i = 0; i < 4; i++)
            {
                this.levelsAvailable[i] = true;
            }
            ClearPersonalBest();
        }

        public void ClearPersonalBest()
        {
            // The loop bound comes from personalBestSpeed, so personalBestPlatforms must be at
            // least as long.
            for (int i = 0; i < personalBestSpeed.Length; i++)
            {
                // A time of 9999 and platforms of int.MaxValue act as worst-case entries, so any
                // ordinary first result on a level beats them.
                this.personalBestPlatforms[i] = new LevelData { levelNumber = i, platforms = int.MaxValue, timeInSeconds = 9999, deathCount = 0 };
                this.personalBestSpeed[i] = new LevelData { levelNumber = i, platforms = int.MaxValue, timeInSeconds = 9999, deathCount = 0 };
            }
        }

        /// <summary>
        /// Goes thru the unhandled leveldata and replaces personl best platform/speed if current is better.
        /// </summary>
        public void HandleLevelData()
        {
            // If any array is null, nothing is merged and the queue is left as it is.
            if (dataUnhandled == null)
                return;
            if (personalBestSpeed == null)
                return;
            if (personalBestPlatforms == null)
                return;

            foreach (LevelData lvl in dataUnhandled)
            {
                switch (lvl.challenge)
                {
                    case LevelChallenge.SpeedChallenge:
                        // The lowest time wins, and the platform count from that run is stored
                        // with it.
                        if (lvl.timeInSeconds < personalBestSpeed[lvl.levelNumber].timeInSeconds)
                        {
                            personalBestSpeed[lvl.levelNumber].timeInSeconds = lvl.timeInSeconds;
                            personalBestSpeed[lvl.levelNumber].platforms = lvl.platforms;
                            personalBestSpeed[lvl.levelNumber].challenge = lvl.challenge;
                        }
                        // Deaths add up on every run, whether or not it sets a best; for example,
                        // a best of 30s with 2 deaths and a new run of 35s with 3 deaths keeps 30s
                        // and gives 5 deaths.
                        personalBestSpeed[lvl.levelNumber].deathCount += lvl.deathCount;
                        break;
                    case LevelChallenge.PlatformChallenge:
                        // The fewest platforms wins, and that run's time is stored with it.
                        if (lvl.platforms < personalBestPlatforms[lvl.levelNumber].platforms)
                        {
                            personalBestPlatforms[lvl.levelNumber].platforms = lvl.platforms;
                            personalBestPlatforms[lvl.levelNumber].timeInSeconds = lvl.timeInSeconds;
                            personalBestPlatforms[lvl.levelNumber].challenge = lvl.challenge;
                        }
                        personalBestPlatforms[lvl.levelNumber].deathCount += lvl.deathCount;
                        break;
                    case LevelChallenge.None:
                        break;
                }
                // Only the first completion of a level unlocks anything, and it unlocks the
                // lowest-numbered locked slot rather than the level after this one; with 0 to 3
                // open, first finishing level 2 opens level 4.
                if (!levelsCompleted[lvl.levelNumber])
                {
                    //unlock next level
                    //look for the next locked level from the beginning
                    for (int i = 0; i < levelsAvailable.Length; i++)
                    {
                        if (!levelsAvailable[i])
                        {
                            levelsAvailable[i] = true;
                            break;
                        }
                    }
                }
                levelsCompleted[lvl.levelNumber] = true;
            }
            // The queue is cleared after the loop, so each result is merged once and a second call
            // does nothing.
            dataUnhandled.Clear();
        }

        /// <summary>
        /// Returns false when the array is missing; a number above 40 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool LevelAvailable(uint levelNumber)
        {
            if (this.levelsAvailable != null)
            {
                return this.levelsAvailable[levelNumber];
            }
            else
                return false;
        }

        /// <summary>
        /// Throws away local progress and rebuilds it from the given records. Unlike
        /// HandleLevelData, it does not add up death counts and does not set challenge on the
        /// bests.
        /// </summary>
        public void RecievePersonalbest(LevelData[] data)
        {
            //clears completed and availability
            this.levelsCompleted = new bool[41];
            this.levelsAvailable = new bool[41];
            for (int i = 0; i < 4; i++)
            {
                this.levelsAvailable[i] = true;
            }

            //clears personal best so we have no null data
            ClearPersonalBest();

            for (int i = 0; i < data.Length; i++)
            {
                // A deathCount of -1 marks a record that only reports completion: it can unlock a
                // level and marks the level completed, but leaves the bests untouched.
                if (data[i].deathCount == -1)
                {
                    //if the level's not completed
                    if (!levelsCompleted[data[i].levelNumber])
                    {
                        //unlock next level
                        //look for the next locked level from the beginning
                        for (int j = 0; j < levelsAvailable.Length; j++)
                        {
                            if (!levelsAvailable[j])
                            {
                                levelsAvailable[j] = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    switch (data[i].challenge)
                    {
                        case LevelChallenge.SpeedChallenge:
                            // Same lower-is-better rule as HandleLevelData, so when several
                            // records exist for one level, the best one is kept.
                            if (data[i].timeInSeconds < personalBestSpeed[data[i].levelNumber].timeInSeconds)
                            {
                                personalBestSpeed[data[i].levelNumber].timeInSeconds = data[i].timeInSeconds;
                                personalBestSpeed[data[i].levelNumber].platforms = data[i].platforms;
                            }
                            break;
                        case LevelChallenge.PlatformChallenge:
                            if (data[i].platforms < personalBestPlatforms[data[i].levelNumber].platforms)
                            {
                                personalBestPlatforms[data[i].levelNumber].platforms = data[i].platforms;
                                personalBestPlatforms[data[i].levelNumber].timeInSeconds = data[i].timeInSeconds;
                            }
                            break;
                        case LevelChallenge.None:
                            break;
                    }
                    // Unlocking happens once per distinct level, so two records for level 5 open
                    // just one slot beyond levels 0 to 3.
                    if (!levelsCompleted[data[i].levelNumber])
                    {
                        //unlock next level
                        //look for the next locked level from the beginning
                        for (int j = 0; j < levelsAvailable.Length; j++)
                        {
                            if (!levelsAvailable[j])
                            {
                                levelsAvailable[j] = true;
                                break;
                            }
                        }
                    }
                }
                levelsCompleted[data[i].levelNumber] = true;
            }
        }
    }
}
