using System;
using System.IO;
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
		EngineLoop.Reset();
		// A new start of the program: its statics as at launch (save handles made on first use, the
		// title's first wait, the bundle lists, queues and message tables, the footer's debounce time).
		ResetSaveHandle();
		SetStatic(typeof(LocationDefault<BackGroundFrame>), "saveInstance", null);
		SetStatic(typeof(BackGroundFrame), "firstWait", true);
		SetStatic(typeof(Account).Assembly.GetType("APEvent_Lobby"), "button_time", DateTime.MinValue);
		AssetBundleDLFromXML.Reset();
		Singleton<QueboxCollection>.ClearInstance();
		Singleton<Messages>.ClearInstance();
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

	/// <summary>The title is up and waits for a tap: the background frame has loaded and shows its tap prompt.</summary>
	protected static bool TitleWaits()
	{
		BackGroundFrame frame = LocationEntityBase<BackGroundFrame>.getInstance();
		GameObject label = GameObject.Find("Tap_Label");
		return frame != null && frame.isProgressFinish && label != null && label.activeInHierarchy;
	}

	public virtual void Dispose()
	{
		GameServer.Server.Stop();
		EngineLoop.Reset();
		try { Directory.Delete(PersistentPath, true); }
		catch (IOException) { }
	}
}
