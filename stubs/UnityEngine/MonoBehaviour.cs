// The engine's stand-in (UnityEngine): MonoBehaviour, its life cycle (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy) and coroutines, driven frame by frame by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = MessageSender.Pick(MessageSender.Find(GetType(), methodName), value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException ex) { EngineLoop.Report(ex.InnerException ?? ex); return null; }
			return Coroutines.Start(this, e, methodName);
		}

		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void StopCoroutine(string methodName) { Coroutines.Stop(c => c.m_Owner == this && c.m_MethodName == methodName); }

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(c => c.m_Owner == this && c.m_Routine == routine); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(c => c == routine); }

		public void StopAllCoroutines() { Coroutines.Stop(c => c.m_Owner == this); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// An operation starts done unless other stub code clears m_Done, so a coroutine that
		/// yields one resumes a frame later; in Unity, isDone stays false while the operation is
		/// still running.
		/// </summary>
		internal bool m_Done = true;

		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Progress here is only ever 0 or 1, whereas Unity reports fractional progress while an
		/// operation loads.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		/// <summary>
		/// Priority is only stored in this stub; Unity uses it to order queued asynchronous
		/// operations.
		/// </summary>
		public int priority { get; set; }
	}

	/// <summary>Calls the life-cycle messages the engine sends.</summary>
	internal static class LifeCycle
	{
		internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = MessageSender.FindNoArgs(mb.GetType(), name);
			if (m == null) return;
			object r;
			try { r = m.Invoke(mb, null); }
			catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); return; }
			// Here any message whose method returns an IEnumerator is run as a coroutine, Awake
			// and Update included; Unity does this for Start but reports an error when Awake or
			// Update is a coroutine.
			if (r is IEnumerator e2 && !mb.m_Destroyed && mb.gameObject != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e2);
		}

		/// <summary>The object became active (or the component was added to an active object): Awake, then OnEnable.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				all.Add(mb);
				Call(mb, "Awake");
			}
			if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.gameObject.m_ActiveSelf) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (mb.m_OnEnableCalled)
					{
						mb.m_OnEnableCalled = false;
						Call(mb, "OnDisable");
					}
					Coroutines.Stop(co => co.m_Owner == mb);
				}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.gameObject.m_ActiveSelf) Deactivate(t.gameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (go == null || !go.m_InScene || !go.activeInHierarchy) return;
			if (mb.m_Enabled) Wake(mb);
			else if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void OnDestroying(MonoBehaviour mb, bool wasActive)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
			if (mb.m_Awoken) Call(mb, "OnDestroy");
			Coroutines.Stop(co => co.m_Owner == mb);
			all.Remove(mb);
		}

		internal static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy; }

		internal static void RunStarts()
		{
			for (int round = 0; round < 8; round++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in all.ToArray())
				{
					if (mb.m_Started || !Runs(mb)) continue;
					mb.m_Started = true;
					any = true;
					Call(mb, "Start");
				}
				if (!any) return;
			}
		}

		/// <summary>
		/// The project's script execution order (a setting of the engine's project, not code): these run after the other
		/// behaviours. ChrPostProcessSystem resolves in LateUpdate the hits that the characters' moves reported that frame.
		/// </summary>
		static readonly HashSet<string> s_RunLast = new HashSet<string> { "ChrPostProcessSystem" };

		internal static void RunPhase(string name)
		{
			MonoBehaviour[] list = all.ToArray();
			foreach (bool last in new[] { false, true })
				foreach (MonoBehaviour mb in list)
					if (s_RunLast.Contains(mb.GetType().FullName) == last && mb.m_Started && Runs(mb)) Call(mb, name);
		}

		internal static void Broadcast(string name, object arg)
		{
			foreach (MonoBehaviour mb in all.ToArray())
				if (!mb.m_Destroyed && mb.gameObject != null && mb.gameObject.activeInHierarchy)
				{
					MethodInfo m = MessageSender.Pick(MessageSender.Find(mb.GetType(), name), arg);
					if (m != null) MessageSender.Invoke(mb, m, arg);
				}
		}
	}

	/// <summary>The running coroutines.</summary>
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.gameObject != null && (!owner.gameObject.activeInHierarchy || !owner.gameObject.m_InScene))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_running.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			co.m_Wait = null;
			while (co.m_Stack.Count > 0)
			{
				if (co.m_Done) return;
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					EngineLoop.Report(e);
					Finish(co);
					return;
				}
				if (co.m_Done) return;
				if (!moved)
				{
					co.m_Stack.Pop();
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested && !(cur is YieldInstruction))
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = cur;
				co.m_WaitFrame = Time.frameCount;
				if (cur is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
			Finish(co);
			// a coroutine that yielded this one goes on at once
			foreach (Coroutine waiting in s_running.ToArray())
				if (!waiting.m_Done && waiting.m_Wait == co) Advance(waiting);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			s_running.Remove(co);
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_running.ToArray())
				if (match(co)) Finish(co);
		}

		static bool Ready(Coroutine co, int phase)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return phase == 2;
			if (w is WaitForFixedUpdate) return phase == 0 && Time.frameCount > co.m_WaitFrame;
			if (phase != 1) return false;
			if (w is Coroutine c) return c.m_Done;
			// what a coroutine yields is looked at again on a later frame
			if (Time.frameCount <= co.m_WaitFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil - 1E-05f;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		/// <summary>phase 0: after FixedUpdate, 1: after Update, 2: end of frame.</summary>
		internal static void Resume(int phase)
		{
			foreach (Coroutine co in s_running.ToArray())
			{
				if (co.m_Done) continue;
				if (Object.IsNull(co.m_Owner) && !ReferenceEquals(co.m_Owner, null)) { Finish(co); continue; }
				if (Ready(co, phase)) Advance(co);
			}
		}

		internal static void Clear()
		{
			foreach (Coroutine co in s_running) co.m_Done = true;
			s_running.Clear();
		}
	}
}
