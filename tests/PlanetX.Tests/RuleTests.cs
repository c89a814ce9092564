/*
 * Exercises single game components inside the test process. Each test builds GameObjects by hand,
 * sets fields directly or by reflection, drives the engine with Engine.Frame or Engine.Run, and
 * checks the result. The tests cover collision, collider switching, platform despawn, menu and
 * scene-manager events, leaderboard text, medal thresholds, encryption, message framing, the save
 * file and scenery. All objects share one scene and static state such as Events,
 * Client.leaderboardInfo and the data folder. For that reason the collision boxes sit at x
 * positions of their own, and the event handler and camera are removed again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PlanetXSerializableClasses;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the game rests on, run in this process on the engine stand-in, with a data folder of their own.</summary>
public class RuleTests
{
	/// <summary>
	/// Created once for the class; the static constructor points the game's data path at it before
	/// any test runs, and SavedHeaders reads the save file back from it.
	/// </summary>
	static readonly string data = Game.NewData();
	/// <summary>
	/// Selects the private instance fields and methods read or set by reflection below.
	/// </summary>
	const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

	static RuleTests()
	{
		Environment.SetEnvironmentVariable("PLANETX_DATA_PATH", data);
	}

	/// <summary>
	/// The collision masks below pick layers by bit, so layer 8 is matched by 1 &lt;&lt; 8.
	/// </summary>
	static GameObject Box(string name, float x, float y, int layer)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.layer = layer;
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	[Fact]
	public void OverlapAreaCollisionLandsStopsAtCeilingsAndWalls()
	{
		// Each case sits 100 apart on x, so a player box meets only the obstacle set up for it:
		// player i is placed at x 100 × (i + 1), 1.2 high.
		Box("Ground", 100, 0, 8);
		Box("Ceiling", 200, 2.5f, 8);
		Box("Wall", 301.5f, 1.2f, 8);
		var moves = new[] { new Vector3(0, -0.5f), new Vector3(0, 0.5f), new Vector3(0.8f, 0) };
		var results = new List<Vector2>();
		var states = new List<bool[]>();
		for (var i = 0; i < 3; i++)
		{
			var collision = new OverlapAreaCollision();
			// The mask 1 << 8 takes layer 8 alone, where the ground, ceiling and wall lie.
			collision.Init(Box("Player", 100 * (i + 1), 1.2f, 0).GetComponent<BoxCollider2D>(), 1 << 8);
			results.Add(collision.Move(moves[i]));
			states.Add(new[] { collision.grounded, collision.collidingAbove });
		}
		Assert.InRange(results[0].y, -0.2f, -0.19f); // lands on the ground's top, 0.2 below
		Assert.Equal(new[] { true, false }, states[0]);
		Assert.InRange(results[1].y, 0.29f, 0.3f); // stops under the ceiling, 0.3 above
		Assert.Equal(new[] { false, true }, states[1]);
		Assert.InRange(results[2].x, 0.49f, 0.5f); // stops at the wall, 0.5 to the right
		Assert.Equal(0f, results[2].y);

		// a platform (layer 9) touched, then left: the contact ends with it
		Box("Platform", 400, 0, 9);
		var player = Box("Player", 400, 1.2f, 0);
		var onPlatform = new OverlapAreaCollision();
		onPlatform.Init(player.GetComponent<BoxCollider2D>(), 1 << 9);
		onPlatform.Move(new Vector3(0, -0.5f));
		Assert.True(onPlatform.collidingWithPlatform);
		// Lifted far above the platform, so the next move touches nothing and the contact flag has
		// to clear.
		player.transform.position = new Vector3(400, 5, 0);
		onPlatform.Move(new Vector3(0, -0.5f));
		Assert.False(onPlatform.collidingWithPlatform);
	}

	[Fact]
	public void PlayerColliderEnablerKeepsOneColliderOnAsTheSpriteChanges()
	{
		var player = new GameObject("Player Sprite");
		// Kept inactive while components and fields are set, so the component's start-up code sees
		// the idle and walk colliders once the object is activated.
		player.SetActive(false);
		player.AddComponent<SpriteRenderer>();
		var idle = player.AddComponent<PolygonCollider2D>();
		var walk = player.AddComponent<PolygonCollider2D>();
		var walkSprite = new Sprite();
		var colliders = player.AddComponent<PlayerColliderEnabler>();
		colliders.idleCollider = idle;
		colliders.walkSpriteColliders = new[] { new SpriteCollider { sprite = walkSprite, collider = walk } };
		player.SetActive(true);
		// Turned off by hand after activation, so the final walk sprite has to switch it back on.
		walk.enabled = false;
		// walking, a sprite with no collider of its own (the idle one is used), then walking again
		foreach (var sprite in new[] { walkSprite, new Sprite(), walkSprite })
			colliders.HandleCollider(sprite);
		Assert.True(walk.enabled);
		Assert.False(idle.enabled);
	}

	[Fact]
	public void APlatformTellsItsDespawnOnce()
	{
		new GameObject("AudioManager").AddComponent<AudioManager>();
		var platform = new GameObject("Platform");
		foreach (var type in new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(Animator), typeof(Platform) })
			platform.AddComponent(type);
		var despawns = 0;
		// Counts only PlatformDespawn events; it is taken off the static event before the asserts,
		// so it cannot count events raised in later tests.
		PXPlayerEventsDelegate count = e => despawns += e == PlayerEvents.PlatformDespawn ? 1 : 0;
		Events.PlayerEvent += count;
		// Given a 0.5 s clip and run with Engine.Run(2). Afterwards the platform must be gone,
		// which the destroyed object's false truth value shows, and the despawn must have been
		// raised just once.
		platform.GetComponent<Platform>().Init(1, new AudioClip { length = 0.5f });
		Engine.Run(2);
		Events.PlayerEvent -= count;
		Assert.False(platform);
		Assert.Equal(1, despawns);
	}

	[Fact]
	public void MenuContentStillHearsMenuEventsWhenDisabledAndEnabledAgain()
	{
		new GameObject("Mode Select", typeof(RectTransform), typeof(ModeSelectWindow));
		var panel = new GameObject("Surface Levels", typeof(RectTransform));
		panel.SetActive(false);
		var canvas = new GameObject("Canvas");
		var content = canvas.AddComponent<MenuContent>();
		content.levelSelect_Surface = new MenuContentElements { parent = panel.GetComponent<RectTransform>(), settings = new MenuContentSettings() };
		// Toggling the canvas runs the disable and enable paths before the menu event, so the
		// hidden panel becoming active shows the subscription survived the round trip.
		canvas.SetActive(false);
		canvas.SetActive(true);
		GUIManager.ChangeMenuState(MenuState.LevelSelect_Surface);
		Engine.Frame();
		Assert.True(panel.activeSelf);
	}

	[Fact]
	public void SceneManagerStaysTheOneWhenDisabledAndEnabledAgain()
	{
		var manager = new GameObject("SceneManager").AddComponent<SceneManager>();
		// Toggled off and on; the component must not have been destroyed, and the static instance
		// must still be this one.
		manager.gameObject.SetActive(false);
		manager.gameObject.SetActive(true);
		Engine.Frame();
		Assert.True(manager);
		Assert.Same(manager, SceneManager.instance);
	}

	[Fact]
	public void LeaderboardTextShowsALevelWithNoBoardYetEmpty()
	{
		var text = new GameObject("Leaderboard").AddComponent<LeaderboardText>();
		text.platformText = new GameObject("Platform Top").AddComponent<Text>();
		text.speedText = new GameObject("Speed Top").AddComponent<Text>();
		text.levelText = new GameObject("Level").AddComponent<Text>();
		text.levelSlider = new GameObject("Slider").AddComponent<Slider>();
		var info = new LeaderboardInfo { level = 1 };
		info.speedChallenge.Add(new LeaderboardElement { playerName = "EVE", data = 5.74f });
		// Slot 0 holds the board for level 1 here; level 1-2 has no board, so after
		// AddToCurrentLevel the speed text must not keep the previous entry.
		Client.leaderboardInfo[0] = info;
		Engine.Frame();
		Assert.Contains("1. EVE - 5.74", text.speedText.text);
		text.AddToCurrentLevel();
		Engine.Frame();
		Assert.Equal("LEVEL 1-2", text.levelText.text);
		Assert.DoesNotContain("EVE", text.speedText.text);
	}

	[Fact]
	public void LevelGradesManagerGivesMedalsAtEachThreshold()
	{
		var go = new GameObject("LevelGradesManager");
		// Inactive until the private sprite fields and the grades rows are set by reflection, so
		// the manager starts with them in place once activated.
		go.SetActive(false);
		var manager = go.AddComponent<LevelGradesManager>();
		var names = new[] { "goldPlatform", "silverPlatform", "bronzePlatform", "platformChallengeFinished", "goldTime", "silverTime", "bronzeTime", "timeChallengeFinished" };
		foreach (var field in names)
			typeof(LevelGradesManager).GetField(field, Hidden).SetValue(manager, new Sprite { name = field });
		// Row 0 keeps its defaults; row 1 sets gold 2, silver 4 and bronze 6 platforms, and gold
		// 10, silver 20 and bronze 30 seconds.
		var rows = new List<LevelGrades> { new LevelGrades(), new LevelGrades { goldPlatforms = 2, silverPlatforms = 4, bronzePlatforms = 6, goldTime = 10, silverTime = 20, bronzeTime = 30 } };
		typeof(LevelGradesManager).GetField("grades", Hidden).SetValue(manager, rows);
		go.SetActive(true);

		// A missing sprite has a false truth value, so no medal maps to null.
		Func<Sprite, string> name = s => s ? s.name : null;
		// level 0 takes the defaults: platforms 1, 2, 3; seconds 8, 9, 10
		Assert.Equal(new[] { "goldPlatform", "silverPlatform", "bronzePlatform", "platformChallengeFinished", null },
			new[] { 0, 1, 2, 3, int.MaxValue }.Select(p => name(manager.GetPlatformMedal(0, p))));
		Assert.Equal(new[] { "goldTime", "silverTime", "bronzeTime", "timeChallengeFinished", null },
			new[] { 7, 8, 9, 10, 9999 }.Select(t => name(manager.GetTimeMedal(0, t))));
		// Level 1: 3 platforms is not under gold's 2 but is under silver's 4, so silver; 29.9 s is
		// under bronze's 30 s, so bronze.
		Assert.Equal("silverPlatform", name(manager.GetPlatformMedal(new LevelData { levelNumber = 1, platforms = 3 })));
		Assert.Equal("bronzeTime", name(manager.GetTimeMedal(new LevelData { levelNumber = 1, timeInSeconds = 29.9f })));
		Assert.Null(manager.GetTimeMedal(new LevelData { levelNumber = 1, timeInSeconds = int.MaxValue }));
		Assert.Null(manager.GetPlatformMedal(null));
	}

	[Fact]
	public void NetworkHelperEncryptionRoundTrips()
	{
		// Key and IV are decoded from CreateHash's Base64 output.
		var key = Convert.FromBase64String(NetworkHelper.CreateHash(32));
		var iv = Convert.FromBase64String(NetworkHelper.CreateHash(16));
		var message = NetworkHelper.PackageData(new ClientLoginInfo("ann", "secret"));
		var sealedMessage = NetworkHelper.EncryptMessage(message, key, iv);
		// The ciphertext must differ from the plaintext over the plaintext's length, and a
		// different IV must change the output.
		Assert.NotEqual(message, sealedMessage.Take(message.Length));
		Assert.NotEqual(sealedMessage, NetworkHelper.EncryptMessage(message, key, Convert.FromBase64String(NetworkHelper.CreateHash(16))));
		var back = NetworkHelper.UnPackageData<ClientLoginInfo>(NetworkHelper.DecryptMessage(sealedMessage, key, iv));
		Assert.Equal("ann", back.user);
		Assert.Equal("secret", back.pass);
	}

	/// <summary>
	/// Records the calls made for each message type in order; rank and server messages are not
	/// recorded.
	/// </summary>
	class Handler : ILeaderboardMessageHandler
	{
		public readonly List<string> calls = new List<string>();
		public void LevelDataReceived(int _i) { calls.Add("level " + _i); }
		public void LevelRankData(int _level, int _rank) { }
		public void LoginMessage(string _message) { calls.Add(_message); }
		public void LeaderboardData(LeaderboardInfo _info) { calls.Add("board " + _info.level + " " + _info.speedChallenge[0].playerName); }
		public void UserCreation(string _message) { calls.Add(_message); }
		public void ServerMessage(string _message) { }
	}

	[Fact]
	public void LeaderboardClientReadsSeveralMessagesInOneReadAndOneSplitAcrossReads()
	{
		var handler = new Handler();
		var client = new LeaderboardClient();
		client.Init(handler);
		// The private socket state and receive method are used so bytes can be fed in as if the
		// socket had read them: read copies them into the state's buffer and passes the count.
		var state = (LeaderboardSocketState)typeof(LeaderboardClient).GetField("mySocketState", Hidden).GetValue(client);
		var receive = typeof(LeaderboardClient).GetMethod("HandleServerMessage", Hidden);
		Action<byte[]> read = bytes =>
		{
			Buffer.BlockCopy(bytes, 0, state.buffer, 0, bytes.Length);
			receive.Invoke(client, new object[] { state, bytes.Length });
		};
		// Builds one length-prefixed frame: a header holding the message type, passed through
		// SetClientPurpose, and its payload.
		Func<Leaderboard_Data, byte[], byte[]> frame = (type, payload) => NetworkHelper.PackageDataWithLength(new LeaderboardHeaderInfo(NetworkHelper.SetClientPurpose(type), payload));
		var board = new LeaderboardInfo { level = 4 };
		board.speedChallenge.Add(new LeaderboardElement("ann", 9.5f, 1));
		var boardFrame = frame(Leaderboard_Data.Leaderboard, NetworkHelper.PackageData(board));

		// Three frames in one read must give three calls in order; the login frame has no payload
		// and comes out as the failed-login message.
		read(frame(Leaderboard_Data.LevelData, new byte[] { 3 }).Concat(frame(Leaderboard_Data.Login, null)).Concat(frame(Leaderboard_Data.LevelData, new byte[] { 7 })).ToArray());
		Assert.Equal(new[] { "level 3", "Login failed : wrong username or password", "level 7" }, handler.calls);

		handler.calls.Clear();
		// Only the first 9 bytes of the board frame are fed: nothing may be handled until the rest
		// arrives, together with a further frame in the same read.
		read(boardFrame.Take(9).ToArray());
		Assert.Empty(handler.calls);
		read(boardFrame.Skip(9).Concat(frame(Leaderboard_Data.LevelData, new byte[] { 5 })).ToArray());
		Assert.Equal(new[] { "board 4 ann", "level 5" }, handler.calls);
	}

	[Fact]
	public void PlanetXSavingKeepsTwoTypesInOneFileAndReplacesOne()
	{
		// PlanetXSaving is looked up by name in the game's assembly and called by reflection;
		// LoadFromFile hands back its value through the out argument, which lands in args[0].
		var saving = typeof(LevelStatistics).Assembly.GetType("PlanetXSaving");
		Action<object, Type> save = (value, type) => Assert.True((bool)saving.GetMethod("SaveToFile").MakeGenericMethod(type).Invoke(null, new[] { value }));
		Func<Type, object> load = type =>
		{
			var args = new object[1];
			Assert.True((bool)saving.GetMethod("LoadFromFile").MakeGenericMethod(type).Invoke(null, args));
			return args[0];
		};
		var progress = new PXData();
		progress.levelsCompleted[6] = true;
		save(new OptionSettings { music = true, sfx = true }, typeof(OptionSettings));
		save(progress, typeof(PXData));
		// The second OptionSettings save must replace the first rather than add a header, so
		// loading gives music off and the file holds two headers, one per type.
		save(new OptionSettings { music = false, sfx = true }, typeof(OptionSettings));

		Assert.False(((OptionSettings)load(typeof(OptionSettings))).music);
		Assert.True(((PXData)load(typeof(PXData))).levelsCompleted[6]);
		Assert.Equal(2, SavedHeaders());
	}

	static int SavedHeaders()
	{
		using (var file = File.OpenRead(Path.Combine(data, "GameData.bin")))
			return ProtoBuf.PlanetX.Deserialize<List<DataHeader>>(file).Count;
	}

	[Fact]
	public void SceneryRemovesDuplicateTilesAndScrollsTheParallaxWithTheCamera()
	{
		var tiles = new GameObject("Tiles");
		tiles.transform.position = new Vector3(0, -50, 0);
		// The parent stays inactive while the four tiles are added, so CheckTilePositions runs on
		// activation with all of them in place. The tiles at x 0, 1, 1 and 2 hold one duplicate,
		// so 4 children become 3.
		tiles.SetActive(false);
		foreach (var x in new[] { 0f, 1f, 1f, 2f })
		{
			var tile = new GameObject("Tile");
			tile.transform.SetParent(tiles.transform);
			tile.transform.position = new Vector3(x, 0, 0);
		}
		var check = tiles.AddComponent<CheckTilePositions>();
		tiles.SetActive(true);
		Assert.Equal(4, check.childCountStart);
		Assert.Equal(3, check.childCountEnd);

		var camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.tag = "MainCamera";
		var background = new GameObject("Parallax");
		background.SetActive(false);
		var parallax = background.AddComponent<ParallaxScript>();
		var layer = new Material("Sky");
		parallax.parallaxLayers = new[] { new Parallax { layer = layer, xScrollFactor = 0.1f, yScrollFactor = 0.5f } };
		parallax.layers = new GameObject[0];
		background.SetActive(true);
		// The first frame runs with the camera at the origin. After the camera moves by (2, 1),
		// the offsets are 2 × 0.1 = 0.2 and 1 × 0.5 = 0.5.
		Engine.Frame();
		camera.transform.position = new Vector3(2, 1, 0);
		Engine.Frame();
		Assert.Equal(0.2f, layer.mainTextureOffset.x, 3);
		Assert.Equal(0.5f, layer.mainTextureOffset.y, 3);
		// Destroyed so the MainCamera-tagged object does not remain for other tests.
		UnityEngine.Object.DestroyImmediate(camera);
	}
}
