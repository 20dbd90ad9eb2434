// The start: does the engine's part and no more. It builds the scenes in code with the game's own
// scripts (art is a blank placeholder), plays each line of standard input as the player's input,
// runs frames and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// Scene 0 is loaded and one frame run so that its scripts have started and drawn before the
	/// first print; the loop ends when standard input does, since ReadLine then gives null, and a
	/// print follows every line played.
	/// </summary>
	public static void Main()
	{
		Register();
		Engine.Load(0);
		Engine.Frame();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Play(line);
			Print();
		}
	}

	/// <summary>
	/// Clears first, so a second call, as each test makes, still leaves three scenes; the order
	/// fixes the indexes that Engine.Load and Application.LoadLevel use: 0 for the menu, 1 and 2
	/// for the levels.
	/// </summary>
	public static void Register()
	{
		Engine.scenes.Clear();
		Engine.scenes.Add(("Menu", Menu));
		Engine.scenes.Add(("Level 1", () => Level(true)));
		Engine.scenes.Add(("Level 2", () => Level(false)));
	}

	static void Menu()
	{
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.offset = 0.1f;
		menu.buttonWidth = 0.5f;
		menu.espacement = 0.05f;
		menu.nombreBoutons = 2;
	}

	static void Level(bool first)
	{
		GameObject view = new GameObject("Main Camera") { tag = "MainCamera" };
		view.AddComponent<Camera>();
		MoveCamera move = view.AddComponent<MoveCamera>();
		move.moveSpeed = 0.05f;
		move.zoomSpeed = 1;
		move.zoomMin = 2;
		move.zoomMax = 10;

		Chatbox chatbox = new GameObject("Chatbox") { tag = "Chatbox" }.AddComponent<Chatbox>();
		chatbox.height = 30;
		chatbox.offset = 10;
		chatbox.timerDuration = 3;

		UIManager ui = new GameObject("UIManager") { tag = "UImanager" }.AddComponent<UIManager>();
		ui.TikisUI = Label(ui.gameObject, "Tikis UI", "");
		ui.MonstersUI = Label(ui.gameObject, "Shamans UI", "");
		ui.BlackKnightUI = Label(ui.gameObject, "Champions UI", "");
		ui.YOULOSE = Label(ui.gameObject, "Lose UI", "You lose!");

		Unit("Tiki 1", 0, -6);
		Unit("Tiki 2", 0, -4);
		Unit("Shaman", 1, -2);
		Unit("Champion", 2, 0);
		// This tag replaces the Mob tag that Unit set, so a search for Mob leaves the enemy out.
		Unit("Enemy", 1, 5).tag = "CoolGuy";
		// Each zone is a 40 by 2 trigger spanning x -20 to 20; a unit's 1 by 1 collider meets the
		// one at y -5 once its y falls below -3.5, and the one at y 6 once its y rises above 4.5.
		Zone("Water", -5).AddComponent<Water>();
		Zone("End", 6).AddComponent<EndLevel>();

		GameObject shallows = Sprite("Shallows", -10, 3);
		shallows.AddComponent<BoxCollider>().enabled = false;
		HautFonds tile = shallows.AddComponent<HautFonds>();
		tile.walkable = true;
		tile.timeIn = 100;
		tile.timeOut = 100;
		tile.speedChanging = 0.05f;
		tile.maxAlpha = 0.8f;

		if (first)
		{
			GameObject sign = Sprite("Sign", 0, -2);
			FirstPancart pancart = sign.AddComponent<FirstPancart>();
			pancart._renderer = sign.GetComponent<SpriteRenderer>();
			pancart._text = Label(sign, "Sign text", "Type an order such as \"tikis up\", then Return");
			pancart.speed = 0.05f;
		}
	}

	static GameObject Unit(string name, int type, float x)
	{
		GameObject unit = Sprite(name, x, 0);
		unit.tag = "Mob";
		MobScript mob = unit.AddComponent<MobScript>();
		mob.INTtype = type;
		mob.timeFight = 0.5f;
		mob.TimeMoveYolo = 1;
		mob.TimeMove = 1;
		mob.TimeBeforeYolo = 10;
		mob.speed = 0.3f;
		mob._renderer = unit.GetComponent<SpriteRenderer>();
		mob.animator = unit.AddComponent<Animator>();
		// With drag 5 the engine keeps 1 - 5 × 0.02 = 0.9 of the velocity each frame.
		unit.AddComponent<Rigidbody>().drag = 5;
		unit.AddComponent<BoxCollider>();
		// A unit has no Text of its own, so GetComponentInChildren<Text> on it finds this label.
		Label(unit, name + " label", "");
		return unit;
	}

	static GameObject Sprite(string name, float x, float y)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0);
		obj.AddComponent<SpriteRenderer>();
		return obj;
	}

	static GameObject Zone(string name, float y)
	{
		GameObject zone = new GameObject(name);
		zone.transform.position = new Vector3(0, y, 0);
		BoxCollider box = zone.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(40, 2, 1);
		return zone;
	}

	static Text Label(GameObject parent, string name, string text)
	{
		GameObject label = new GameObject(name);
		// Parenting makes Engine destroy the label with its owner and lets GetComponentInChildren
		// reach it.
		label.transform.parent = parent.transform;
		Text shown = label.AddComponent<Text>();
		shown.text = text;
		return shown;
	}

	/// <summary>
	/// Plays one line: letters and spaces typed at ten keys a second, a word in brackets a key
	/// pressed once or a mouse action, then Return.
	/// </summary>
	public static void Play(string line)
	{
		// Appending [Return] ends every line with Return, even an empty one; characters that are
		// neither letters nor spaces nor inside brackets are skipped, so "orcs upx[Backspace]"
		// plays o, r, c, s, Space, u, p, x, Backspace, Return.
		foreach (Match match in Regex.Matches(line + "[Return]", @"\[([^\]]*)\]|[a-zA-Z ]"))
		{
			string[] word = match.Groups[1].Value.Split(' ');
			// Invariant culture reads "0.5" the same in every locale; a missing or non-numeric
			// argument throws.
			float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
			// Upper case matches the enum names A to Z, while the typed text keeps the letter as
			// it was written.
			if (!match.Groups[1].Success)
				Press(match.Value == " " ? KeyCode.Space : Enum.Parse<KeyCode>(match.Value.ToUpperInvariant()), match.Value);
			else if (word[0] == "click")
			{
				// Engine.Frame clears the click, the axes and the typed text at its end, so each
				// of these actions lasts exactly one frame.
				Engine.click = new Vector3(Number(1), Number(2), 0);
				Engine.Frame();
			}
			else if (word[0] == "drag")
			{
				Engine.mouseHeld = true;
				Engine.axes["Mouse X"] = Number(1);
				Engine.axes["Mouse Y"] = Number(2);
				Engine.Frame();
				Engine.mouseHeld = false;
			}
			else if (word[0] == "scroll")
			{
				Engine.axes["Mouse ScrollWheel"] = Number(1);
				Engine.Frame();
			}
			else if (word[0] == "wait")
				Frames((int)Math.Round(Number(1) / Engine.step));
			else if (Enum.TryParse(word[0], out KeyCode key))
				Press(key, "");
			else
				Console.WriteLine($"unknown action [{match.Groups[1].Value}]");
		}
	}

	/// <summary>Holds the key for one frame, then lets it go for the rest of a tenth of a second.</summary>
	static void Press(KeyCode key, string typed)
	{
		// One frame down and four up make five frames of 0.02 s, a tenth of a second; because the
		// key is released, lastKeys loses it on the next frame, and a repeated key reads as a new
		// press.
		Engine.keys.Add(key);
		// Only letters and spaces carry typed text; a bracketed key passes an empty string.
		Engine.typed = typed;
		Engine.Frame();
		Engine.keys.Remove(key);
		Frames(4);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	public static void Print()
	{
		Console.WriteLine($"== scene {Engine.loadedLevel} \"{Engine.scenes[Engine.loadedLevel].name}\"");
		foreach ((string text, Rect rect) in Engine.controls)
			Console.WriteLine($"gui \"{text}\" {rect}");
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
			Console.WriteLine($"text {text.gameObject.name}: \"{text.text}\"");
		foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
			Console.WriteLine($"sprite {sprite.gameObject.name} at {sprite.transform.position} alpha {sprite.color.a:0.00}");
		if (Camera.main != null)
			Console.WriteLine($"camera at {Camera.main.transform.position} size {Camera.main.orthographicSize}");
		FMOD_StudioSystem.instance.played.ForEach(path => Console.WriteLine("sound " + path));
		Engine.log.ForEach(line => Console.WriteLine("log " + line));
		Engine.loads.ForEach(level => Console.WriteLine("loaded " + level));
		// Sounds, log lines and loads are cleared after printing, so each print lists only what
		// happened since the previous one.
		FMOD_StudioSystem.instance.played.Clear();
		Engine.log.Clear();
		Engine.loads.Clear();
	}
}
