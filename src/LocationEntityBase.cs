using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One loaded location of type T (a root object named after T) and the state bookkeeping of the
/// background frame: the current state, the additive (overlay) states, and the calls that switch
/// them.
/// </summary>
public class LocationEntityBase<T> : MonoBehaviour, ILocationEntity where T : class
{
	static LocationEntityBase<T> instance;

	/// <summary>The loaded location, or null.</summary>
	public static T getInstance()
	{
		return instance != null ? instance as T : null;
	}

	protected virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	//------------------------ location
	/// <summary>Creates the location when it is not loaded yet, then calls back with it in place.</summary>
	public static void LoadLocation(Action callback)
	{
		if (instance == null) {
			GameObject root = new GameObject(typeof(T).ToString());
			root.AddComponent(typeof(T));
		}
		if (callback != null) callback();
	}

	/// <summary>Creates the location with the given loader on it.</summary>
	/// <summary>Calls back once the location's data and that loader have loaded (or the loader failed).</summary>
	public static void LoadLocation<TLoader>(Action callback) where TLoader : Component
	{
		LoadLocation(() => {
			TLoader loader = instance.GetComponent<TLoader>() ?? instance.gameObject.AddComponent<TLoader>();
			ILoadStreamUser user = loader as ILoadStreamUser;
			QueboxCollection.createQueboxAndAddQue("LoadLocation." + typeof(T).Name, () => instance == null || instance.isDataLoaded && (user == null || user.isLoaded() || user.error != null), () => {
				if (instance != null && callback != null) callback();
			});
		});
	}

	public static void ClearLocation()
	{
		if (instance != null) {
			GameObject root = instance.gameObject;
			instance = null;
			UnityEngine.Object.Destroy(root);
		}
	}

	//------------------------ states (kept on the background frame)
	public ILocationLoaderOnState state { get; set; }
	public ILocationLoaderOnState laststate { get; set; }
	public List<ILocationLoaderOnState> additive_state_collect = new List<ILocationLoaderOnState>();

	static LocationEntityBase<BackGroundFrame> frame { get { return LocationEntityBase<BackGroundFrame>.getInstance(); } }

	/// <summary>Replaces the whole screen: every additive state and the current state close, then the new one loads.</summary>
	public static void ChangeLocation(ILocationLoaderOnState next)
	{
		var f = frame;
		foreach (ILocationLoaderOnState s in f.additive_state_collect.ToArray()) s.Close();
		f.additive_state_collect.Clear();
		if (f.state != null) f.state.Close();
		f.laststate = f.state;
		f.state = next;
		next.Execute();
	}

	/// <summary>Adds an overlay state on top of the current one.</summary>
	public static void AdditiveLocation(ILocationLoaderOnState add)
	{
		frame.additive_state_collect.Add(add);
		add.Execute();
	}

	/// <summary>Adds an overlay state, closing any other of its type first.</summary>
	public static void AdditiveLocationSingle(ILocationLoaderOnState add)
	{
		foreach (ILocationLoaderOnState s in frame.additive_state_collect.Where(c => c.GetType() == add.GetType()).ToArray())
			RemoveLocation(s);
		AdditiveLocation(add);
	}

	/// <summary>Closes the state and takes it off the frame.</summary>
	public static void RemoveLocation(ILocationLoaderOnState remove)
	{
		if (remove == null) return;
		remove.Close();
		var f = frame;
		if (f == null) return;
		f.additive_state_collect.Remove(remove);
		if (f.state == remove) f.state = null;
	}

	public TState getAdditionStateInstance<TState>() where TState : class
	{
		return additive_state_collect.OfType<TState>().FirstOrDefault();
	}

	public ILocationLoaderOnState getAdditionStateInstance(Type t)
	{
		return additive_state_collect.FirstOrDefault(c => c.GetType() == t);
	}

	/// <summary>The current state as TState, else an additive state of that type.</summary>
	public TState getStateInstance<TState>() where TState : class
	{
		return (state as TState) ?? getAdditionStateInstance<TState>();
	}

	//------------------------ progress
	public bool isProgressFinish { get; protected set; }
	/// <summary>The location's data loaders have loaded (before its content when it loads data first).</summary>
	public bool isDataLoaded { get; protected set; }

	/// <summary>Called once when the location has finished loading.</summary>
	public Action OnLoaded;
}
