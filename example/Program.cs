// A console host in Unity's place. It builds the scenes in code with the real scripts,
// their fields wired as the Inspector would, runs frames and passes on the typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Seconds in every frame the commands run. A wait turns seconds into frames by dividing by it
	/// and rounding: "wait 1.9" runs 95 frames, "wait 0.06" runs 3.
	/// </summary>
	const float Step = 0.02f;

	/// <summary>
	/// Engine.build is set before the first load so that load can build the scene. An exception
	/// thrown outside a frame, such as a bad number or a missing word, is printed and the next line
	/// is read.
	/// </summary>
	static void Main(string[] args) {
		Engine.build = Build;
		Do("load " + (args.Length > 0 ? args[0] : "LevelSelection"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Do(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}

	// Clicks, messages and keys each take one frame; wait runs frames for that many seconds.
	public static void Do(string line) {
		// Dropping empty entries keeps repeated spaces from shifting the words, and a blank line
		// yields no words, which FirstOrDefault turns into the null case.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
		case "click":
			// The optional number is boxed as an int, or null when absent; a failure inside the
			// click, such as a missing method, is printed by the frame itself.
			Engine.Frame(Step, () => Click(words[1], words.Length > 2 ? int.Parse(words[2]) : null));
			break;
		case "send":
			// GameObject.Find skips inactive objects, so a message to one that is off fails with a
			// null reference, printed by the frame.
			Engine.Frame(Step, () => GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null));
			break;
		case "key":
			// The key is held for exactly one frame, so Input.GetKey reports it during that
			// frame's Update and no later.
			Engine.keys.Add(Enum.Parse<KeyCode>(words[1]));
			Engine.Frame(Step);
			Engine.keys.Clear();
			break;
		case "wait":
			for (int i = (int)Math.Round(double.Parse(words[1]) / Step); i > 0; i--)
				Engine.Frame(Step);
			break;
		case "pref":
			// Every word between the command and the last one forms the key, so "pref Level Number
			// 3" stores 3 under "Level Number". No frame runs; the value waits for whatever reads
			// it next, such as the next load.
			PlayerPrefs.SetInt(string.Join(" ", words[1..^1]), int.Parse(words[^1]));
			break;
		case "load":
			// The extra frame gives the new scene's scripts their Awake and Start before the next
			// command.
			Engine.Load(words[1]);
			Engine.Frame(Step);
			break;
		case "show":
			Show();
			break;
		case null:
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	static object Argument(string word) => int.TryParse(word, out int number) ? number : word;

	// A button press: the scene's script that has the public method runs it.
	static void Click(string method, object value) {
		// Unlike GameObject.Find this searches inactive objects too, in creation order, and
		// GetMethod without flags sees public methods only. Receive passes value only when the
		// method takes a parameter, so a number given to a parameterless method is dropped.
		var script = Engine.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).FirstOrDefault(s => s.GetType().GetMethod(method) != null);
		if (script == null)
			throw new MissingMethodException("no script in the scene has " + method);
		script.Receive(method, value);
	}

	static void Show() {
		Console.WriteLine("scene " + Engine.scene + ", time scale " + Time.timeScale);
		foreach (var o in Engine.objects)
			Console.WriteLine("  " + o.name + ": " + (o.activeSelf ? "on" : "off") + string.Concat(o.components.Select(Describe)));
		// Prefs print in key order, since PlayerPrefs keeps them in a SortedDictionary.
		Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.ints.Select(p => p.Key + " = " + p.Value)));
		Console.WriteLine("ads shown: Unity " + Advertisement.shown + ", Admob " + Admob.shown);
	}

	/// <summary>
	/// Newlines in a text are escaped so each object stays on one output line; component types not
	/// listed add nothing.
	/// </summary>
	static string Describe(Component component) => component switch {
		Text text => ", text \"" + text.text.Replace("\n", "\\n") + "\"",
		Button button => ", interactable " + button.interactable,
		Slider slider => ", value " + slider.value,
		AudioSource audio => ", audio " + audio.clip?.name + " played " + audio.plays,
		Admob admob => admob.loaded ? ", interstitial loaded" : "",
		_ => ""
	};

	public static void Build(string scene) {
		if (scene == "LevelSelection")
			LevelSelection();
		else if (scene == "GamePlay")
			GamePlay();
		// Any other name, such as MainMenu or Loading, builds no objects, so the scene is empty
		// and reported so.
		Console.WriteLine("loaded " + scene + (Engine.objects.Count == 0 ? " (not part of this project: empty)" : ""));
	}

	static void LevelSelection() {
		var manager = new GameObject("LevelManager").AddComponent<levelManager>();
		manager.levelButton = Enumerable.Range(1, 10).Select(i => new GameObject("Level " + i).AddComponent<Button>()).ToArray();
		foreach (var button in manager.levelButton)
			button.interactable = false;
		manager.btnClickSound = new AudioClip { name = "click" };
		manager.Selection_Panel = new[] { new GameObject("Selection_Panel 0"), Off("Selection_Panel 1") };
		new GameObject("Admob").AddComponent<Admob>();
	}

	static void GamePlay() {
		var click = new AudioClip { name = "click" };
		var dialogs = new GameObject("Dialogs").AddComponent<menuManager>();
		dialogs.dialogBoxes = new[] { Off("Pause Dialog"), Off("Level Complete Dialog"), Off("Level Failed Dialog") };

		var game = new GameObject("GameManager").AddComponent<gameManager>();
		// Offs gives ten inactive objects with suffixes 1 to 10, so the one named with n sits at
		// index n - 1.
		game.LevelWiseParkingPoints = Offs("Parking Points");
		game.Civilians = Offs("Civilians");
		game.unboardingCivils = Offs("Unboarding Civilians");
		game.BoatHealth = new GameObject("Boat Health").AddComponent<Slider>();
		game.BoatHealth.value = 100;
		game.scoreAnim = Off("Score Anim").AddComponent<Text>();
		game.gameScore = Label("Score");
		game.gamePlayTime = Label("Time");
		game.reason = Label("Reason");
		game.TotalParkings = Label("Total Parkings");
		game.FollowCam = Off("Follow Camera");
		game.MainCam = new GameObject("Main Camera");
		game.hud = Off("HUD");
		game.BoatControl = Off("Boat Control");
		game.boatControls = Off("Boat Controls");
		game.hintObj = Off("Hint");
		game.hintText = game.hintObj.AddComponent<Text>();
		game.player = Off("Player");
		game.skipBtn = new GameObject("Skip Button");
		game.Steering = Off("Steering");
		game.complimentSound = new AudioClip { name = "compliment" };
		game.moveSound = new AudioClip { name = "move" };
		game.btnClickSound = click;
		game.dialogManager = dialogs;

		var buttons = new GameObject("UI").AddComponent<gameplayUIController>();
		buttons.dialogManager = dialogs;
		buttons.btnClickSound = click;

		var typer = Label("Objective").gameObject.AddComponent<TextTyper>();
		typer.scriptedText = true;
		typer.letterPause = 0.05f;
		typer.typingSound = new AudioClip { name = "typing" };

		new GameObject("Blink").AddComponent<blink>().light = new GameObject("Light");
		new GameObject("Admob").AddComponent<Admob>();
	}

	/// <summary>
	/// The object joins the current scene and is switched off before any frame, so its scripts get
	/// no Awake, Start or Update and GameObject.Find can't reach it until it is turned on.
	/// </summary>
	static GameObject Off(string name) {
		var o = new GameObject(name);
		o.SetActive(false);
		return o;
	}

	static GameObject[] Offs(string name) => Enumerable.Range(1, 10).Select(i => Off(name + " " + i)).ToArray();

	static Text Label(string name) => new GameObject(name).AddComponent<Text>();
}
