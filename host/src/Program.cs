// The host plays the engine's part: scenes built in code (Scenes.cs), the frame loop, and typed input from
// standard input, one command a line. Log lines are printed by the engine stand-in's Debug as they come.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Builds scene 0 first, then reads standard input one line at a time. The loop stops at end of
	/// input (ReadLine returns null) or when Command returns false, and only then are Engine.Quit
	/// and the process exit reached.
	/// </summary>
	static void Main()
	{
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null && Command(line.Trim()))
		{
		}
		Engine.Quit();
		Environment.Exit(0);
	}

	/// <summary>
	/// Returns false only for "quit", so any other line, including a blank or unknown one, keeps
	/// the loop going. The verb is the text before the first space and the rest is trimmed, so
	/// "click  Start" gives verb "click" and rest "Start".
	/// </summary>
	static bool Command(string line)
	{
		if (line.Length == 0)
			return true;
		var space = line.IndexOf(' ');
		var verb = space < 0 ? line : line.Substring(0, space);
		var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "quit":
				return false;
			case "wait":
				float seconds;
				// Invariant culture makes "0.5" parse the same whatever the machine's locale.
				if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Engine.Run(seconds);
				else
					Console.WriteLine("wait needs a number of seconds: " + line);
				break;
			case "press":
			case "release":
				KeyCode key;
				// Enum.TryParse also accepts a bare number such as "9999", so IsDefined is what
				// rejects numbers that are not a KeyCode member; matching ignores case, so "space"
				// works.
				if (Enum.TryParse(rest, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
					Engine.SetKey(key, verb == "press");
				else
					Console.WriteLine("unknown key: " + rest);
				break;
			case "click":
				// Clicks, typing and touches go through Handle, but wait, press and release do
				// not, so an exception raised inside Engine.Run is not caught here.
				Handle(() => Click(rest));
				break;
			case "type":
				Handle(() => Type(rest));
				break;
			case "touch":
			case "drag":
			case "untouch":
				Handle(() => Touch(verb, rest));
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		return true;
	}

	// as under the engine, an exception in a control's handler is logged and the game goes on
	static void Handle(Action input)
	{
		try
		{
			input();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Takes the first match in Engine.Objects order, so when two active, visible objects share a
	/// name, the earlier one wins; it returns null when none match.
	/// </summary>
	static GameObject Active(string name, Func<GameObject, bool> has)
	{
		return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && Visible(o) && has(o));
	}

	// a control whose graphic (image or label) a panel has faded out, or that is off-screen, can't be hit
	static bool Visible(GameObject o)
	{
		var graphic = o.GetComponent<Graphic>();
		var rect = o.GetComponent<RectTransform>();
		// Screen coordinates are centred on 0, so with a screen 1920 wide a control counts only
		// while |x| ≤ 960 (integer half-width). An object without a Graphic or a RectTransform
		// passes that half of the test.
		return (!graphic || graphic.enabled) && (!rect || (Mathf.Abs(rect.position.x) <= Screen.width / 2 && Mathf.Abs(rect.position.y) <= Screen.height / 2));
	}

	static void Click(string name)
	{
		var go = Active(name, o => o.GetComponent<Button>() || o.GetComponent<Toggle>());
		if (!go)
		{
			Console.WriteLine("no active button or toggle named " + name);
			return;
		}
		var button = go.GetComponent<Button>();
		var toggle = go.GetComponent<Toggle>();
		// When an object has both a Button and a Toggle, the Button decides interactability and
		// gets the click.
		if (!(button ? button.interactable : toggle.interactable))
			Console.WriteLine(name + " is not interactable");
		else if (button)
			button.onClick.Invoke();
		else
			toggle.isOn = !toggle.isOn;
	}

	static void Type(string rest)
	{
		// the field's name is the longest prefix of the line that names an active InputField
		for (var i = rest.Length; i > 0; i--)
		{
			// Splits only at a space or at the very end. For "Login Username bob" it tries the
			// whole line, then "Login Username", which sets the text to "bob".
			if (i < rest.Length && rest[i] != ' ')
				continue;
			var go = Active(rest.Substring(0, i), o => o.GetComponent<InputField>());
			if (go)
			{
				// If the whole line names a field, that field is cleared.
				go.GetComponent<InputField>().text = i < rest.Length ? rest.Substring(i + 1) : "";
				return;
			}
		}
		Console.WriteLine("no active input field in: " + rest);
	}

	static void Touch(string verb, string rest)
	{
		var space = rest.LastIndexOf(' ');
		float x = 0;
		// For touch and drag, the last word is the screen x, as in "drag Joystick 120.5". For
		// untouch the whole rest is the name and x stays 0.
		var name = verb == "untouch" ? rest : space < 0 ? rest : rest.Substring(0, space);
		if (verb != "untouch" && (space < 0 || !float.TryParse(rest.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out x)))
		{
			Console.WriteLine(verb + " needs a control name and a screen x: " + rest);
			return;
		}
		// A control is found by its pointer-down handler even for drag and untouch.
		var go = Active(name, o => o.GetComponents<MonoBehaviour>().Any(m => m is IPointerDownHandler));
		if (!go)
		{
			Console.WriteLine("no active touch control named " + name);
			return;
		}
		// Only x comes from the command; y is fixed at 100.
		var data = new PointerEventData(EventSystem.current) { position = new Vector2(x, 100) };
		foreach (var m in go.GetComponents<MonoBehaviour>())
		{
			if (verb == "touch" && m is IPointerDownHandler)
				((IPointerDownHandler)m).OnPointerDown(data);
			if (verb == "drag" && m is IDragHandler)
				((IDragHandler)m).OnDrag(data);
			if (verb == "untouch" && m is IPointerUpHandler)
				((IPointerUpHandler)m).OnPointerUp(data);
		}
	}

	static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevel + ", menu " + (Scenes.showMenu.menu.activeSelf ? "shown" : "hidden")
			+ ", menu state " + GUIManager.currentState + ", challenge " + LevelLoader.levelChallenge + ", time scale " + Time.timeScale);
		// Searches every object, active or not, for the first Player.
		var player = Engine.Objects.Select(o => o.GetComponent<Player>()).FirstOrDefault(p => p);
		var platforms = Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Platform>());
		Console.WriteLine((player ? string.Format(CultureInfo.InvariantCulture, "player at ({0:F2}, {1:F2}){2}",
			player.transform.position.x, player.transform.position.y, player.dead ? ", dead" : "") : "no player") + (platforms > 0 ? ", platforms " + platforms : ""));
		var ambience = AmbiencePlayer.instance.GetComponent<AudioSource>();
		var options = Options.optionSettings;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ambience {0} at volume {1:F2}{2}; options: music {3}, sfx {4}, vibration {5}",
			ambience.clip ? ambience.clip.name : "none", ambience.volume, ambience.mute ? " (muted)" : "",
			OnOff(options.music), OnOff(options.sfx), OnOff(options.vibration)));
		var active = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		// Lists visible interactable buttons and every visible toggle, with the toggle's state;
		// Distinct folds repeated names into one.
		Console.WriteLine("buttons: " + string.Join(", ", active.Where(Visible).Where(o => (o.GetComponent<Button>() && o.GetComponent<Button>().interactable) || o.GetComponent<Toggle>())
			.Select(o => o.GetComponent<Toggle>() ? o.name + (o.GetComponent<Toggle>().isOn ? " [on]" : " [off]") : o.name).Distinct()));
		var fields = active.Where(o => o.GetComponent<InputField>()).Select(o => o.name).ToList();
		if (fields.Count > 0)
			Console.WriteLine("fields: " + string.Join(", ", fields));
		foreach (var o in active.Where(Visible))
		{
			// a button's label is shown under the button's name, with the button's sprite (a level's completion)
			var owner = o.name == "Label" ? o.transform.parent.gameObject : o;
			var image = owner.GetComponent<Image>();
			foreach (var text in o.GetComponents<Text>())
			{
				if (text.enabled && !string.IsNullOrEmpty(text.text))
					Console.WriteLine("  " + owner.name + ": " + text.text.Trim().Replace(Environment.NewLine, " | ").Replace("\n", " | ")
						+ (text.color.a < 1 ? " (faded)" : "") + (owner != o && image && image.sprite ? " [" + image.sprite.name + "]" : ""));
			}
			var medal = o.GetComponent<Image>();
			// Medal images are reported under their parent's name, and only while enabled and
			// holding a sprite.
			if (o.name.EndsWith("Medal") && medal.enabled && medal.sprite)
				Console.WriteLine("  " + o.transform.parent.name + " " + o.name + ": " + medal.sprite.name);
		}
	}

	static string OnOff(bool on)
	{
		return on ? "on" : "off";
	}
}
