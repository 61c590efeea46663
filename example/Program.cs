// The example: does the engine's part of the start. It starts the game-server stand-in, builds the
// first scene in code (what the scene file would hold: LoaderSetting, UrlTarget, the BackGroundFrame
// location with its tap prompt) and runs the frame loop; the game's own code does the rest.
// Options: --frames N (default 3000), --tap F (press the mouse on frame F; repeatable), --tap F:NAME (press
// the object NAME on frame F; any input line below works there), --port P (server port, 0 = free),
// --stdin (each line read from standard input is one input, applied on the next frame; the frames then run
// at 60 a second, so there is time to type; the end of input ends the run once the last input is applied),
// --maintenance (the server stand-in answers every call with its maintenance status). An input line: empty = a tap; a name or path = a press on the
// active object of that name; "type NAME TEXT" = typing into that input field; "enter NAME" = its return key;
// "drag DX DY" = a finger drawn by DX DY from the screen's centre; "back" = the back key;
// "screen" = prints what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Builds the first scene: the LoaderSetting/UrlTarget object with the inspector values of the
	/// scene, and the BackGroundFrame location with its tap prompt. Returns the frame object.
	/// </summary>
	public static GameObject BuildScene(string apiUrl)
	{
		GameObject setting = new GameObject("LoaderSetting");
		LoaderSetting ls = setting.AddComponent<LoaderSetting>();
		ls.CLIENT_VERSION = "1.01.00";
		ls.APP_ID = "es1445";
		ls.android_bundleIdentifier = "jp.example.es1445";
		ls.setting_ScreenSize = new Setting_ScreenSize();
		ls.assetBundleContentsStrings = new AssetBundleContentsStrings();
		// Saved files are named by the set's name: .NET's string hash codes differ in each process, so hashed
		// names would be lost on the next start.
		ls.setting_AssetBundleLoad = new Setting_AssetBundleLoad() { USE_HASH_OF_FILEPATH = false };
		ls.setting_AssetBundleFilename = new Setting_AssetBundleFilename();
		ls.setting_Debug_Flags = new Setting_Debug_Flags();
		ls.setting_LogActivity = new Setting_LogActivity();
		ls.setting_NguiParameter = new Setting_NguiParameter();
		ls.loginBonusTest = new LoginBonusTest();
		ls.longLoginBonusTest = new LongLoginBonusTest();
		ls.questMapListTest = new QuestMapListTest();
		ls.henseiTest = new HenseiTest();

		UrlTarget url = setting.AddComponent<UrlTarget>();
		url.Api = apiUrl.TrimEnd('/');
		url.ApiEndPoint = url.Api;
		url.AssetBudle = url.Api + "/AssetBundle";
		url.Webview = url.Api + "/webview";
		url.webview_string = url.Api + "/webview/{0}.html";
		url.isAssetBundleFromServer = false;
		url.BUNDLE_MAJOR_VERSION = "1";
		url.BUNDLE_CACHE_KEY = "1";

		GameObject frame = new GameObject("BackGroundFrame");
		GameObject tap = new GameObject("Tap_Button");
		tap.transform.parent = frame.transform;
		GameObject tapLabel = new GameObject("Tap_Label");
		tapLabel.transform.parent = tap.transform;
		tapLabel.AddComponent<UILabel>().text = "TAP TO START";
		tapLabel.SetActive(false);
		frame.AddComponent<BackGroundFrame>();
		return frame;
	}

	/// <summary>The scene's objects in scene order: each root in the order made, then its children depth first.</summary>
	static IEnumerable<GameObject> SceneOrder()
	{
		foreach (GameObject go in EngineLoop.AllObjects()) {
			if (go.transform.parent != null) continue;
			foreach (GameObject d in Subtree(go.transform)) yield return d;
		}
	}

	static IEnumerable<GameObject> Subtree(Transform t)
	{
		yield return t.gameObject;
		for (int i = 0; i < t.childCount; i++) {
			foreach (GameObject d in Subtree(t.GetChild(i))) yield return d;
		}
	}

	/// <summary>
	/// The first active object in scene order whose name (or path, matched from its end) is the given one. A view's
	/// template (a prefab the screen makes its copies from, which the stand-in keeps in the scene) gives way to its
	/// copy, wherever the copy stands: `btn_start` is the one in `StrengtheningExecution(Clone)`, not in the template
	/// `StrengtheningExecution`.
	/// </summary>
	static GameObject FindActive(string path)
	{
		string[] names = path.Split('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in SceneOrder()) {
			if (!go.activeInHierarchy || !Seen(go)) continue;
			Transform t = go.transform;
			int i = names.Length - 1;
			while (i >= 0 && t != null && t.name == names[i]) {
				t = t.parent;
				i--;
			}
			if (i < 0) found.Add(go);
		}
		List<string> paths = found.Select(PathOf).ToList();
		for (int n = 0; n < found.Count; n++) {
			if (!paths.Any(other => CopyOf(other, paths[n]))) return found[n];
		}
		if (found.Count > 0) return found[0];
		Console.WriteLine("[nothing has the name " + path + "]");
		return null;
	}

	/// <summary>
	/// Whether a finger put on go is caught by a shown dialog over it: one whose root carries a collider (its screen-wide
	/// one, as NGUI's modal dialogs: the common dialog, an error's among them, the battle menu) and that go is not part of.
	/// </summary>
	static bool Caught(GameObject go, string name)
	{
		GameObject over = Dialogs().FirstOrDefault(d => Has<Collider>(d) && !Under(go.transform, d.transform));
		if (over != null) Console.WriteLine("[" + name + " is under the dialog " + over.name + ", which catches the press]");
		return over != null;
	}

	static bool Under(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) if (t == root) return true;
		return false;
	}

	/// <summary>Whether copy is made from template: from its last copied part down (`Window(Clone)/grid/btn_00`) it is the template's path's end, wherever the copy was put.</summary>
	static bool CopyOf(string copy, string template)
	{
		int c = copy.LastIndexOf("(Clone)", StringComparison.Ordinal);
		if (c < 0 || copy == template) return false;
		string part = copy.Substring(copy.LastIndexOf('/', c) + 1).Replace("(Clone)", "");
		return template == part || template.EndsWith("/" + part, StringComparison.Ordinal);
	}

	static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	/// <summary>
	/// Whether a finger can reach the object: the nearest parent that holds cameras (a list's own cameras) has one of
	/// them on; a list that is put away has its cameras switched off while its cards stay active.
	/// </summary>
	static bool Seen(GameObject go)
	{
		for (Transform t = go.transform.parent; t != null; t = t.parent) {
			Camera[] cameras = Enumerable.Range(0, t.childCount).SelectMany(i => t.GetChild(i).gameObject.GetComponents<Camera>()).ToArray();
			if (cameras.Length > 0) return cameras.Any(c => c.enabled);
		}
		return true;
	}

	/// <summary>One typed line as the engine's input: a tap, a press on a named object, typing, the back key, or the screen printout.</summary>
	public static void Input(string line, int frame)
	{
		line = line.Trim();
		Console.WriteLine("[" + (line.Length == 0 ? "tap" : line) + " at frame " + frame + "]");
		if (line.Length == 0) {
			EngineLoop.Tap(Vector3.zero);
		} else if (line == "back") {
			EngineLoop.KeyPress(KeyCode.Escape);
		} else if (line == "screen") {
			PrintScreen();
		} else if (line.StartsWith("drag ", StringComparison.Ordinal)) {
			// a finger down at the screen's centre, moved by DX DY over 20 frames, then lifted (the battle's flick)
			string[] d = line.Split(' ');
			Vector3 from = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f), by = new Vector3(float.Parse(d[1]), float.Parse(d[2]), 0f) / 10f;
			EngineLoop.MouseDown(from);
			for (int i = 0; i < 4; i++) EngineLoop.NoInput();
			for (int i = 1; i <= 10; i++) {
				EngineLoop.MouseMove(from + by * i);
				EngineLoop.NoInput();
			}
			EngineLoop.MouseUp(from + by * 10);
		} else if (line.StartsWith("type ", StringComparison.Ordinal) || line.StartsWith("enter ", StringComparison.Ordinal)) {
			// "enter NAME" is the return key typed into the field
			string[] words = line.StartsWith("enter ", StringComparison.Ordinal) ? new string[] { "enter", line.Substring(6), "\n" } : line.Split(new char[] { ' ' }, 3);
			GameObject go = FindActive(words[1]);
			if (go != null && Caught(go, words[1])) return;
			UIInput field = go != null ? go.GetComponentsInChildren<UIInput>().FirstOrDefault() : null;
			if (go != null && field == null) Console.WriteLine("[" + words[1] + " is no input field]");
			if (field == null) return;
			UICamera.Tap(field.gameObject);
			// typing replaces what the field holds: its text is deleted key by key first (return keeps it)
			string text = words.Length > 2 ? words[2] : "";
			EngineLoop.TypeText(text == "\n" ? text : new string('\b', field.value.Length) + text);
		} else {
			GameObject go = FindActive(line);
			if (go != null && !Caught(go, line)) UICamera.Tap(go);
		}
	}

	/// <summary>
	/// Prints what the screen shows: each shown location with the texts of its active labels and the names of its
	/// active buttons (in brackets), in scene order, then each shown dialog (an active object holding a dialog's
	/// component, `*Dialog`/`*DialogController`, wherever it stands: the common one, a copy made at the scene's root)
	/// with its texts, toggles and buttons.
	/// </summary>
	static void PrintScreen()
	{
		List<GameObject> dialogs = Dialogs();
		foreach (GameObject go in SceneOrder()) {
			if (go.activeInHierarchy && Has<ILocationEntity>(go)) PrintPart("location " + go.name, go.transform, dialogs);
		}
		foreach (GameObject go in dialogs) PrintPart("dialog " + go.name, go.transform, dialogs);
	}

	/// <summary>The shown dialogs: active objects holding a dialog's component (`*Dialog`/`*DialogController`), in scene order.</summary>
	static List<GameObject> Dialogs()
	{
		return SceneOrder().Where(go => go.activeInHierarchy && go.GetComponents<MonoBehaviour>().Any(c => c is DialogController
			|| c.GetType().Name.EndsWith("Dialog", StringComparison.Ordinal) || c.GetType().Name.EndsWith("DialogController", StringComparison.Ordinal))).ToList();
	}

	/// <summary>
	/// Where a field object (a collider on a layer of its own, outside the UI's panels: a battle's fighters and walls) stands on the screen,
	/// as the camera that draws its layer shows it: " at X,Y" in pixels from the bottom left; a flick ("drag DX DY") pulls
	/// away from the target, so the attacker is launched by (-DX, -DY) on the screen.
	/// </summary>
	static string FieldPosition(GameObject go)
	{
		if (!Has<Collider>(go) || go.layer == 0) return "";
		for (Transform t = go.transform; t != null; t = t.parent) if (Has<UIWidget>(t.gameObject) || Has<UIPanel>(t.gameObject)) return "";
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam == null || cam.GetComponents<UICamera>().Length > 0) return "";
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return " at " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
	}

	/// <summary>Whether the object holds a component of type T (asked without making one up on a placeholder).</summary>
	static bool Has<T>(GameObject go) { return go.GetComponents<T>().Length > 0; }

	/// <summary>
	/// Prints the part's shown texts, sliders, toggles and buttons (not those of a location or dialog inside it). An
	/// option the settings ask for both a toggle and a slider is one of them: a button's toggle, else a slider, else a toggle.
	/// </summary>
	static void PrintPart(string title, Transform root, List<GameObject> dialogs)
	{
		List<string> lines = new List<string>();
		Stack<Transform> open = new Stack<Transform>();
		open.Push(root);
		while (open.Count > 0) {
			Transform t = open.Pop();
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy || (t != root && (Has<ILocationEntity>(go) || dialogs.Contains(go)))) continue;
			foreach (UILabel label in go.GetComponents<UILabel>()) {
				if (label.enabled && !string.IsNullOrEmpty(label.text)) lines.Add(go.name + ": " + label.text);
			}
			string toggle = string.Concat(go.GetComponents<UIToggle>().Select(t => t.value ? " on" : " off"));
			bool button = Has<UIButton>(go) || Has<UIEventTrigger>(go) || Has<Collider>(go);
			bool slider = !(button && toggle.Length > 0) && Has<UISlider>(go);
			if (slider) lines.AddRange(go.GetComponents<UISlider>().Select(s => go.name + ": " + s.value.ToString("0.##")));
			if (button || (!slider && toggle.Length > 0)) lines.Add("[" + go.name + "]" + toggle + FieldPosition(go));
			for (int i = t.childCount - 1; i >= 0; i--) open.Push(t.GetChild(i));
		}
		// a dialog that shows nothing (hidden by its own means, not inactive) is left out
		if (lines.Count == 0 && title.StartsWith("dialog", StringComparison.Ordinal)) return;
		Console.WriteLine("== " + title);
		foreach (string line in lines) Console.WriteLine("  " + line);
	}

	public static int Main(string[] args)
	{
		int frames = 3000, port = 0;
		bool stdin = false;
		List<KeyValuePair<int, string>> taps = new List<KeyValuePair<int, string>>();
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--frames": frames = int.Parse(args[++i]); break;
			case "--tap":
				string[] tap = args[++i].Split(new char[] { ':' }, 2);
				taps.Add(new KeyValuePair<int, string>(int.Parse(tap[0]), tap.Length > 1 ? tap[1] : ""));
				break;
			case "--port": port = int.Parse(args[++i]); break;
			case "--stdin": stdin = true; break;
			case "--maintenance": GameServer.Server.Maintenance = true; break;
			}
		}
		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		// the end of input, Ctrl-C or a stop signal end the frames; the server's state is saved as at their end
		bool ended = false, stop = false;
		Action<System.Runtime.InteropServices.PosixSignalContext> onSignal = c => { c.Cancel = true; stop = true; };
		using var sigint = System.Runtime.InteropServices.PosixSignalRegistration.Create(System.Runtime.InteropServices.PosixSignal.SIGINT, onSignal);
		using var sigterm = System.Runtime.InteropServices.PosixSignalRegistration.Create(System.Runtime.InteropServices.PosixSignal.SIGTERM, onSignal);
		if (stdin) {
			Thread reader = new Thread(() => { string line; while ((line = Console.ReadLine()) != null) typed.Enqueue(line); ended = true; });
			reader.IsBackground = true;
			reader.Start();
		}

		// The server stand-in keeps its player beside the game's save, so the next start finds the saved account.
		string player = Path.Combine(Application.persistentDataPath, "GameServer_player.json");
		string server = GameServer.Server.Start(port, File.Exists(player) ? player : null);
		Console.WriteLine("game server stand-in at " + server);
		try {
			BuildScene(server);
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			for (int f = 1; f <= frames && !stop; f++) {
				if (stdin) {
					int ahead = f * 1000 / 60 - (int)clock.ElapsedMilliseconds;
					if (ahead > 0) Thread.Sleep(ahead);
				}
				foreach (KeyValuePair<int, string> tap in taps) {
					if (tap.Key == f) Input(tap.Value, f);
				}
				string line;
				if (typed.TryDequeue(out line)) Input(line, f);
				EngineLoop.Step();
				if (ended && typed.IsEmpty && !taps.Any(t => t.Key > f)) break;
			}
		} finally {
			GameServer.Server.Save(player);
			GameServer.Server.Stop();
		}
		return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}
}
