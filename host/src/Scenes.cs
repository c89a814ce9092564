// The host plays the engine's part: this file builds the scenes in code, wiring the fields as the editor's scene
// files would. Scene 0 is the title and menu; scenes 1 to 40 share one plain layout. Art is a named placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code through the Build callback that Start registers with Engine, and
/// keeps the cross-scene objects and level prefabs in static fields.
/// </summary>
static class Scenes
{
	/// <summary>
	/// Set once in BuildKept; read later by the Pause button and by Program.Show.
	/// </summary>
	public static ShowMenu showMenu;
	/// <summary>
	/// Static, so it survives scene loads; a later load of scene 0 rebuilds only the title scenery
	/// and not the kept canvas, managers and menu.
	/// </summary>
	static bool keptBuilt;
	/// <summary>
	/// Built by BuildPrefabs on the first level load and reused for every later level.
	/// </summary>
	static GameObject playerPrefab, platformControllerPrefab, audioManagerPrefab, sceneManagerPrefab, plantsAnimatorPrefab, lavaPrefab;

	// the level layout: ground from x -13 to 20 with its top at y 0.5, a pit from 1.5 to 5.5, spawn at -9, exit at 17
	const float SpawnX = -9f, SpawnY = 1.5f, ExitX = 17f;

	public static void Start()
	{
		// Layer 8 is given to ground tiles and layer 9 to the platform prefab, so these names must
		// match those numbers.
		Engine.SetLayer(8, "GroundLayer");
		Engine.SetLayer(9, "Platform");
		// 41 scenes: index 0 is the title and 1 to 40 are levels; Engine calls Build with the
		// index being loaded.
		Engine.SetScenes(41, Build);
		Engine.LoadScene(0);
		// One frame runs before Program reads its first command.
		Engine.Frame();
	}

	static void Build(int scene)
	{
		if (scene == 0)
			BuildTitle();
		else
			BuildLevel(scene);
	}

	// ---- helpers ----

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		return Place(new GameObject(name), parent, components);
	}

	/// <summary>
	/// SetParent with false keeps the local position, so callers set local coordinates after
	/// parenting. A null parent leaves the object at the root. Components are added in the order
	/// given.
	/// </summary>
	static GameObject Place(GameObject go, Transform parent, Type[] components)
	{
		if (parent)
			go.transform.SetParent(parent, false);
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		// The RectTransform is added at creation; Program.Visible uses it for the on-screen test.
		return Place(new GameObject(name, typeof(RectTransform)), parent, components);
	}

	static Text Label(Transform parent, string name, string text)
	{
		var t = UI(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static Button MakeButton(string name, Transform parent, UnityAction onClick)
	{
		var button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	static GUIButton MakeGUIButton(string name, Transform parent, MenuState type, string label = null)
	{
		var button = UI(name, parent, typeof(Image), typeof(GUIButton)).GetComponent<GUIButton>();
		button.buttonType = type;
		// The child is named "Label", which Program.Show relies on to print a label under its
		// button's name.
		if (label != null)
			Label(button.transform, "Label", label);
		return button;
	}

	// a [SerializeField] private field, set as the editor would
	static void Set(object target, string field, object value)
	{
		// Walks from the runtime type up through each base type, so a private field declared on a
		// base class is still found. A name matching nothing throws MissingFieldException, so a
		// renamed field fails when the scene is built.
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return box;
	}

	// placeholder art and sound: a name, no picture, no samples
	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	static AudioClip Sound(string name, float seconds)
	{
		return new AudioClip { name = name, length = seconds };
	}

	static Material Mat(string name)
	{
		return new Material("") { name = name };
	}

	static Texture2D Tex(string name)
	{
		return new Texture2D { name = name };
	}

	// ---- scene 0: title and menu ----

	static void BuildTitle()
	{
		var cam = At(Make("Main Camera", null, typeof(Camera)), 0, 0);
		cam.tag = "MainCamera";
		// Overrides the position At just gave, pulling the camera back to z -10.
		cam.transform.position = new Vector3(0, 0, -10);
		var background = At(Make("Background", null, typeof(MeshRenderer), typeof(BackgroundSpriteScroll)), 0, 0);
		background.transform.localScale = new Vector3(40, 20, 1);
		var scroll = background.GetComponent<BackgroundSpriteScroll>();
		scroll.backgroundMaterial = Mat("Stars");
		scroll.xScrollFactor = 0.01f;
		scroll.yScrollFactor = 0.005f;
		var planet = At(Make("Planet", null, typeof(SpriteRenderer), typeof(PlanetRotation), typeof(LookAtCamera)), 0, -3);
		planet.GetComponent<PlanetRotation>().yRotation = 10;
		var moon = At(Make("Moon", null, typeof(SpriteRenderer), typeof(ModeSelector)), 4, 2);
		moon.GetComponent<ModeSelector>().normalSpeed = 1;
		moon.GetComponent<ModeSelector>().lerpTime = 1;
		moon.GetComponent<ModeSelector>().activatedPosition = new Vector3(0, 0, 5);
		Make("Stardust", null, typeof(ParticleSystem), typeof(MMParticleCollision));
		var titleCanvas = UI("Title Canvas", null, typeof(Canvas), typeof(GTFOCanvas));
		UI("Logo", titleCanvas.transform, typeof(Image), typeof(AutoHideIonLogo));
		// Guards BuildKept so the kept objects are made on the first title load only.
		if (!keptBuilt)
		{
			keptBuilt = true;
			BuildKept();
		}
	}

	// objects kept across loads, built on the first load of scene 0 only
	static void BuildKept()
	{
		// the canvas is kept by ErrorBox, its direct child
		// MenuContent and MenuLinks stay on the always-active canvas: they must hear menu events and level loads
		// while ShowMenu hides the menu
		var canvas = UI("Canvas", null, typeof(Canvas), typeof(GTFOCanvas), typeof(GetCameraForCanvas), typeof(EventSystem), typeof(Settings), typeof(GameSettings),
			typeof(MenuContent), typeof(MenuLinks)).transform;
		// the error box first, so that it hears the errors of the others' waking (a save that can't be read)
		// it waits above the screen, where ErrorBox slides it back to after showing a message at y 298
		var errorBox = At(UI("ErrorBox", canvas, typeof(Image), typeof(ErrorBox)), 0, 700).GetComponent<ErrorBox>();
		errorBox.textBox = Label(errorBox.transform, "Error", "");
		errorBox.lerpTime = 0.3f;
		MakeButton("Hide Error", errorBox.transform, errorBox.HideBox);

		// _PX holds the scene manager and the ambience and is kept by the DontDestroyOnLoad component
		var px = Make("_PX", null, typeof(DontDestroyOnLoad));
		Make("SceneManager", px.transform, typeof(SceneManager));
		// Five clips, each named and 60 s long, one for the menu and one for each world.
		var ambience = Make("AmbiencePlayer", px.transform, typeof(AudioSource), typeof(AmbiencePlayer)).GetComponent<AmbiencePlayer>();
		ambience.mainMenuAmbience = Sound("Menu ambience", 60);
		ambience.windAmbience = Sound("Wind ambience", 60);
		ambience.earthAmbience = Sound("Earth ambience", 60);
		ambience.iceAmbience = Sound("Ice ambience", 60);
		ambience.fireAmbience = Sound("Fire ambience", 60);
		ambience.fadeMusicTime = 1;

		var grades = Make("LevelGradesManager", null, typeof(LevelGradesManager)).GetComponent<LevelGradesManager>();
		// Each of the eight medal sprites is named after the field it fills, so the sprite names
		// printed by Show match the fields.
		foreach (var medal in new[] { "goldPlatform", "silverPlatform", "bronzePlatform", "platformChallengeFinished", "goldTime", "silverTime", "bronzeTime", "timeChallengeFinished" })
			Set(grades, medal, Art(medal));
		var rows = new List<LevelGrades>();
		// 41 rows, indices 0 to 40, one for each scene index; each row has maxTime 20 and
		// platformCount 5.
		for (var i = 0; i <= 40; i++)
			rows.Add(new LevelGrades { maxTime = 20, platformCount = 5 }); // the rest are zeros, filled by PopulateGrades
		Set(grades, "grades", rows);

		Make("PXAds", px.transform, typeof(PXAds));
		Make("Client", null, typeof(Client));

		BuildHud(canvas);
		var menu = UI("Menu", canvas).transform;
		// ShowMenu is added after Menu exists, so its menu field is filled before BuildMenu wires
		// the Pause button to it.
		showMenu = canvas.gameObject.AddComponent<ShowMenu>();
		showMenu.menu = menu.gameObject;
		BuildMenu(canvas, menu);
	}

	// on-screen controls in a level: challenge counters, joystick, jump/platform button, pause
	static void BuildHud(Transform canvas)
	{
		var hud = UI("HUD", canvas).transform;
		var challenge = UI("ChallengeGUI", hud, typeof(ChallengeGUI)).GetComponent<ChallengeGUI>();
		challenge.speedChallenge = Label(challenge.transform, "Speed Challenge", "").gameObject;
		challenge.platformChallenge = Label(challenge.transform, "Platform Challenge", "").gameObject;
		// Both counters start inactive.
		challenge.speedChallenge.SetActive(false);
		challenge.platformChallenge.SetActive(false);

		var joystick = UI("Joystick", hud, typeof(Image), typeof(Joystick_Lerped)).GetComponent<Joystick_Lerped>();
		// The anchors sit 100 units either side of the pad at x -660, all at y -400.
		joystick.leftAnchor = At(UI("Left Anchor", joystick.transform), -760, -400).GetComponent<RectTransform>();
		joystick.rightAnchor = At(UI("Right Anchor", joystick.transform), -560, -400).GetComponent<RectTransform>();
		joystick.pad = At(UI("Pad", joystick.transform, typeof(Image)), -660, -400).GetComponent<RectTransform>();

		// Sits at x 760, mirroring the joystick pad across the screen centre.
		var jump = At(UI("JumpPlatform", hud, typeof(Image), typeof(JumpPlatformButton)), 760, -400).GetComponent<JumpPlatformButton>();
		jump.myImage = jump.GetComponent<Image>();
		jump.pressedColor = new Color(0.6f, 0.6f, 0.6f, 1);
		jump.jump = Art("Jump");
		jump.platform = Art("Platform");
	}

	// the menu that ShowMenu shows and hides holds the title links, the pause links, options and help; the panels
	// MenuContent switches and the mode window (whose slides must run while the menu is hidden) sit on the canvas
	static void BuildMenu(Transform canvas, Transform menu)
	{
		var content = canvas.GetComponent<MenuContent>();
		var links = canvas.GetComponent<MenuLinks>();
		// The Pause button sits in the HUD rather than in the menu and opens the menu through
		// DisplayMenu(true).
		var pause = MakeButton("Pause", canvas.Find("HUD"), () => showMenu.DisplayMenu(true));

		// title navigation: text buttons, whose label is what is seen and hit, faded out in levels by MenuLinks
		var start = UI("Start Links", menu).transform;
		var startTexts = new List<Text>();
		foreach (var nav in new[] { "Surface", "Cave", "Ice", "Fire", "Leaderboard", "Account", "Login" })
		{
			// Any name not matched earlier in this chain, which here is only "Login", gets
			// Account_Login.
			var state = nav == "Surface" ? MenuState.LevelSelect_Surface : nav == "Cave" ? MenuState.LevelSelect_Cave : nav == "Ice" ? MenuState.LevelSelect_Ice
				: nav == "Fire" ? MenuState.LevelSelect_Fire : nav == "Leaderboard" ? MenuState.Leaderboard : nav == "Account" ? MenuState.Account_Creation : MenuState.Account_Login;
			var text = Label(start, nav, nav);
			// The GUIButton sits on the Text object itself, so the label is both the thing seen
			// and the thing clicked.
			text.gameObject.AddComponent<GUIButton>().buttonType = state;
			startTexts.Add(text);
		}
		MakeGUIButton("Back", menu, MenuState.Menu);
		// pause menu and challenge counters: MenuLinks fades them in when a level loads and out at the title,
		// where they start faded out
		var gameplay = UI("Gameplay Links", menu).transform;
		var challenge = canvas.GetComponentInChildren<ChallengeGUI>();
		var gameplayTexts = new List<Text> { challenge.speedChallenge.GetComponent<Text>(), challenge.platformChallenge.GetComponent<Text>() };
		var gameplayImages = new List<Image> { pause.GetComponent<Image>() };
		foreach (var pair in new[] { new { name = "Resume", state = MenuState.Resume }, new { name = "Restart", state = MenuState.Restart }, new { name = "To Title", state = MenuState.StartMenu } })
		{
			var b = MakeGUIButton(pair.name, gameplay, pair.state, pair.name);
			gameplayTexts.Add(b.GetComponentInChildren<Text>());
			gameplayImages.Add(b.GetComponent<Image>());
		}
		links.start = start.gameObject;
		// Disabled and fully transparent, these graphics fail Program.Visible and are left out of
		// Show's lists until something enables them again.
		foreach (var graphic in gameplayTexts.Cast<Graphic>().Concat(gameplayImages))
		{
			graphic.enabled = false;
			graphic.color = new Color(1, 1, 1, 0);
		}
		links.gameplay = gameplay.gameObject;
		links.startLinks = startTexts.ToArray();
		links.gameplayLinks = gameplayTexts.ToArray();
		links.gameplayImages = gameplayImages.ToArray();

		// level select, one panel a world, with the map lines
		var worldNames = new[] { "Surface", "Cave", "Ice", "Fire" };
		var panels = new MenuContentElements[4];
		// w runs 1 to 4 and indexes worldNames and panels at w - 1.
		for (var w = 1; w <= 4; w++)
		{
			var panel = UI(worldNames[w - 1] + " Levels", canvas, typeof(LineRenderer), typeof(DrawLines));
			panel.GetComponent<DrawLines>().lineRenderer = panel.GetComponent<LineRenderer>();
			for (var l = 1; l <= 10; l++)
			{
				var b = MakeGUIButton("Level " + w + "-" + l, panel.transform, MenuState.Level_Select);
				// x = -800 + l·150, so level 1 sits at -650 and level 10 at 700.
				At(b.gameObject, -800 + l * 150, 0);
				b.gameObject.AddComponent<LevelButton>();
				// The empty "Label" child makes Show print this button's text together with its
				// sprite.
				Label(b.transform, "Label", "");
				b.speedImage = UI("Speed Medal", b.transform, typeof(Image)).GetComponent<Image>();
				b.platformImage = UI("Platform Medal", b.transform, typeof(Image)).GetComponent<Image>();
				b.completedSprite = Art("Level completed");
				b.uncompletedSprite = Art("Level not completed");
			}
			// Called after all ten buttons exist, so their positions are captured and the panel is
			// then deactivated.
			panels[w - 1] = Panel(panel);
		}
		content.levelSelect_Surface = panels[0];
		content.levelSelect_Cave = panels[1];
		content.levelSelect_Ice = panels[2];
		content.levelSelect_Fire = panels[3];
		// Parked at (-1000, -1000), well off-screen.
		At(UI("Level Glow", canvas, typeof(Image), typeof(LevelSelectedGlow)), -1000, -1000);
		At(UI("Arrow", canvas, typeof(Image), typeof(ArrowPendula)), -650, 100).GetComponent<ArrowPendula>().pendulaDistance = 5;

		// off-screen to the left until a level is chosen; ModeSelectWindow slides it in to x -557
		var mode = At(UI("Mode Select", canvas, typeof(Image), typeof(ModeSelectWindow)), -1500, 0).GetComponent<ModeSelectWindow>();
		mode.lerpTime = 0.3f;
		mode.speedMedal = UI("Speed Medal", mode.transform, typeof(Image)).GetComponent<Image>();
		mode.platformMedal = UI("Platform Medal", mode.transform, typeof(Image)).GetComponent<Image>();
		MakeGUIButton("Explore", mode.transform, MenuState.Explore_Mode);
		MakeGUIButton("Speed", mode.transform, MenuState.Speed_Mode);
		MakeGUIButton("Platforms", mode.transform, MenuState.Platform_Mode);

		var options = UI("Options", menu, typeof(Options)).GetComponent<Options>();
		// The music and sound fields hold the Images of these buttons, not the buttons themselves.
		options.musicToggle = MakeButton("Music", options.transform, options.ToggleMusic).GetComponent<Image>();
		options.sfxToggle = MakeButton("Sound", options.transform, options.ToggleSFX).GetComponent<Image>();
		MakeButton("Vibration", options.transform, options.ToggleVibration);
		MakeButton("Send Statistics", options.transform, LevelStatistics.SendStats);

		// account creation, login and messages
		var account = UI("Account", canvas, typeof(Account), typeof(GUIAccountIntermedior));
		var forms = account.GetComponent<GUIAccountIntermedior>();
		// Each account panel gets its title label first, then its fields and buttons, which fixes
		// the child order that Panel records.
		var creation = AccountPanel("Account Creation", account.transform, "Create an account");
		forms.username = Field("Username", creation);
		forms.password = Field("Password", creation);
		forms.confirmPassword = Field("Confirm Password", creation);
		forms.email = Field("Email", creation);
		forms.emailConfirm = Field("Confirm Email", creation);
		forms.captcha = Field("Captcha", creation);
		forms.playerName = Field("Player Name", creation);
		MakeButton("Create Account", creation, forms.CreateAccount);
		var login = AccountPanel("Account Login", account.transform, "Log in");
		forms.loginUsername = Field("Login Username", login);
		forms.loginPassword = Field("Login Password", login);
		// The Remember Me toggle passes its new value straight to SetLoginRememberMe.
		UI("Remember Me", login, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(forms.SetLoginRememberMe);
		MakeButton("Log In", login, forms.Login);
		var messages = AccountPanel("Account Messages", account.transform, "");
		var accountScript = account.GetComponent<Account>();
		accountScript.creation = creation.gameObject;
		accountScript.login = login.gameObject;
		accountScript.messages = messages.gameObject;
		// Panel runs only after each form is complete, so every field is among the recorded parts.
		content.accountCreation = Panel(creation.gameObject);
		content.accountLogin = Panel(login.gameObject);
		content.accountMessages = Panel(messages.gameObject);

		var board = UI("Leaderboard Panel", canvas, typeof(LeaderboardText));
		var boardText = board.GetComponent<LeaderboardText>();
		boardText.levelText = Label(board.transform, "Leaderboard Level", "LEVEL 1-1");
		boardText.platformText = Label(board.transform, "Platform Top", "");
		boardText.selfPlatformText = Label(board.transform, "Platform Best", "");
		boardText.speedText = Label(board.transform, "Speed Top", "");
		boardText.selfSpeedtext = Label(board.transform, "Speed Best", "");
		boardText.levelSlider = UI("Level Slider", board.transform, typeof(Slider)).GetComponent<Slider>();
		boardText.levelSlider.minValue = 0;
		// With whole numbers from 0 to 39 the slider has 40 steps, one for each level.
		boardText.levelSlider.maxValue = 39;
		boardText.levelSlider.wholeNumbers = true;
		MakeButton("Next Board", board.transform, boardText.AddToCurrentLevel);
		MakeButton("Previous Board", board.transform, boardText.RemoveFromCurrentLevel);
		content.leaderboard = Panel(board);

		var exit = UI("Level Exit", canvas, typeof(Image));
		Label(exit.transform, "Exit Title", "Level completed!");
		MakeGUIButton("Next Level", exit.transform, MenuState.NextLevel, "Next level");
		content.levelExit = Panel(exit);

		// help, on until a level is completed; turning it off hides it and brings the ambience back
		var help = UI("Help", menu, typeof(Toggle), typeof(HelpTutorial));
		var helpPanel = UI("Help Panel", menu, typeof(Image));
		Label(helpPanel.transform, "Help Text", "Walk with LeftArrow/RightArrow (or the Joystick), jump with Space (or JumpPlatform), "
			+ "press jump again in mid-air for a platform. Reach the exit portal.");
		var helpTutorial = help.GetComponent<HelpTutorial>();
		helpTutorial.menuToggle = help.GetComponent<Toggle>();
		// Turning the toggle on only shows the panel; turning it off hides the panel and also
		// calls HideTutorial.
		helpTutorial.menuToggle.onValueChanged.AddListener(on =>
		{
			helpPanel.SetActive(on);
			if (!on)
				helpTutorial.HideTutorial();
		});
	}

	static Transform AccountPanel(string name, Transform parent, string title)
	{
		var panel = UI(name, parent, typeof(Image));
		Label(panel.transform, name + " Text", title);
		return panel.transform;
	}

	static InputField Field(string name, Transform parent)
	{
		return UI(name, parent, typeof(InputField)).GetComponent<InputField>();
	}

	// a MenuContent panel, hidden until its menu state moves its parts in; moved out, it is deactivated
	static MenuContentElements Panel(GameObject parent)
	{
		// The panel is deactivated before its parts are read; the searches below pass true, so
		// inactive children are still collected.
		parent.SetActive(false);
		// One entry for each direct child, in child order; only direct children move, and
		// grandchildren move with them.
		var parts = Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).GetComponent<RectTransform>()).ToArray();
		// Positions are read at build time, so a child placed with At keeps that spot as both its
		// original and its target position.
		var positions = parts.Select(p => p.localPosition).ToArray();
		return new MenuContentElements
		{
			parent = parent.GetComponent<RectTransform>(),
			transforms = parts,
			originalPositions = positions,
			targetPositions = positions,
			images = parent.GetComponentsInChildren<Image>(true),
			texts = parent.GetComponentsInChildren<Text>(true),
			buttons = parent.GetComponentsInChildren<Button>(true),
			settings = new MenuContentSettings { moveIn = true, fadeIn = false }
		};
	}

	// ---- levels 1 to 40: one plain layout ----

	static void BuildLevel(int level)
	{
		// (level - 1) / 10 gives 0 for levels 1–10, 1 for 11–20, 2 for 21–30 and 3 for 31–40;
		// BuildPrefabs returns at once after the first level.
		var world = (LevelSettings.LevelType)((level - 1) / 10);
		BuildPrefabs();

		// These two anchors bound the area the camera script works within, from (-13, 10) to (21,
		// -5).
		var topLeft = At(Make("Anchor Top Left", null), -13, 10).transform;
		var bottomRight = At(Make("Anchor Bottom Right", null), 21, -5).transform;
		var cam = Make("Main Camera", null, typeof(Camera), typeof(CameraScript), typeof(drawLine));
		cam.tag = "MainCamera";
		// The camera starts over the spawn point.
		cam.transform.position = new Vector3(SpawnX, SpawnY, -10);
		cam.GetComponent<Camera>().orthographicSize = 5;
		var cameraScript = cam.GetComponent<CameraScript>();
		// The anchors are private fields of a type looked up by name, so both the value and the
		// assignment go through reflection.
		Set(cameraScript, "anchorTopLeft", Anchor(topLeft));
		Set(cameraScript, "anchorBottomRight", Anchor(bottomRight));
		cameraScript.panSpeed = 5;
		cam.GetComponent<drawLine>().myTransforms = new[] { topLeft, bottomRight };
		var parallax = Make("Parallax", cam.transform, typeof(ParallaxScript)).GetComponent<ParallaxScript>();
		parallax.parallaxLayers = new[] { new Parallax { layer = Mat("Parallax"), xScrollFactor = 0.01f, yScrollFactor = 0.01f } };
		parallax.earth = Tex("Earth");
		parallax.ice = Tex("Ice");
		parallax.fire = Tex("Fire");
		parallax.layers = new[] { Make("Parallax Layer", parallax.transform, typeof(MeshRenderer)) };
		var background = At(Make("Background", null, typeof(MeshRenderer), typeof(BackgroundSpriteScroll)), 4, 2);
		background.transform.localScale = new Vector3(40, 20, 1);
		var scroll = background.GetComponent<BackgroundSpriteScroll>();
		scroll.backgroundMaterial = Mat("Sky");
		scroll.xScrollFactor = 0.01f;

		// ground tiles on GroundLayer, with a pit from x 1.5 to 5.5
		var tiles = At(Make("Tiles", null, typeof(CheckTilePositions)), 0, -50).transform;
		for (var x = -13; x <= 20; x++)
		{
			// Skipping x 2 to 5 leaves 30 tiles. Tile 1 ends at 1.5 and tile 6 starts at 5.5,
			// which gives the pit its edges.
			if (x >= 2 && x <= 5)
				continue;
			var tile = Make("Tile", tiles, typeof(SpriteRenderer));
			tile.transform.position = new Vector3(x, 0, 0);
			tile.layer = 8;
			Box(tile, 1, 20, false).offset = new Vector2(0, -9.5f); // solid down to y -19.5: the pit is a shaft
		}

		var spawn = At(Make("PlayerSpawn", null), SpawnX, SpawnY);
		spawn.tag = "PlayerSpawn";
		Portal(Make("Entry Portal", spawn.transform, typeof(Animator), typeof(PortalAnimator)), false);
		// The exit stands at the spawn's height, 26 units to the right of it.
		var exit = At(Make("Exit", null, typeof(AudioSource), typeof(Animator), typeof(PortalAnimator), typeof(Image), typeof(GlowEffectTest)), ExitX, SpawnY);
		Box(exit, 1, 10, true).offset = new Vector2(0, 4); // a column up to the level top: nothing passes over it
		exit.AddComponent<LevelExitScript>();
		Portal(exit, true);

		var plants = Make("Plants", null).transform;
		// Three plants, at x -11, 0 and 12, resting at y 0.9.
		foreach (var x in new[] { -11f, 0f, 12f })
			At(Make("Plant", plants, typeof(SpriteRenderer), typeof(Animator), typeof(Plant)), x, 0.9f);

		if (level == 1)
		{
			// Seven hint labels, named "Tutorial 1" to "Tutorial 7", children of the tutorial
			// object and in the order shown.
			var tutorial = Make("Level1Tutorial", null, typeof(Level1Tutorial)).GetComponent<Level1Tutorial>();
			var hints = new[] { "Walk with LeftArrow and RightArrow, or touch the Joystick.", "Jump with Space or the JumpPlatform button.",
				"Press jump again in mid-air to make a platform under you.", "Platforms vanish after a few seconds.",
				"Look out for pits: falling in sends you back to the start.", "Keep going right.", "The exit portal is just ahead." };
			var boxes = new List<GameObject>();
			for (var i = 0; i < hints.Length; i++)
				boxes.Add(Label(tutorial.transform, "Tutorial " + (i + 1), hints[i]).gameObject);
			tutorial.tutorialObjects = boxes.ToArray();
		}
		if (level == 2)
			Make("TutorialAtLevelStart", null, typeof(TutorialAtLevelStart)).GetComponent<TutorialAtLevelStart>().tutorialObject = Hint("Level 2 Tutorial", "Hold RightArrow and Space together to keep jumping.");
		if (level == 3)
			Make("Level3Tutorial", null, typeof(Level3Tutorial)).GetComponent<Level3Tutorial>().tutorialObject = Hint("Level 3 Tutorial", "Bushes hide the way on: the exit is right behind this one.");
		// (level - 1) % 10 ≥ 3 picks the 4th to 10th level of each world, for example levels 4–10
		// and 14–20.
		if ((level - 1) % 10 >= 3)
			BuildHazard(world, level);

		var loader = Make("LevelLoader", null, typeof(LevelLoader)).GetComponent<LevelLoader>();
		loader.playerPrefab = playerPrefab;
		loader.platformControllerPrefab = platformControllerPrefab.GetComponent<PlatformController>();
		loader.audioManagerPrefab = audioManagerPrefab.GetComponent<AudioManager>();
		loader.sceneManagerPrefab = sceneManagerPrefab.GetComponent<SceneManager>();
		loader.plantsAnimator = plantsAnimatorPrefab.GetComponent<PlantsAnimator>();
		// Ice levels get friction 0.1 and all others 1.
		loader.levelSettings = new LevelSettings { typeOfLevel = world, friction = world == LevelSettings.LevelType.ICE ? 0.1f : 1f, durationUntilDeath = 5f };
	}

	static object Anchor(Transform anchor)
	{
		// AnchorPoint is found by name in CameraScript's assembly, and its public field "anchor"
		// is set on a fresh instance.
		var type = typeof(CameraScript).Assembly.GetType("AnchorPoint");
		var point = Activator.CreateInstance(type);
		type.GetField("anchor").SetValue(point, anchor);
		return point;
	}

	static void Portal(GameObject go, bool isExit)
	{
		var portal = go.GetComponent<PortalAnimator>();
		portal.isExit = isExit;
		portal.animator = go.GetComponent<Animator>();
	}

	static GameObject Hint(string name, string text)
	{
		// A root label placed at (0, 3) and left inactive until its tutorial script shows it.
		var hint = At(Label(null, name, text).gameObject, 0, 3);
		hint.SetActive(false);
		return hint;
	}

	// an enemy by world, between the pit and the exit: moths on the surface and ice, spiders in caves, lava in fire
	static void BuildHazard(LevelSettings.LevelType world, int level)
	{
		if (world == LevelSettings.LevelType.SURFACE || world == LevelSettings.LevelType.ICE)
		{
			// The moth patrols straight up and down at x 10, between y 1.2 and 5.
			var moth = At(Make("Moth", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)), 10, 1.2f);
			Box(moth, 0.8f, 0.8f, true);
			moth.AddComponent<KillPlayerTrigger>();
			var patrol = moth.AddComponent<MothPatrol>();
			patrol.snowParticles = Make("Snow", moth.transform, typeof(ParticleSystem));
			patrol.snowParticles.SetActive(false);
			patrol.moveSpeed = 2;
			patrol.patrolPoints = Points(new Vector2(10, 1.2f), new Vector2(10, 5));
		}
		else if (world == LevelSettings.LevelType.CAVE)
		{
			var spider = At(Make("Spidey", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)), 10, 0.85f);
			Box(spider, 0.8f, 0.6f, true);
			// The spider carries two boxes of the same size, one a trigger and one solid.
			Box(spider, 0.8f, 0.6f, false);
			spider.AddComponent<KillPlayerTrigger>();
			var spidey = spider.AddComponent<Spidey>();
			spidey.moveSpeed = 1.5f;
			spidey.heightOffset = 0.2f;
			// The spider patrols across the ground from x 8 to 13.
			spidey.patrolPoints = Points(new Vector2(8, 0.85f), new Vector2(13, 0.85f));
		}
		else
		{
			var lavaFall = At(Make("LavaFall", null, typeof(LavaFall)), 0, 0).GetComponent<LavaFall>();
			lavaFall.lavaTile = lavaPrefab.GetComponent<Lava>();
			lavaFall.startingFromLeftAt = new Vector2(10, 5);
			lavaFall.height = 6;
			lavaFall.width = 1;
			lavaFall.lavaSpeed = 5;
			lavaFall.spawnDelay = 2;
			lavaFall.respawnTime = 5;
			lavaFall.timeUntilDestruction = 10;
		}
	}

	static List<GameObject> Points(params Vector2[] points)
	{
		var list = new List<GameObject>();
		foreach (var p in points)
			list.Add(At(Make("Patrol Point", null), p.x, p.y));
		return list;
	}

	// prefabs shared by every level, made once
	static void BuildPrefabs()
	{
		// playerPrefab is assigned near the end of this method, so its presence is the sign that
		// the prefabs have already been built.
		if (playerPrefab)
			return;
		var platform = Make("Platform", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
		platform.layer = 9;
		Box(platform, 1.6f, 0.2f, false);
		platform.AddComponent<Platform>();
		Engine.MakePrefab(platform);

		platformControllerPrefab = Make("PlatformController", null, typeof(AudioSource), typeof(PlatformController));
		var controller = platformControllerPrefab.GetComponent<PlatformController>();
		// These fields are private, so they are filled with Set, as the editor would fill them.
		Set(controller, "platformPrefab", platform);
		Set(controller, "platformSpawnClip", Sound("Platform spawn", 0.3f));
		Set(controller, "platformDespawnClip", Sound("Platform despawn", 0.5f));
		Set(controller, "outOfPlatformsClip", Sound("Out of platforms", 0.3f));
		Engine.MakePrefab(platformControllerPrefab);

		audioManagerPrefab = Make("AudioManager", null, typeof(AudioManager));
		Engine.MakePrefab(audioManagerPrefab);
		sceneManagerPrefab = Make("SceneManager", null, typeof(SceneManager));
		Engine.MakePrefab(sceneManagerPrefab);
		plantsAnimatorPrefab = Make("PlantsAnimator", null, typeof(PlantsAnimator));
		Engine.MakePrefab(plantsAnimatorPrefab);

		// the player: root with Player, the sprite (animator, fire glow, smoke, collider switching), the body that moves
		playerPrefab = Make("Player", null, typeof(AudioSource), typeof(Player));
		var sprite = Make("Sprite", playerPrefab.transform, typeof(SpriteRenderer), typeof(Animator), typeof(PolygonCollider2D));
		sprite.GetComponent<SpriteRenderer>().sprite = Art("Player");
		var glow = sprite.AddComponent<MaterialLerp>();
		glow.rend = sprite.GetComponent<SpriteRenderer>();
		glow.rend.material = Mat("Player");
		glow.material1 = glow.rend.material;
		glow.material2 = Mat("Player glowing");
		glow.smoke = Make("Smoke", sprite.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		var colliders = sprite.AddComponent<PlayerColliderEnabler>();
		colliders.idleCollider = sprite.GetComponent<PolygonCollider2D>();
		// An empty array means no walk-frame colliders are switched.
		colliders.walkSpriteColliders = new SpriteCollider[0];
		var body = Make("Body", playerPrefab.transform, typeof(AudioSource));
		body.tag = "Player";
		// The moving body carries the Player tag and a 0.8 by 1.6 box, so its feet are 0.8 below
		// its centre.
		Box(body, 0.8f, 1.6f, false);
		var movement = body.AddComponent<PlayerMovement>();
		movement.maxFallSpeed = -20;
		Set(movement, "jumpDistance", 6f);     // 5 units a second on foot
		Set(movement, "timeToMoveInX", 1.2f);  // a jump: 1.2 s in the air, 1.8 units high
		Set(movement, "jumpBoost", 1.6f);
		// Platforms spawn at y -1.05, 0.25 below the feet; the two check points sit at (-0.4,
		// -0.85) and (0.4, -1.8).
		Set(movement, "platformSpawn", At(Make("Platform Spawn", body.transform), 0, -1.05f).transform);
		Set(movement, "platformCheck1", At(Make("Platform Check 1", body.transform), -0.4f, -0.85f).transform);
		Set(movement, "platformCheck2", At(Make("Platform Check 2", body.transform), 0.4f, -1.8f).transform);
		Engine.MakePrefab(playerPrefab);

		// a lava tile: falls, kills on touch; its parts are built by Lava.BuildLava from the part prefabs
		lavaPrefab = Make("Lava", null, typeof(Lava));
		Box(lavaPrefab, 1, 1, true);
		lavaPrefab.AddComponent<KillPlayerTrigger>();
		var lava = lavaPrefab.GetComponent<Lava>();
		// Each part is a separate root prefab that carries only a SpriteRenderer.
		lava.startSprite = LavaPart("Lava Top");
		lava.middleSprite = LavaPart("Lava Middle");
		lava.endSprite = LavaPart("Lava Bottom");
		Engine.MakePrefab(lavaPrefab);
	}

	static Transform LavaPart(string name)
	{
		var part = Make(name, null, typeof(SpriteRenderer));
		Engine.MakePrefab(part);
		return part.transform;
	}
}
