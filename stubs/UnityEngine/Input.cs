// The engine's stand-in (UnityEngine): Input read from the state that EngineLoop's input calls set for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4
	}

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

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33,
		DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42,
		Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		F13 = 294, F14 = 295, F15 = 296,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311,
		RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}
}
