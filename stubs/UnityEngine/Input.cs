// The engine's stand-in (UnityEngine): Input read from the state that EngineLoop's input calls set for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4
	}

	/// <summary>
	/// Only position, deltaTime and phase exist here; Unity's Touch also has members such as
	/// fingerId, deltaPosition and tapCount, which code cannot use against this stub.
	/// </summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum LocationServiceStatus
	{
		Stopped = 0, Initializing = 1, Running = 2, Failed = 3
	}

	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
		public float altitude { get; set; }
		public float horizontalAccuracy { get; set; }
		public float verticalAccuracy { get; set; }
		public double timestamp { get; set; }
	}

	/// <summary>No location on the stand-in device: starting it fails.</summary>
	public class LocationService
	{
		LocationServiceStatus m_Status = LocationServiceStatus.Stopped;

		/// <summary>
		/// Always false here, where Unity reports the user's location setting; lastData is likewise
		/// always a default LocationInfo.
		/// </summary>
		public bool isEnabledByUser { get { return false; } }
		public LocationServiceStatus status { get { return m_Status; } }
		public LocationInfo lastData { get { return new LocationInfo(); } }
		public void Start() { m_Status = LocationServiceStatus.Failed; }
		public void Start(float desiredAccuracyInMeters) { Start(); }
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
		public void Stop() { m_Status = LocationServiceStatus.Stopped; }
	}


	public static class Input
	{
		internal static readonly bool[] s_held = new bool[3], s_down = new bool[3], s_up = new bool[3];
		internal static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		internal static Vector3 s_mousePosition;
		internal static Touch[] s_touches = new Touch[0];
		internal static string s_inputString = "";
		static LocationService s_location = new LocationService();

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_up[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static string inputString { get { return s_inputString; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static LocationService location { get { return s_location; } }

		/// <summary>Start of a frame: one-frame flags (down/up, ended touches, typed text) are cleared.</summary>
		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { s_down[i] = false; s_up[i] = false; }
			s_keysDown.Clear();
			s_keysUp.Clear();
			s_inputString = "";
			List<Touch> left = new List<Touch>();
			foreach (Touch t in s_touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch s = t;
				s.phase = TouchPhase.Stationary;
				left.Add(s);
			}
			s_touches = left.ToArray();
		}

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) { s_held[i] = false; s_down[i] = false; s_up[i] = false; }
			s_keysHeld.Clear();
			s_keysDown.Clear();
			s_keysUp.Clear();
			s_mousePosition = Vector3.zero;
			s_touches = new Touch[0];
			s_inputString = "";
			s_location = new LocationService();
			multiTouchEnabled = true;
		}
	}

	/// <summary>
	/// Only None and Escape are declared, with Unity's values; Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Escape = 27
	}
}
