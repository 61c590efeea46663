// The example: does the engine's part of the start. It starts the game-server stand-in, builds the
// first scene in code (what the scene file would hold: LoaderSetting, UrlTarget, the BackGroundFrame
// location with its tap prompt) and runs the frame loop; the game's own code does the rest.
// Options: --frames N (default 3000), --tap F (press the mouse on frame F; repeatable),
// --port P (server port, 0 = free), --stdin (each line read from standard input taps once; the frames
// then run at 60 a second, so there is time to type).
using System;
using System.Collections.Generic;
using System.IO;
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

	public static int Main(string[] args)
	{
		int frames = 3000, port = 0;
		bool stdin = false;
		List<int> taps = new List<int>();
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--frames": frames = int.Parse(args[++i]); break;
			case "--tap": taps.Add(int.Parse(args[++i])); break;
			case "--port": port = int.Parse(args[++i]); break;
			case "--stdin": stdin = true; break;
			}
		}
		int pendingTaps = 0;
		if (stdin) {
			Thread reader = new Thread(() => { while (Console.ReadLine() != null) Interlocked.Increment(ref pendingTaps); });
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
			for (int f = 1; f <= frames; f++) {
				if (stdin) {
					int ahead = f * 1000 / 60 - (int)clock.ElapsedMilliseconds;
					if (ahead > 0) Thread.Sleep(ahead);
				}
				if (taps.Contains(f) || (stdin && Volatile.Read(ref pendingTaps) > 0 && Interlocked.Decrement(ref pendingTaps) >= 0)) {
					Console.WriteLine("[tap at frame " + f + "]");
					EngineLoop.Tap(Vector3.zero);
				}
				EngineLoop.Step();
			}
		} finally {
			GameServer.Server.Save(player);
			GameServer.Server.Stop();
		}
		return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}
}
