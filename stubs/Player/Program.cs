// Stands in for the Unity player: reads the settings, creates the scene's root objects with their
// scripts, runs frames (30 a simulated second) and takes a player's commands, one a line, on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program {
	// the screens MenuManager.Initialize looks up, each with the Menu subclass of the same name
	static readonly string[] Screens = { "MainMenu", "DecompteMenu", "JeuMenu", "ScoreMenu", "ClassementMenu",
		"ClassementAmisMenu", "ClassementGeneralMenu", "ConnectFBClassementMenu", "RecordMenu", "MesStatsMenu",
		"ReglesMenu", "ReseauxMenu", "SonsMenu", "OfflineClassementMenu", "SplashMenu", "LoadQuestionsMenu",
		"TransitionMenu", "AideMenu", "MultiMainMenu", "ListeAmisDefiMenu", "VersusDefiMenu", "MultiScoreMenu",
		"ConnectFBDefiMenu", "OfflineDefiMenu" };
	static string shownScreen, shownBar;

	static string Env(string name) {
		string v = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(v) ? null : v;
	}

	static void Main() {
		Host.DeviceFolder = Path.GetFullPath(Env("DEVICE_DIR") ?? "device");
		Directory.CreateDirectory(Host.DeviceFolder);
		if (Env("URL_SERVER") != null) Config.URL_SERVER = Env("URL_SERVER");
		string lang = (Env("LC_ALL") ?? Env("LANG") ?? "C").Split('_', '.')[0];
		// The device language comes from LC_ALL or LANG rather than from a phone's settings. For
		// example, fr_FR.UTF-8 gives "fr", and C, POSIX or an unset value give "en".
		PlayerPrefs.SetString("deviceLang", lang == "C" || lang == "POSIX" || lang == "" ? "en" : lang);

		// the scene: PartageMenu first (some screens find it when they awake), the camera last
		new GameObject("PartageMenu").AddComponent<PartageMenu>();
		new GameObject("MenuBar").AddComponent<MenuBar>();
		new GameObject("OnlineManager");
		foreach (string name in Screens)
			new GameObject(name).AddComponent(typeof(Main).Assembly.GetType(name, true));
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Main>();

		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "") continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			string cmd = line.Split(' ')[0], arg = line.Substring(cmd.Length).Trim();
			try {
				if (cmd == "wait") {
					// A wait runs round(seconds × 30) frames in a row, so "wait 2" runs 60 frames
					// and "wait 0.5" runs 15. The Unity player has no fixed count of frames per
					// second.
					for (int i = (int)Math.Round(Num(arg) * 30); i > 0; i--) Frame();
					continue;
				}
				Run(cmd, arg);
			} catch (Exception e) {
				Console.Error.WriteLine(e);
			}
			Frame();
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string cmd, string arg) {
		switch (cmd) {
			case "show":
				foreach (GameObject root in Host.Roots.Where(r => Screens.Contains(r.name)).Concat(Host.Roots.Where(r => r.name == "MenuBar" || r.name == "PartageMenu")).Where(r => r.activeSelf))
					Show(root.transform, root.name);
				break;
			case "type":
				if (Host.Keyboard == null) Console.WriteLine("no keyboard is open");
				else Host.Keyboard.text = arg;
				break;
			case "enter":
				if (Host.Keyboard == null) Console.WriteLine("no keyboard is open");
				else Host.Keyboard.done = true;
				break;
			case "key":
				if (arg == "escape") Host.PressKey(KeyCode.Escape);
				else Console.WriteLine("unknown key: " + arg);
				break;
			case "click":
			case "drag": {
				string path = cmd == "drag" ? arg.Substring(0, Math.Max(0, arg.LastIndexOf(' '))) : arg;
				GameObject go = Lookup(path);
				Collider col = go == null ? null : Host.Peek<Collider>(go);
				if (go == null) Console.WriteLine("no object " + path);
				else if (!go.activeInHierarchy) Console.WriteLine(path + " is inactive");
				else if (col != null && !col.enabled) Console.WriteLine(path + " is off");
				else if (cmd == "click") Host.Click(go);
				else Host.Drag(go, Num(arg.Substring(path.Length)));
				break;
			}
			default:
				Console.WriteLine("unknown command: " + cmd + " (show, click PATH, type TEXT, enter, key escape, drag PATH DY, wait SECONDS, quit)");
				break;
		}
	}

	// A child's name in a path takes "#N" (the Nth of that name) when siblings share it.
	static string ChildName(Transform t, int i) {
		string name = t.GetChild(i).gameObject.name;
		int same = 0, index = 0;
		for (int j = 0; j < t.childCount; j++)
			if (t.GetChild(j).gameObject.name == name) { same++; if (j <= i) index++; }
		return same > 1 ? name + "#" + index : name;
	}

	static void Show(Transform t, string path) {
		GameObject go = t.gameObject;
		TextMesh text = Host.Peek<TextMesh>(go);
		Collider col = Host.Peek<Collider>(go);
		bool button = Host.Peek<BoutonScript>(go) != null && (col == null || col.enabled);
		Console.WriteLine(path + (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "") + (button ? " [button]" : ""));
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), path + "/" + ChildName(t, i));
	}

	static GameObject Lookup(string path) {
		string[] parts = path.Split('/');
		GameObject go = Host.Roots.FirstOrDefault(r => r.name == parts[0] && r.activeSelf) ?? Host.Roots.FirstOrDefault(r => r.name == parts[0]);
		for (int p = 1; go != null && p < parts.Length; p++) {
			Transform t = go.transform;
			go = null;
			for (int i = 0; i < t.childCount && go == null; i++)
				if (ChildName(t, i) == parts[p] || t.GetChild(i).gameObject.name == parts[p]) go = t.GetChild(i).gameObject;
		}
		return go;
	}

	static void Frame() {
		Host.Frame();
		string screen = string.Join(", ", Screens.Where(n => Host.Roots.Any(r => r.name == n && r.activeSelf)));
		if (screen != shownScreen) Console.WriteLine("== SCREEN: " + (screen == "" ? "(none)" : screen) + " ==");
		shownScreen = screen;
		string bar = Host.Roots.Any(r => r.name == "MenuBar" && r.activeSelf) ? "shown" : "hidden";
		if (bar != shownBar) Console.WriteLine("== MENU BAR: " + bar + " ==");
		shownBar = bar;
	}
}
