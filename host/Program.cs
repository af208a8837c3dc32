// The host's part, headless: loads the scene through SceneMaker, runs frames at 60 a second of game
// clock, turns typed lines into finger touches, clicks and app pause/resume, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input. Most commands step one or more frames, only stepped frames
/// report texts that newly appear, and show prints the full current state.
/// </summary>
public static class Program
{
	/// <summary>
	/// Text lines seen after the last stepped frame. Frames compares against it so each text is
	/// printed only when it comes into view.
	/// </summary>
	static HashSet<string> _shown = new HashSet<string>();
	/// <summary>
	/// Last finger position, kept between commands: move interpolates from it and up releases at
	/// it.
	/// </summary>
	static Vector3 _finger;

	/// <summary>
	/// Options come in flag and value pairs, and unknown flags are skipped. Without --seed the tick
	/// count seeds the run, so only a fixed seed repeats a game.
	/// </summary>
	public static int Main(string[] args)
	{
		string save = "save";
		int seed = Environment.TickCount;
		SystemLanguage lang = SystemLanguage.English;
		// The i + 1 bound means a flag left without a value at the end of the arguments is
		// ignored.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--save") save = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else if (args[i] == "--lang") lang = Enum.Parse<SystemLanguage>(args[i + 1], true);
		}
		Directory.CreateDirectory(save);
		// Saves go to the full path of the chosen folder, which was created just before so it
		// exists on the first write.
		Application.persistentDataPath = System.IO.Path.GetFullPath(save);
		Application.systemLanguage = lang;
		// Seeding Unity's generator makes every Random.Range draw, such as city and enemy
		// placement, repeat for the same seed.
		UnityEngine.Random.InitState(seed);
		SceneMaker.Make();
		// One frame after building the scene prints the texts visible at start, before any command
		// is read.
		Frames(1);

		string line;
		while ((line = Console.ReadLine()) != null) {
			// Repeated spaces give no empty words, so "down  10   20" parses like "down 10 20".
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try {
				// A false return (quit) ends the loop, and end of input ends it as well.
				if (!Command(w)) break;
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				// A bad number (FormatException) or a missing argument (IndexOutOfRangeException)
				// echoes the line with "?" and reading goes on. Other exceptions are not caught
				// here.
				Console.WriteLine("? " + line);
			}
		}
		return 0;
	}

	/// <summary>
	/// Runs one parsed command and returns false only for quit.
	/// </summary>
	static bool Command(string[] w)
	{
		switch (w[0]) {
		case "down":
			// The position is kept so that a later move starts from here.
			_finger = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
			Input.SetFinger(true, _finger);
			Frames(1);
			break;
		case "move":
			Vector3 to = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
			// The optional third number is seconds at 60 frames each, at least one frame. "move
			// 100 200 0.5" takes 30 frames, while leaving it out or giving 0 jumps there in one
			// frame.
			int n = Math.Max(1, (int)((w.Length > 3 ? float.Parse(w[3]) : 0) * 60));
			Vector3 from = _finger;
			for (int i = 1; i <= n; i++) {
				// Each step lerps from the position held before the loop, so step i of 30 is i/30
				// of the way and the last step lands exactly on the target.
				_finger = Vector3.Lerp(from, to, (float)i / n);
				Input.SetFinger(true, _finger);
				Frames(1);
			}
			break;
		case "up":
			Input.SetFinger(false, _finger);
			Frames(1);
			break;
		case "click":
			Transform t = FindPath(w[1]);
			// Accepts a Button on the found object or on any child, inactive children included.
			Button b = t == null ? null : (t.GetComponent<Button>() ?? t.GetComponentInChildren<Button>(true));
			if (b == null) {
				Console.WriteLine("no button at " + w[1]);
				break;
			}
			// Listeners are called directly rather than through a touch, and one frame then lets
			// the result show.
			b.onClick.Invoke();
			Frames(1);
			break;
		case "wait":
			// Seconds become 60 frames each, truncated: "wait 1.5" is 90 frames, while "wait 0.01"
			// steps none.
			Frames((int)(float.Parse(w[1]) * 60));
			break;
		case "pause":
		case "resume":
			// Both words share one call, and the flag is true only for pause.
			EngineLoop.SendApplicationPause(w[0] == "pause");
			Frames(1);
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			// An unknown command is echoed with "?" and the session continues.
			Console.WriteLine("? " + string.Join(" ", w));
			break;
		}
		return true;
	}

	// Steps frames and prints each text that comes into view.
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) {
			try {
				// An exception inside a frame is printed and stepping continues, so the text check
				// below and later frames still run.
				EngineLoop.Step();
			} catch (Exception e) {
				Console.WriteLine("Exception: " + e);
			}
			// Duplicate texts collapse in the set. Replacing _shown drops texts that left the
			// screen, so one that returns is printed again.
			HashSet<string> now = new HashSet<string>(Texts());
			foreach (string s in now) {
				if (!_shown.Contains(s)) Console.WriteLine("text " + s);
			}
			_shown = now;
		}
	}

	/// <summary>
	/// Yields "path: text" for each enabled UI Text with alpha above 0 and each non-empty TextMesh.
	/// Line breaks become " / " so every entry fits on one output line.
	/// </summary>
	static IEnumerable<string> Texts()
	{
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
			// A fully faded text (alpha 0) is not on screen.
			if (t.enabled && t.color.a > 0 && !string.IsNullOrEmpty(t.text)) yield return Path(t.transform) + ": " + t.text.Replace("\n", " / ");
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) {
			if (!string.IsNullOrEmpty(t.text)) yield return Path(t.transform) + ": " + t.text.Replace("\n", " / ");
		}
	}

	static void Show()
	{
		// Sorting gives a stable listing, independent of the order objects are found in.
		foreach (string s in Texts().OrderBy(s => s)) Console.WriteLine("text " + s);
		// The guide pointer's move (UP, UP_DOWN, RIGHT) is what its image shows.
		foreach (GuidPointController g in UnityEngine.Object.FindObjectsOfType<GuidPointController>()) {
			// The private _moveType field is read by reflection on each guide pointer.
			Console.WriteLine("guide " + typeof(GuidPointController).GetField("_moveType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(g));
		}
		// The position MainController reports for the player is the centre for the distance filter
		// in Print.
		Vector3 c = MainController.Instance.PlayerPos;
		foreach (PlayerController pl in UnityEngine.Object.FindObjectsOfType<PlayerController>()) {
			Vector3 p = pl.transform.position;
			// Positions print with at most one decimal, and the player MainController holds as
			// current is marked.
			Console.WriteLine($"player {pl.Data.name}{(pl == MainController.Instance.CurPlayer ? " (current)" : "")} x={p.x:0.#} z={p.z:0.#}");
		}
		Print("enemy", UnityEngine.Object.FindObjectsOfType<EnemyController>(), c);
		Print("bullet", UnityEngine.Object.FindObjectsOfType<BulletController>(), c);
		Print("machine", UnityEngine.Object.FindObjectsOfType<GachaController>(), c);
		Print("prize", UnityEngine.Object.FindObjectsOfType<RewardObject>(), c);
	}

	static void Print(string kind, IEnumerable<Component> list, Vector3 c)
	{
		foreach (Component o in list) {
			Vector3 p = o.transform.position;
			// Only objects within 150 units of the centre, measured in full 3D distance, are
			// listed.
			if (Vector3.Distance(p, c) < 150) Console.WriteLine($"{kind} {o.name} x={p.x:0.#} z={p.z:0.#}");
		}
	}

	static string Path(Transform t)
	{
		// Builds the path root first, so a Text under Title under Canvas gives
		// "Canvas/Title/Text".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	static Transform FindPath(string path)
	{
		// Splitting into at most two parts keeps the rest of the path whole: "Canvas/Menu/Start"
		// gives "Canvas" and "Menu/Start".
		string[] parts = path.Split('/', 2);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			if (t.parent == null && t.name == parts[0]) {
				// The first root with a matching name wins. The rest of the path is searched only
				// below it by Transform.Find, and a miss gives null.
				return parts.Length == 1 ? t : t.Find(parts[1]);
			}
		}
		return null;
	}
}
