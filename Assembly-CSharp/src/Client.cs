/*
 * Owns the leaderboard connection on one persistent object and receives its callbacks. Awake
 * creates the LeaderboardClient and starts connecting. Update then polls it every frame: it logs
 * in automatically when remember-me is set, then reads incoming messages. The handler methods
 * store leaderboard rows in the static array, queue status texts for ErrorBox, and tell
 * LevelStatistics which data was confirmed and which may now be sent.
 */
using UnityEngine;
using PlanetXSerializableClasses;

public class Client : MonoBehaviour, ILeaderboardMessageHandler
{
	public static Client instance;
	/// <summary>
	/// Level 1 lands in index 0 and level 40 in index 39; a level outside 1 to 40 throws in
	/// LeaderboardData.
	/// </summary>
	public static LeaderboardInfo[] leaderboardInfo = new LeaderboardInfo[40];   // index: level - 1

	// Remember-me is kept in the LeaderboardClient's saved client information.
	public static bool LoginRememberMe
	{
		get { return instance.leaderboardClient.rememberLogin; }
		set { instance.leaderboardClient.rememberLogin = value; }
	}

	LeaderboardClient leaderboardClient;
	bool wasConnected;

	void Awake()
	{
		if (instance != null)
		{
			// Disabling first keeps Update from running on this duplicate before the deferred
			// Destroy takes effect, because its leaderboardClient was never created.
			enabled = false;
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		leaderboardClient = new LeaderboardClient();
		leaderboardClient.Init(this);
		StartCoroutine(leaderboardClient.Connect(this));
	}

	void Update()
	{
		if (!leaderboardClient.Connected)
		{
			wasConnected = false;
			return;
		}
		// wasConnected makes the auto-login run once per connection; a drop resets it, so a
		// reconnect logs in again.
		if (!wasConnected)
		{
			wasConnected = true;
			if (leaderboardClient.rememberLogin)
				leaderboardClient.Login(true);
		}
		leaderboardClient.TryReceive();
	}

	void OnApplicationQuit()
	{
		leaderboardClient.CloseConnection(true);
	}

	public void CreateUser(string _username, string _password, string _playerName, string _email)
	{
		leaderboardClient.TryCreatingAccount(_username, _password, _playerName, _email);
	}

	public void Login(string _username, string _password)
	{
		leaderboardClient.Login(false, _username, _password);
	}

	public void GetLeaderboardData()
	{
		leaderboardClient.RequestLeaderboard();
	}

	// The request carries no level (LeaderboardClient.RequestLeaderboard takes none).
	public void GetLeaderboardData(int _level)
	{
		leaderboardClient.RequestLeaderboard();
	}

	public void SendLevelData(LevelData _data)
	{
		leaderboardClient.SendLevelData(_data);
	}

	#region ILeaderboardMessageHandler
	public void LevelDataReceived(int _level)
	{
		LevelStatistics.RemoveSentData(_level);
	}

	public void LevelRankData(int _level, int _rank)
	{
		Debug.Log("Level " + _level + " rank: " + _rank);
	}

	public void LoginMessage(string _message)
	{
		ErrorBox.errorQueue.Enqueue(_message);
		// The message is queued first; pending statistics are resent only when the client now
		// reports being logged in.
		if (leaderboardClient.LoggedIn)
			LevelStatistics.SendUnhandledData();
	}

	public void LeaderboardData(LeaderboardInfo _info)
	{
		leaderboardInfo[_info.level - 1] = _info;
	}

	public void UserCreation(string _message)
	{
		ErrorBox.errorQueue.Enqueue(_message);
	}

	// Called from the TLS handshake's thread too: only logs.
	public void ServerMessage(string _message)
	{
		Debug.Log(_message);
	}
	#endregion
}
