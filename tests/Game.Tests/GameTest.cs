using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the game's tests: each test starts from a reset engine stand-in (no objects, time 0, no input, no
/// coroutines), the program's statics as at launch, and an empty persistent data folder (GAME_PERSISTENT_PATH),
/// so PlayerPrefs and saved files start empty.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>This test's Application.persistentDataPath.</summary>
	protected readonly string PersistentPath;

	protected GameTest()
	{
		PersistentPath = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(PersistentPath);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", PersistentPath);
		NewStart();
	}

	/// <summary>
	/// A new start of the program on this device (a run cut off and started again): the engine's memory and the program's
	/// statics are gone, the saved files and the server stand-in's state stay.
	/// </summary>
	protected static void NewStart()
	{
		EngineLoop.Reset();
		// A new start of the program: its statics as at launch (save handles made on first use, the
		// title's first wait, the bundle lists, queues and message tables, the footer's debounce time, the load and
		// mask marks).
		ResetSaveHandle();
		SetStatic(typeof(LocationDefault<BackGroundFrame>), "saveInstance", null);
		SetStatic(typeof(BackGroundFrame), "firstWait", true);
		SetStatic(typeof(Account).Assembly.GetType("APEvent_Lobby"), "button_time", DateTime.MinValue);
		// the Twitter screen's caller and save handle (a sign-in is read from the saved files)
		typeof(Account).Assembly.GetType("APEvent_Lobby_OtherTwitter").GetMethod("Clear").Invoke(null, null);
		AssetBundleDLFromXML.Reset();
		Singleton<QueboxCollection>.ClearInstance();
		Singleton<Messages>.ClearInstance();
		// no loads, waits or screen masks marked
		foreach (string set in new[] { "loading", "hidden", "waiting" }) ClearStatic(typeof(LoadBase), set);
		ClearStatic(typeof(ScreenMaskController), "keys");
		// the frames a test runs repeat another's: a press left from an earlier test would be taken for a second one
		// on the same frame number (NGUI's event triggers run once a frame)
		UIEventTrigger.lastExecute.Clear();
	}

	static void ClearStatic(Type type, string field)
	{
		object marks = type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		marks.GetType().GetMethod("Clear").Invoke(marks, null);
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>The account's save handle is a static of the program; a new start makes it again.</summary>
	protected static void ResetSaveHandle()
	{
		SetStatic(typeof(Account), "_saveInstance", null);
	}

	/// <summary>The first scene's settings objects and the background frame, as the engine would load them.</summary>
	protected static GameObject StartScene(string apiUrl)
	{
		var go = new GameObject("BackGroundFrame");
		var setting = go.AddComponent<LoaderSetting>();
		// Inspector values of the scene: save paths by name (.NET randomizes string hash codes per run), every log kind.
		setting.setting_AssetBundleLoad = new Setting_AssetBundleLoad() { USE_HASH_OF_FILEPATH = false };
		setting.setting_LogActivity = new Setting_LogActivity();
		go.AddComponent<UrlTarget>().Api = apiUrl;
		go.AddComponent<AppLogger>();
		go.AddComponent<BackGroundFrame>();
		return go;
	}

	/// <summary>Adds the loader to go (setup fills in its fields) and runs frames until it has loaded or failed.</summary>
	protected static T Load<T>(GameObject go, Action<T> setup = null) where T : ILoadStreamUser
	{
		var loader = go.AddComponent<T>();
		if (setup != null) setup(loader);
		Assert.True(EngineLoop.RunUntil(() => loader.isLoaded() || loader.error != null, 600), typeof(T) + " did not answer");
		return loader;
	}

	/// <summary>The background frame (the first scene's location that holds the screens), or null.</summary>
	protected static BackGroundFrame Frame { get { return LocationEntityBase<BackGroundFrame>.getInstance(); } }

	/// <summary>The title is up and waits for a tap: the background frame has loaded and shows its tap prompt.</summary>
	protected static bool TitleWaits()
	{
		GameObject label = GameObject.Find("Tap_Label");
		return Frame != null && Frame.isProgressFinish && label != null && label.activeInHierarchy;
	}

	/// <summary>Whether the screen of state type T is up: its state active and its location loaded.</summary>
	protected static bool Shown<T>() where T : ILocationLoaderOnState { return Shown(typeof(T)); }

	protected static bool Shown(Type t)
	{
		ILocationLoaderOnState s = Frame.getAdditionStateInstance(t);
		return s != null && s.isActive() && s.location_hundler != null && s.location_hundler.isProgressFinish;
	}

	/// <summary>The text of the label of that name under root (active or not).</summary>
	protected static string Label(Component root, string name)
	{
		return root.GetComponentsInChildren<UILabel>(true).First(c => c.name == name).text;
	}

	/// <summary>The lobby's part of that name (footer buttons, header buttons).</summary>
	protected static GameObject Part(string name)
	{
		return LocationEntityBase<Lobby>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	/// <summary>The program's start on the server stand-in: first scene, title tap, login, until the lobby shows home.</summary>
	/// <summary>The first scene on the server stand-in, and the title's tap once it waits for it.</summary>
	protected static void TapTitle()
	{
		Program.BuildScene(GameServer.Server.Start());
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));
		EngineLoop.Tap(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
	}

	protected static void EnterLobby()
	{
		TapTitle();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && LLState_Lobby.isProgressFinishAll() && Shown<LLState_Lobby_Home>(), 6000));
		EngineLoop.RunFrames(30);
		// the login notice of a new save: closed
		LoginNotice notice = LocationEntityBase<LoginNotice>.getInstance();
		if (notice != null && Shown<LLState_LoginNotice>()) {
			UICamera.Tap(notice.GetComponentsInChildren<Transform>().First(t => t.name == "btn_close").gameObject);
			EngineLoop.RunFrames(30);
		}
	}

	/// <summary>A press on go, until the screen of state S shows and settles.</summary>
	protected static void Tap<S>(GameObject go) where S : ILocationLoaderOnState
	{
		UICamera.Tap(go);
		Assert.True(EngineLoop.RunUntil(() => Shown<S>(), 600), typeof(S).Name);
		EngineLoop.RunFrames(30);
	}

	/// <summary>From the lobby: footer Monsters (half a second of the clock after the last press, the footer's debounce), then the menu's button of that name, until the screen of state T shows.</summary>
	protected static void OpenMenu<T>(string button) where T : ILocationLoaderOnState
	{
		System.Threading.Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_03"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Monster>(), 600));
		EngineLoop.RunFrames(30);
		UICamera.Tap(LocationEntityBase<Lobby_Monster>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == button).gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<T>(), 600), typeof(T).Name);
		EngineLoop.RunFrames(60);
	}

	public virtual void Dispose()
	{
		GameServer.Server.Stop();
		EngineLoop.Reset();
		try { Directory.Delete(PersistentPath, true); }
		catch (IOException) { }
	}

	/// <summary>
	/// The player's flick at a target on the field, as the battle's camera shows it: pressed at the screen's centre,
	/// pulled back away from the target, let go; the attacker is launched at it.
	/// </summary>
	protected static void Flick(BattleSystem battle, Vector3 target)
	{
		Camera camera = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP);
		var center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		Vector3 d = camera.WorldToScreenPoint(target) - camera.WorldToScreenPoint(battle.PlChr1_Ctrl.transform.position);
		Vector3 pull = -new Vector3(d.x, d.y, 0f).normalized * 20f;
		EngineLoop.MouseDown(center);
		EngineLoop.RunFrames(5);
		for (int i = 1; i <= 10; i++) {
			EngineLoop.MouseMove(center + pull * i);
			EngineLoop.RunFrames(2);
		}
		EngineLoop.MouseUp(center + pull * 10);
	}
}
