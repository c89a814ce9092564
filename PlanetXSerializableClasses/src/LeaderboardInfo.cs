/*
 * Leaderboard snapshot that is both protobuf and binary-serializable. It holds one ranked list of
 * LeaderboardElement entries per challenge, plus an average success rate and a level number.
 */
using System;
using System.Collections.Generic;
using PlanetXSerializableClasses;
using ProtoBuf;

namespace PlanetXSerializableClasses
{
    /// <summary>
    /// Serializable class for server to send clients lists of players with times.
    /// </summary>
    [Serializable]
    [ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields, SkipConstructor = true)]
    public class LeaderboardInfo
    {
        public List<LeaderboardElement> platformChallenge;
        public List<LeaderboardElement> speedChallenge;
        public float averageSuccessRate;
        public int level;
        
        /// <summary>
        /// This runs only for objects built in code; because SkipConstructor is set, a deserialized
        /// instance can leave a list null when the stream holds no entries for it.
        /// </summary>
        public LeaderboardInfo() 
        {
            platformChallenge = new List<LeaderboardElement>();
            speedChallenge = new List<LeaderboardElement>();

        }
    }

    /// <summary>
    /// For LeaderBoardInfo.
    /// </summary>
    [Serializable]
    [ProtoContract(ImplicitFields=ProtoBuf.ImplicitFields.AllFields)]
    public class LeaderboardElement
    {
        public string playerName;
        public int id;
        public float data;

        public LeaderboardElement() { }
        /// <summary>
        /// The argument order (name, value, id) differs from the field order, so check call sites
        /// when changing it.
        /// </summary>
        public LeaderboardElement(string _playerName, float _data, int _id)
        {
            id = _id;
            this.playerName = _playerName;
            this.data = _data;
        }
    }
}
