// Stand-in for NGUI (Tasharen Entertainment): EventDelegate, BetterList and RealTime, the event
// plumbing the widgets use. Written from the game's call sites; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A call kept in a list: either a C# delegate, or a method name on a MonoBehaviour that is found
/// by reflection and called with the values of its Parameters.
/// </summary>
[Serializable]
public class EventDelegate
{
	/// <summary>
	/// One argument of the called method: a fixed value, an object, or a field/property of an object.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);
		object mValue;

		public Parameter () { }
		public Parameter (UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter (object val) { mValue = val; }

		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				Type t = obj.GetType();
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				PropertyInfo p = t.GetProperty(this.field, flags);
				if (p != null) return p.GetValue(obj, null);
				FieldInfo f = t.GetField(this.field, flags);
				return f != null ? f.GetValue(obj) : null;
			}
			set { mValue = value; }
		}

		public Type type { get { return mValue != null ? mValue.GetType() : (obj != null ? obj.GetType() : typeof(void)); } }
	}

	public delegate void Callback ();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] bool mRawDelegate;

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot = false;

	public EventDelegate () { }
	public EventDelegate (Callback call) { Set(call); }
	public EventDelegate (MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; mRawDelegate = false; mParameters = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; mRawDelegate = false; mParameters = null; } }

	/// <summary>The arguments the method gets, one per parameter of the method (made on first use).</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = FindMethod();
				int n = m != null ? m.GetParameters().Length : 0;
				mParameters = new Parameter[n];
				for (int i = 0; i < n; ++i) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	public bool isValid { get { return (mRawDelegate && mCachedCallback != null) || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
	public bool isEnabled { get { return (mRawDelegate && mCachedCallback != null) || (mTarget != null && mTarget.enabled); } }

	void Set (Callback call)
	{
		Clear();
		if (call == null) return;
		MonoBehaviour mb = call.Target as MonoBehaviour;
		if (mb != null)
		{
			mTarget = mb;
			mMethodName = call.Method.Name;
		}
		else mRawDelegate = true;
		mCachedCallback = call;
	}

	public void Set (MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	MethodInfo FindMethod ()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		// Of overloads, the one taking as many arguments as there are parameters set, else the one with fewest.
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != mMethodName) continue;
				int n = m.GetParameters().Length;
				if (mParameters != null && n == mParameters.Length) return m;
				if (best == null || n < best.GetParameters().Length) best = m;
			}
			if (best != null) return best;
		}
		return null;
	}

	/// <summary>Calls the delegate or the named method; false when there is nothing to call.</summary>
	public bool Execute ()
	{
		if (mRawDelegate)
		{
			if (mCachedCallback == null) return false;
			mCachedCallback();
			return true;
		}
		if (mTarget == null) return false;
		// A copy made by Instantiate points at the copy's component: the method is then found by name.
		if (mCachedCallback != null && ReferenceEquals(mCachedCallback.Target, mTarget))
		{
			mCachedCallback();
			return true;
		}
		MethodInfo m = FindMethod();
		if (m == null)
		{
			UnityEngine.Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		object[] args = null;
		int n = m.GetParameters().Length;
		if (n > 0)
		{
			Parameter[] ps = parameters;
			args = new object[n];
			for (int i = 0; i < n; ++i) args[i] = i < ps.Length && ps[i] != null ? ps[i].value : null;
		}
		try
		{
			m.Invoke(mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
		}
		return true;
	}

	public void Clear ()
	{
		mTarget = null;
		mMethodName = null;
		mRawDelegate = false;
		mCachedCallback = null;
		mParameters = null;
	}

	public override bool Equals (object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback)
		{
			Callback cb = (Callback)obj;
			if (cb.Equals(mCachedCallback)) return true;
			MonoBehaviour mb = cb.Target as MonoBehaviour;
			return mTarget == mb && string.Equals(mMethodName, cb.Method.Name);
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null)
		{
			if (mRawDelegate || del.mRawDelegate) return mRawDelegate == del.mRawDelegate && Equals(mCachedCallback, del.mCachedCallback);
			return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
		}
		return false;
	}

	public override int GetHashCode () { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	public override string ToString ()
	{
		if (mTarget != null) return mTarget.GetType() + "/" + mMethodName;
		return mRawDelegate ? "[delegate]" : null;
	}

	/// <summary>Runs every delegate of the list in order; one-shot ones are removed after they ran.</summary>
	static public void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	/// <summary>Replaces the list's content with this one callback.</summary>
	static public EventDelegate Set (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	static public void Set (List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	static public EventDelegate Add (List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds the callback unless the list already holds it; returns the list's entry.</summary>
	static public EventDelegate Add (List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	static public void Add (List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	static public void Add (List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		EventDelegate copy = new EventDelegate();
		copy.mTarget = ev.mTarget;
		copy.mMethodName = ev.mMethodName;
		copy.mCachedCallback = ev.mCachedCallback;
		copy.mRawDelegate = ev.mRawDelegate;
		copy.mParameters = ev.mParameters;
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	static public bool Remove (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	static public bool Remove (List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

/// <summary>NGUI's list that exposes its array and size.</summary>
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public IEnumerator<T> GetEnumerator ()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator(); }

	public void Clear () { size = 0; }

	public void Add (T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(32, size * 2));
		buffer[size++] = item;
	}

	public bool Contains (T item) { return IndexOf(item) >= 0; }
	public int IndexOf (T item) { return buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size); }

	public bool Remove (T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt (int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T[] ToArray ()
	{
		T[] arr = new T[size];
		if (size > 0) Array.Copy(buffer, arr, size);
		return arr;
	}
}

/// <summary>
/// NGUI's clock that ignores the time scale. In the stand-in it follows the frame loop's fixed step
/// (unscaled), so a run is the same each time.
/// </summary>
public class RealTime : MonoBehaviour
{
	static public float time { get { return Time.unscaledTime; } }
	static public float deltaTime { get { return Time.unscaledDeltaTime; } }
}
