/*
 * Protobuf record of one level run: its challenge, level number, seconds taken, platforms used and
 * deaths, with a readable summary from PresentData.
 */
namespace PlanetXSerializableClasses
{
    [ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields)]
    public class LevelData
    {
        public LevelChallenge challenge;
        public int levelNumber;
        public float timeInSeconds;
        public int platforms;
        public int deathCount;

        public LevelData()
        {
        }

        /// <summary>
        /// The MaxValue defaults work as worst-case values, so any real result passes the
        /// lower-is-better checks in PXData.
        /// </summary>
        public LevelData(int levelNumber, int deathCount, LevelChallenge challenge = LevelChallenge.None, float timeInSeconds = float.MaxValue, int platforms = int.MaxValue)
        {
            this.challenge = challenge;
            this.levelNumber = levelNumber;
            this.timeInSeconds = timeInSeconds;
            this.platforms = platforms;
            this.deathCount = deathCount;
        }

        public string PresentData()
        {
            // Time is shown to one decimal place, so 12.345 prints as 12.3, and the challenge
            // prints by its enum name.
            return string.Format("Level: {0}, Seconds: {1}, Platforms: {2}, Deathcount: {3}, Challenge: {4}", levelNumber, timeInSeconds.ToString("F1"), platforms, deathCount, challenge);
        }
    }
}
