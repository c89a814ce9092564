/*
 * Kind of challenge a level run was played under; zero means none.
 */
namespace PlanetXSerializableClasses
{
    public enum LevelChallenge
    {
        None = 0,
        SpeedChallenge = 1,
        PlatformChallenge = 2
    }
}
