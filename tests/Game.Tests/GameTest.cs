using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the game's tests: each test starts from a reset engine stand-in (no objects, time 0, no input, no
/// coroutines), the program's account save handle unset, and an empty persistent data folder (GAME_PERSISTENT_PATH),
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
		// The account's save handle is a static of the program, made on first use: a new start makes it again.
		typeof(Account).GetField("_saveInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(PersistentPath, true); }
		catch (IOException) { }
	}
}
