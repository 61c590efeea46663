// The engine's stand-in (UnityEngine): GameObject and Component with a real scene graph (components, activity, tags,
// layers, SendMessage by reflection) and the placeholder rule for prefabs whose content is missing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		internal int m_Layer;
		internal bool m_InScene;
		/// <summary>Stands for a prefab (or a part of one) whose content is missing: asked for what it lacks, it makes it.</summary>
		internal bool m_Placeholder;
		/// <summary>How deep in a placeholder's filled references this placeholder was made (its components fill no references from 3 on).</summary>
		internal int m_PlaceholderDepth;
		/// <summary>Made up by a placeholder for a child or reference it lacked.</summary>
		internal bool m_MadeUp;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene)
			{
				m_InScene = true;
				SceneGraph.Add(this);
			}
		}

		/// <summary>A placeholder object outside the scene (a prefab asset standing for missing content).</summary>
		internal static GameObject MakePlaceholder(string name)
		{
			GameObject go = new GameObject(name, false);
			go.m_Placeholder = true;
			return go;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any number is stored as the layer in this stub; Unity logs an error for a layer outside
		/// 0 to 31.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		/// <summary>
		/// Any string is stored as the tag in this stub; Unity throws for a tag that is not defined
		/// in its tag manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (!m_InScene) return;
			bool now = activeInHierarchy;
			if (!was && now) LifeCycle.Activate(this);
			else if (was && !now) LifeCycle.Deactivate(this);
		}

		[Obsolete] public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		// ---- components ----

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType)) { Debug.LogError("AddComponent asking for invalid type"); return null; }
			if (componentType == typeof(Transform)) return m_Transform;
			return AddComponentInternal(componentType, -1);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null) { Debug.LogError("AddComponent: script '" + className + "' not found"); return null; }
			return AddComponent(t);
		}

		/// <summary>placeholderDepth &gt;= 0: the component is made for a placeholder and gets its references filled.</summary>
		internal Component AddComponentInternal(Type componentType, int placeholderDepth)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes<RequireComponent>(true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && FindComponent(req) == null && !req.IsAbstract) AddComponentInternal(req, placeholderDepth);
			Component c = (Component)SceneGraph.CreateInstance(componentType);
			c.m_GameObject = this;
			SceneGraph.InitSerializedContainers(c);
			if (placeholderDepth >= 0) SceneGraph.FillPlaceholderFields(c, placeholderDepth);
			m_Components.Add(c);
			if (m_InScene && c is MonoBehaviour mb && activeInHierarchy) LifeCycle.Wake(mb);
			return c;
		}

		/// <summary>
		/// The game's behaviours that are no prefab's content: the game adds them at run time to the objects it picks, so a
		/// placeholder makes none up, asked for one or filling a reference to one. WallColorAnim: BattleSystem.setWallColorAnim
		/// adds the drawn walls' colour animation (the battle camera's sphere cast asks each body it meets, the characters
		/// too, whether it holds one). AppCharacter (and its kinds): a battle character is built from the quest's settings;
		/// a prefab's reference to one (the enemy attack camera's attacker and target, the turn banner's enemy) is the game's to set.
		/// </summary>
		static readonly HashSet<string> s_AddedAtRunTime = new HashSet<string> { "WallColorAnim", "AppCharacter" };

		internal static bool AddedAtRunTime(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType) if (s_AddedAtRunTime.Contains(t.FullName)) return true;
			return false;
		}

		internal Component GetOrMakeComponent(Type type, int depth)
		{
			Component c = FindComponent(type);
			if (c == null && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) && !AddedAtRunTime(type))
			{
				c = AddComponentInternal(type, depth);
				// a character's ignore sphere only holds the radius BattleSystem.calcIgnoreSphereRad reads: no body the hit
				// tests meet (the game makes a body passable through its one collider, the capsule it moves)
				if (c is SphereCollider sphere) sphere.enabled = false;
			}
			return c;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (t != null) return t;
			}
			return null;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// Unity gives null for a component the object lacks. Here a placeholder instead adds
			// one through GetOrMakeComponent, at its own placeholder depth, unless the type is
			// abstract, an interface or one the game adds at run time.
			if (c == null && m_Placeholder) c = GetOrMakeComponent(type, m_PlaceholderDepth);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		/// <summary>
		/// A look-up by name only finds: it asks whether the object holds that component now (as an animation request asks
		/// whether that animation runs), so a placeholder makes nothing up for it.
		/// </summary>
		public Component GetComponent(string type)
		{
			Type t = FindType(type);
			return t == null ? null : FindComponent(t);
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component c = FindInChildren(type, includeInactive);
			// Unity gives null when neither the object nor its children hold the component. Here a
			// placeholder makes the component up on itself, never on a child.
			if (c == null && m_Placeholder) c = GetOrMakeComponent(type, m_PlaceholderDepth);
			return c;
		}

		Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			Component c = FindComponent(type);
			if (c != null) return c;
			foreach (Transform t in m_Transform.m_Children)
			{
				c = t.gameObject.FindInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.FindComponent(type);
				if (c != null) return c;
			}
			// Unity gives null when no object up the parent chain holds the component. Here a
			// placeholder makes one up on itself instead.
			return m_Placeholder ? GetOrMakeComponent(type, m_PlaceholderDepth) : null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T tc) r.Add(tc);
			return r.ToArray();
		}

		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		internal void CollectInChildren<T>(List<T> r, Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add((T)(object)c);
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.CollectInChildren(r, type, includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(r, type, includeInactive);
			return r.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			CollectInChildren(r, typeof(T), includeInactive);
			return r.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectInChildren(results, typeof(T), includeInactive); }

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.GetComponents(type));
			return r.ToArray();
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInParent(typeof(T), includeInactive), c => (T)(object)c); }

		// ---- Unity 4 shortcuts ----
		public Animation animation { get { return GetComponent<Animation>(); } }
		/// <summary>
		/// The renderer attached, or null: a placeholder makes none up here, as callers ask it whether the object is drawn
		/// (a prefab's bare collision volume has none; its drawn model sits on a child).
		/// </summary>
		public Renderer renderer { get { return (Renderer)FindComponent(typeof(Renderer)); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// ---- messages ----

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!MessageSender.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool any = MessageSender.Send(this, methodName, parameter);
			foreach (Transform t in m_Transform.m_Children.ToArray()) any |= t.gameObject.Broadcast(methodName, parameter);
			return any;
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent) any |= MessageSender.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----

		/// <summary>Finds an active object by name, or by path "a/b" ("/a/b" from a root).</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in SceneGraph.Roots())
				{
					if (root.name != first || !root.activeInHierarchy) continue;
					Transform t = slash < 0 ? root.transform : root.transform.FindPath(path.Substring(slash + 1), false);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				if (name.StartsWith("/")) return null;
				foreach (GameObject go in SceneGraph.objects.ToArray())
				{
					if (go.m_Destroyed || !go.activeInHierarchy || go.name != first) continue;
					Transform t = slash < 0 ? go.transform : go.transform.FindPath(path.Substring(slash + 1), false);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in SceneGraph.objects.ToArray())
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in SceneGraph.objects.ToArray())
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) r.Add(go);
			return r.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
		public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
		public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }

		// ---- Unity 4 shortcuts ----
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) LifeCycle.EnabledChanged(mb);
			}
		}

	}

	/// <summary>SendMessage by reflection on all MonoBehaviours of an object, public or not, with 0 or 1 parameter.</summary>
	internal static class MessageSender
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			if (s_cache.TryGetValue((type, name), out MethodInfo[] r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) l.Add(m);
			r = l.ToArray();
			s_cache[(type, name)] = r;
			return r;
		}

		/// <summary>The first method of that name that takes no argument, or null.</summary>
		internal static MethodInfo FindNoArgs(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name))
				if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
				MethodInfo m = Pick(Find(c.GetType(), name), value);
				if (m == null) continue;
				any = true;
				Invoke(mb, m, value);
			}
			return any;
		}

		internal static MethodInfo Pick(MethodInfo[] ms, object value)
		{
			MethodInfo zero = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; continue; }
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
			}
			return zero;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); return null; }
			if (r is System.Collections.IEnumerator e2) mb.StartCoroutine(e2);
			return r;
		}
	}
}
