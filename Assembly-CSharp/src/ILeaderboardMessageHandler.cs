/*
 * Declares the callbacks a leaderboard handler implements for level data, ranks, login, user
 * creation and server text, plus a ushort-backed enum naming leaderboard message kinds.
 */
using UnityEngine;

public interface ILeaderboardMessageHandler
{
	void LevelDataReceived(int _level);
	void LevelRankData(int _level, int _rank);
	void LoginMessage(string _message);
	void LeaderboardData(PlanetXSerializableClasses.LeaderboardInfo _info);
	void UserCreation(string _message);
	void ServerMessage(string _message);
}

public enum Leaderboard_Data : ushort
{
	NONE = 0,
	Leaderboard,
	LevelData,
	Login,
	Logout,
	UserCreation,
	UserHistory
}
