// The host's part: registers the game's four scenes, runs the frame loop and reads one command a
// line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Default score address. Start replaces it when a --score-url argument is given, and GameScene
	/// copies it into ScoreSystem while the scene is built, so a later change only reaches
	/// GameScene loads that happen afterwards.
	/// </summary>
	public static string scoreUrl = "http://localhost:8765/score/score.php";

	public static void Main(string[] args)
	{
		bool editor = false;
		string url = null;
		// --editor can appear anywhere among the arguments. --score-url takes the next argument,
		// so a trailing --score-url with nothing after it is ignored, as is any other argument.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--editor") editor = true;
			else if (args[i] == "--score-url" && i + 1 < args.Length) url = args[++i];
		}
		Start(editor, url);
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	public static void Start(bool editor, string url)
	{
		// Reset clears Application.isEditor, the scene list and the input state, so it has to come
		// before these assignments and registrations.
		Engine.Reset();
		Application.isEditor = editor;
		if (url != null) scoreUrl = url;
		// GameScene looks up the "cars" and "ground" layers by name, so both have to be added
		// before any scene is built.
		LayerMask.AddLayer("cars");
		LayerMask.AddLayer("ground");
		// Scenes are numbered in the order they are added, so LoadScene(0) below builds
		// LanguageMenu.
		Engine.AddScene("LanguageMenu", Scenes.LanguageMenu);
		Engine.AddScene("MainMenu", Scenes.MainMenu);
		Engine.AddScene("CarSelection", Scenes.CarSelection);
		Engine.AddScene("GameScene", Scenes.GameScene);
		Engine.LoadScene(0);
	}

	static void Frames(float seconds)
	{
		// Runs one frame per 1/60 s, rounded: 0.5 s gives 30 frames, and 0.005 s, zero or a
		// negative value gives none.
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
	}

	public static void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		// The line is split into at most three words, so the third word of "type NameInput Ann
		// Lee" keeps its space. n is parsed from the last word, or stays 0 if that fails: "hold
		// UpArrow 1.5" holds the key for 90 frames.
		string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		float n = 0;
		if (w.Length > 1) float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n);
		switch (w[0])
		{
			case "wait": Frames(n); break;
			case "press":
			case "hold":
				// A name that is not a KeyCode member makes Enum.Parse throw. "press" keeps the
				// key down for exactly one frame.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
				Input.SetKey(key, true);
				if (w[0] == "press") Engine.Frame(); else Frames(n);
				Input.SetKey(key, false);
				break;
			case "touch":
				// The first word is a fraction of the screen width. With "touch 0.25" alone, n is
				// also read from 0.25, so the touch lasts round(15) = 15 frames; "touch 0.25 2"
				// lasts 120.
				Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture) * Screen.width, Screen.height * 0.5f, 0);
				Input.SetMouse(true);
				Frames(n);
				Input.SetMouse(false);
				break;
			case "tap":
				Input.SetMouse(true);
				Engine.Frame();
				Input.SetMouse(false);
				// The extra frame after release lets scripts see the button come up.
				Engine.Frame();
				break;
			// The x tilt stays at this value until the next tilt command.
			case "tilt": Input.acceleration = new Vector3(n, 0, 0); break;
			case "click":
			case "type":
				// Find returns only active objects, so the controls on a hidden panel cannot be
				// clicked or typed into.
				GameObject target = GameObject.Find(w[1]);
				if (target == null) { Console.WriteLine("no active object named " + w[1]); break; }
				if (w[0] == "click")
				{
					// Imitates NGUI's press, click and release sequence. OnClick reaches UIButton,
					// which runs its onClick list only while isEnabled is set, and UIToggle.
					target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					target.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					target.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
					// Setting UIInput.value also runs the input's onChange list, which is how
					// NameEdit and EditDecalsPanel hear the text. A missing third word types an
					// empty string.
					target.GetComponent<UIInput>().value = w.Length > 2 ? w[2] : "";
				}
				break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.sceneName);
		foreach (GameObject g in Engine.Scene())
		{
			List<string> parts = new List<string>();
			UIWidget widget = g.GetComponent<UIWidget>();
			UIInput input = g.GetComponent<UIInput>();
			UIToggle toggle = g.GetComponent<UIToggle>();
			UIButton button = g.GetComponent<UIButton>();
			UIProgressBar bar = g.GetComponent<UIProgressBar>();
			if (input != null) parts.Add("input \"" + input.value + "\"");
			// A label is marked "green" only when its colour has g exactly 1 and r exactly 0.
			if (widget is UILabel) parts.Add("\"" + ((UILabel)widget).text + "\"" + (widget.color.g == 1 && widget.color.r == 0 ? " green" : ""));
			if (widget is UISprite) parts.Add("sprite " + ((UISprite)widget).spriteName);
			if (toggle != null) parts.Add(toggle.value ? "on" : "off");
			if (button != null) parts.Add(button.isEnabled ? "enabled" : "disabled");
			if (bar != null) parts.Add("progress " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
			if (widget != null && widget.alpha != 1) parts.Add("alpha " + widget.alpha.ToString("0.00", CultureInfo.InvariantCulture));
			// An object that has a widget is always listed, even with nothing after the colon.
			// Objects without a widget are listed only if one of the other parts applies.
			if (parts.Count > 0 || widget != null) Console.WriteLine("  " + g.name + ": " + string.Join(", ", parts));
		}
	}
}
