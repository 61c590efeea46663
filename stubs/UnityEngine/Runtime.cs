// The engine's stand-in (UnityEngine): Time, Debug, Application, Screen, PlayerPrefs, Random, Profiler,
// Caching, GUI and Gizmos for a headless run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Time advances by a fixed 1/60 s per frame of EngineLoop.</summary>
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f;
		internal static float s_time, s_unscaledTime, s_deltaTime, s_realtime;
		internal static int s_frameCount;
		static float s_timeScale = 1f;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		/// <summary>
		/// Unlike Unity, where these follow the wall clock, unscaledDeltaTime is the fixed 1/60 s
		/// once a frame has run, and realtimeSinceStartup moves only when Advance runs, so no time
		/// passes while no frame is stepped.
		/// </summary>
		public static float unscaledDeltaTime { get { return s_frameCount > 0 ? FrameSeconds : 0f; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }

		internal static void Advance()
		{
			s_frameCount++;
			s_deltaTime = FrameSeconds * s_timeScale;
			s_time += s_deltaTime;
			s_unscaledTime += FrameSeconds;
			s_realtime += FrameSeconds;
		}

		internal static void Reset()
		{
			s_time = s_unscaledTime = s_deltaTime = s_realtime = 0f;
			s_frameCount = 0;
			s_timeScale = 1f;
		}
	}

	public enum LogType
	{
		Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4
	}

	/// <summary>Logs to the console.</summary>
	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string s = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Warning ? "[Warning] " : type == LogType.Error || type == LogType.Assert ? "[Error] " : type == LogType.Exception ? "[Exception] " : "";
			lock (typeof(Debug)) Console.WriteLine(prefix + s);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		English = 10, Japanese = 22, Unknown = 42
	}

	/// <summary>
	/// persistentDataPath: $GAME_PERSISTENT_PATH, else a folder under the temp dir. streamingAssetsPath: $GAME_STREAMING_ASSETS,
	/// else the repo's StreamingAssets folder (beside Assembly-CSharp.csproj, found upwards from the program's folder or
	/// the current folder, else the folder the engine stand-in was built from).
	/// </summary>
	public static class Application
	{
		static string s_persistent, s_streaming;
		internal static readonly List<string> s_openedUrls = new List<string>();
		internal static bool s_quitRequested;

		public static string persistentDataPath
		{
			get
			{
				if (s_persistent == null)
				{
					string p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game_persistent");
					Directory.CreateDirectory(p);
					s_persistent = p;
				}
				return s_persistent;
			}
		}

		public static string streamingAssetsPath
		{
			get
			{
				if (s_streaming == null)
				{
					string p = Environment.GetEnvironmentVariable("GAME_STREAMING_ASSETS");
					if (string.IsNullOrEmpty(p))
					{
						string root = RepoRoot();
						p = Path.Combine(root ?? AppContext.BaseDirectory, "StreamingAssets");
					}
					s_streaming = p;
				}
				return s_streaming;
			}
		}

		static string RepoRoot()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return d.FullName;
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return d.FullName;
			foreach (System.Reflection.AssemblyMetadataAttribute a in typeof(Application).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false))
				if (a.Key == "RepoRoot" && File.Exists(Path.Combine(a.Value, "Assembly-CSharp.csproj"))) return a.Value;
			return null;
		}

		/// <summary>
		/// platform, systemLanguage and internetReachability start fixed at Android, Japanese and
		/// local network whatever the host, unlike Unity, which reads them from the device; only
		/// internal code can change them.
		/// </summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static string version { get; internal set; } = "1.0.0";
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Records the URL (EngineLoop.OpenedURLs); nothing is opened.</summary>
		public static void OpenURL(string url)
		{
			s_openedUrls.Add(url);
			Debug.Log("[Application.OpenURL] " + url);
		}

		/// <summary>Records the request (EngineLoop.QuitRequested), sends OnApplicationQuit and saves PlayerPrefs.</summary>
		public static void Quit()
		{
			if (s_quitRequested) return;
			s_quitRequested = true;
			LifeCycle.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			s_persistent = null;
			s_streaming = null;
			s_openedUrls.Clear();
			s_quitRequested = false;
			targetFrameRate = -1;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}



	/// <summary>A 640x1136 portrait screen.</summary>
	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 1136;
	}


	/// <summary>Kept in memory; Save() writes PlayerPrefs.json under Application.persistentDataPath; the first access reads it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		const string FileName = "PlayerPrefs.json";

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					string path = Path.Combine(Application.persistentDataPath, FileName);
					if (File.Exists(path))
					{
						try
						{
							using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
								foreach (JsonProperty p in doc.RootElement.EnumerateObject())
								{
									string t = p.Value[0].GetString();
									JsonElement v = p.Value[1];
									s_values[p.Name] = t == "i" ? v.GetInt32() : t == "f" ? (object)v.GetSingle() : v.GetString();
								}
						}
						catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); }
					}
				}
				return s_values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> kv in Values)
					{
						w.WriteStartArray(kv.Key);
						if (kv.Value is int i) { w.WriteStringValue("i"); w.WriteNumberValue(i); }
						else if (kv.Value is float f) { w.WriteStringValue("f"); w.WriteNumberValue(f); }
						else { w.WriteStringValue("s"); w.WriteStringValue((string)kv.Value); }
						w.WriteEndArray();
					}
					w.WriteEndObject();
				}
				File.WriteAllBytes(Path.Combine(Application.persistentDataPath, FileName), ms.ToArray());
			}
		}

		/// <summary>Forgets the in-memory values (the file stays); the next access reads the file again.</summary>
		internal static void Reset() { s_values = null; }
	}

	public sealed class Random
	{
		/// <summary>
		/// The generator starts from seed 1, and Reset returns to it, so every run draws the same
		/// sequence, unlike Unity, which seeds itself differently at each start.
		/// </summary>
		static System.Random s_rng = new System.Random(1);
		static int s_seed = 1;

		public static int seed
		{
			get { return s_seed; }
			set { s_seed = value; s_rng = new System.Random(value); }
		}

		/// <summary>
		/// NextDouble stays below 1, so value lies in [0, 1), whereas Unity's Random.value can also
		/// return 1.
		/// </summary>
		public static float value { get { return (float)s_rng.NextDouble(); } }
		/// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }

		internal static void Reset() { seed = 1; }
	}



	public sealed class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}

	/// <summary>The asset bundle cache: always ready, never holds anything.</summary>
	public sealed class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn, buttons are never pressed.</summary>
	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
	}

	public class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

}
