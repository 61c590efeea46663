// The engine's stand-in (UnityEngine): EngineLoop is not part of the engine's API. It does what the engine's player
// loop does, for the example and the tests: runs frames, feeds Input for the next frames and resets everything.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Drives the stand-in engine. Each frame: Time advances 1/60 s, the queued input of the frame is applied, finished
	/// WWW requests complete, Start runs for new behaviours, then FixedUpdate, Update and coroutines,
	/// LateUpdate, end-of-frame coroutines, and the destroys of the frame.
	/// Input calls queue one frame each, in order (Tap queues two: press, release).
	/// </summary>
	public static class EngineLoop
	{
		static readonly Queue<Action> s_inputFrames = new Queue<Action>();

		/// <summary>Exceptions thrown by game code during frames (they are also logged, as the engine does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>URLs passed to Application.OpenURL.</summary>
		public static IReadOnlyList<string> OpenedURLs { get { return Application.s_openedUrls; } }

		/// <summary>Whether Application.Quit was called.</summary>
		public static bool QuitRequested { get { return Application.s_quitRequested; } }

		/// <summary>Number of frames run since the last Reset.</summary>
		public static int FrameCount { get { return Time.frameCount; } }

		/// <summary>The exceptions printed since the last Reset (their text with the stack).</summary>
		static readonly HashSet<string> s_printed = new HashSet<string>();

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			// the same exception from the same place again (an Update that throws each frame) is printed once, as the
			// engine console's Collapse shows it
			if (s_printed.Add(e.ToString())) Debug.LogException(e);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			if (s_inputFrames.Count > 0) s_inputFrames.Dequeue()();
			WWW.Pump();
			LifeCycle.RunStarts();
			LifeCycle.RunPhase("FixedUpdate");
			Coroutines.Resume(0);
			LifeCycle.RunPhase("Update");
			Coroutines.Resume(1);
			LifeCycle.RunPhase("LateUpdate");
			Coroutines.Resume(2);
			SceneGraph.FlushDestroy();
		}

		/// <summary>Runs n frames.</summary>
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		/// <summary>Runs frames until cond() is true (checked before each frame); returns whether it became true within maxFrames.</summary>
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				Step();
			}
			return cond();
		}

		/// <summary>
		/// Destroys every object and clears the engine's statics: time, input, coroutines, pending WWW
		/// requests, PlayerPrefs in memory (the saved file stays and is read again on the next access), recorded
		/// exceptions/URLs. Application paths are read again from the environment.
		/// </summary>
		public static void Reset()
		{
			SceneGraph.Clear();
			LifeCycle.all.Clear();
			Coroutines.Clear();
			WWW.Reset();
			Time.Reset();
			Input.Reset();
			s_inputFrames.Clear();
			PlayerPrefs.Reset();
			Application.Reset();
			Random.Reset();
			AssetStore.Reset();
			Exceptions.Clear();
			s_printed.Clear();
		}

		// ---- scene ----

		/// <summary>
		/// An object of the first scene, whose content (the scene file) is an engine asset that is not here: it is in the
		/// scene, active, and a placeholder (asked for a component or a child it lacks, it makes a blank one).
		/// Its components are added by the caller with AddComponent, as the scene would hold them.
		/// </summary>
		public static GameObject CreatePlaceholder(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Placeholder = true;
			return go;
		}

		/// <summary>Whether the object stands for missing content (a placeholder prefab, scene object or part of one).</summary>
		public static bool IsPlaceholder(GameObject go) { return go != null && go.m_Placeholder; }

		/// <summary>Every live object of the scene, active or not.</summary>
		public static GameObject[] AllObjects() { return SceneGraph.objects.FindAll(go => !go.m_Destroyed).ToArray(); }

		// ---- input for the next frames ----

		/// <summary>Queues a frame in which the mouse button goes down at pos (and stays held).</summary>
		public static void MouseDown(Vector3 pos, int button = 0)
		{
			s_inputFrames.Enqueue(() =>
			{
				Input.s_mousePosition = pos;
				Input.s_down[button] = true;
				Input.s_held[button] = true;
			});
		}

		/// <summary>Queues a frame in which the mouse button is released at pos.</summary>
		public static void MouseUp(Vector3 pos, int button = 0)
		{
			s_inputFrames.Enqueue(() =>
			{
				Input.s_mousePosition = pos;
				Input.s_up[button] = true;
				Input.s_held[button] = false;
			});
		}

		/// <summary>Queues a frame in which the mouse moves to pos.</summary>
		public static void MouseMove(Vector3 pos)
		{
			s_inputFrames.Enqueue(() => { Input.s_mousePosition = pos; });
		}

		/// <summary>Queues a press frame and a release frame at pos (mouse button 0).</summary>
		public static void Tap(Vector3 pos)
		{
			MouseDown(pos, 0);
			MouseUp(pos, 0);
		}

		/// <summary>
		/// Where a finger must touch to hit the object: the screen point of its collider's centre (or of its position)
		/// seen by the enabled camera of highest depth whose culling mask holds the object's layer; null if none sees it.
		/// </summary>
		public static Vector3? ScreenPointOf(GameObject go)
		{
			if (go == null) return null;
			Camera cam = null;
			foreach (Camera c in Camera.allCameras)
			{
				if ((c.cullingMask & (1 << go.layer)) == 0) continue;
				// a camera the scene or a prefab holds goes before one made up for a placeholder's missing reference
				if (cam == null || (cam.gameObject.m_MadeUp && !c.gameObject.m_MadeUp) || (cam.gameObject.m_MadeUp == c.gameObject.m_MadeUp && c.depth > cam.depth)) cam = c;
			}
			if (cam == null) return null;
			Collider col = (Collider)go.FindComponent(typeof(Collider));
			return cam.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
		}

		/// <summary>Taps (press and release, see Tap) where the object is on screen; false if no camera sees it.</summary>
		public static bool TapObject(GameObject go)
		{
			Vector3? p = ScreenPointOf(go);
			if (p == null) return false;
			Tap(new Vector3(p.Value.x, p.Value.y, 0f));
			return true;
		}

		/// <summary>Queues a frame in which the key goes down (and one in which it goes up).</summary>
		public static void KeyPress(KeyCode key)
		{
			s_inputFrames.Enqueue(() => { Input.s_keysDown.Add(key); Input.s_keysHeld.Add(key); });
			s_inputFrames.Enqueue(() => { Input.s_keysUp.Add(key); Input.s_keysHeld.Remove(key); });
		}

		/// <summary>Queues a frame with these touches (Input.touchCount/GetTouch); touches not Ended/Canceled stay as Stationary after it.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Touch[] copy = (Touch[])touches.Clone();
			s_inputFrames.Enqueue(() => { Input.s_touches = copy; });
		}

		/// <summary>Queues a frame whose Input.inputString is text.</summary>
		public static void TypeText(string text)
		{
			s_inputFrames.Enqueue(() => { Input.s_inputString = text ?? ""; });
		}

		/// <summary>Queues a frame that does nothing to Input (to space input calls apart).</summary>
		public static void NoInput()
		{
			s_inputFrames.Enqueue(() => { });
		}

		/// <summary>Number of queued input frames not yet run.</summary>
		public static int PendingInputFrames { get { return s_inputFrames.Count; } }

		/// <summary>Sends OnApplicationPause(paused) to every active behaviour, as the engine does when the app goes to or from the background.</summary>
		public static void SetPaused(bool paused)
		{
			LifeCycle.Broadcast("OnApplicationPause", paused);
			LifeCycle.Broadcast("OnApplicationFocus", !paused);
		}

		/// <summary>The network as Application.internetReachability reports it.</summary>
		public static void SetReachability(NetworkReachability r) { Application.internetReachability = r; }
	}
}
