// The engine's stand-in (UnityEngine): Object with Unity's null semantics for destroyed objects, Destroy, Instantiate
// (copies a GameObject tree with its components and remaps references inside the copy) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		string m_Name;
		internal bool m_Destroyed;
		readonly int m_Id = ++s_nextId;

		public virtual string name
		{
			get { return m_Name ?? ""; }
			set { m_Name = value; }
		}


		public override int GetHashCode() { return m_Id; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		/// <summary>Destroys at the end of the current frame (or after t seconds).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			SceneGraph.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// The allowDestroyingAssets argument is ignored and the object is always destroyed; Unity
		/// refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) SceneGraph.DestroyNow(obj); }

		/// <summary>There is one scene, never unloaded: nothing to do.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return SceneGraph.Clone(original, null, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return SceneGraph.Clone(original, null, true, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)SceneGraph.Clone(original, null, false, Vector3.zero, Quaternion.identity); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)SceneGraph.Clone(original, null, true, position, rotation); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)SceneGraph.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in SceneGraph.FindAll(type, false)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type) { return SceneGraph.FindAll(type, false).ToArray(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return SceneGraph.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

	}


	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}


	/// <summary>The stand-in's scene: every GameObject in the scene, pending destroys, cloning and the placeholder rules.</summary>
	internal static class SceneGraph
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();

		internal static void Add(GameObject go) { objects.Add(go); }

		internal static List<GameObject> Roots()
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.m_Destroyed && go.transform.parent == null) r.Add(go);
			return r;
		}

		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.m_Destroyed || !(includeInactive || go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (!type.IsInstanceOfType(c) || c.m_Destroyed) continue;
					r.Add(c);
				}
			}
			return r;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			foreach (KeyValuePair<Object, float> p in s_pendingDestroy)
				if (ReferenceEquals(p.Key, obj)) return;
			s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>End of frame: destroys what is due.</summary>
		internal static void FlushDestroy()
		{
			for (int i = 0; i < s_pendingDestroy.Count; i++)
			{
				KeyValuePair<Object, float> p = s_pendingDestroy[i];
				if (p.Value > Time.time + 1E-05f) continue;
				s_pendingDestroy.RemoveAt(i--);
				if (!Object.IsNull(p.Key)) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Component c) DestroyComponent(c, true);
			else obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			bool wasActive = go.activeInHierarchy;
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb) LifeCycle.OnDestroying(mb, wasActive);
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			Transform p = go.transform.m_Parent;
			if (p != null) p.m_Children.Remove(go.transform);
			go.transform.m_Parent = null;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool callbacks)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb && callbacks) LifeCycle.OnDestroying(mb, c.gameObject != null && c.gameObject.activeInHierarchy);
			c.m_Destroyed = true;
			if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
		}

		internal static void Clear()
		{
			s_pendingDestroy.Clear();
			foreach (GameObject go in objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null)
				{
					try { DestroyGameObject(go); }
					catch (Exception e) { Debug.LogException(e); }
				}
			foreach (GameObject go in objects) go.m_Destroyed = true;
			objects.Clear();
		}

		// ---- cloning ----

		internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)CreateInstance(original.GetType());
				// A non-GameObject object is copied with every field, private and non-serialized
				// ones too; Unity's Instantiate of such an object carries over only its serialized
				// fields.
				CopyFields(original, copy, new Dictionary<object, object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, false);
			Transform t = root.transform;
			if (parent != null) t.SetParent(parent, false);
			else
			{
				t.m_LocalPosition = srcGo.transform.position;
				t.m_LocalRotation = srcGo.transform.rotation;
			}
			if (setPose) { t.position = position; t.rotation = rotation; }
			// the copy is in the scene: register it, then wake it as the engine does on instantiation
			Register(root);
			if (root.activeInHierarchy) LifeCycle.Activate(root);
			return map.TryGetValue(original, out object result) ? (Object)result : root;
		}

		/// <summary>Puts the object and everything below it in the scene.</summary>
		internal static void Register(GameObject go)
		{
			go.m_InScene = true;
			objects.Add(go);
			foreach (Transform c in go.transform.m_Children) Register(c.gameObject);
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.m_Layer = src.m_Layer;
			go.m_Placeholder = src.m_Placeholder;
			go.m_PlaceholderDepth = src.m_PlaceholderDepth;
			go.m_MadeUp = src.m_MadeUp;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)CreateInstance(c.GetType());
				nc.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				go.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			return go;
		}

		internal static object CreateInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}

		/// <summary>Fields the engine would serialize: public or [SerializeField], not static/readonly/[NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!IsSerializableType(f.FieldType)) continue;
					yield return f;
				}
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
			return t.IsSerializable;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Component) || t == typeof(Behaviour)) continue;
					if (!all && (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !IsSerializableType(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
			Type t = v.GetType();
			// Nested classes deeper than six levels are shared with the original instead of
			// copied; Unity's serializer copies nested serialized data down to its own depth
			// limit.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 6) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (!t.IsSerializable || typeof(Delegate).IsAssignableFrom(t)) return v;
			// An object reached twice maps to a single copy, so references that were shared stay
			// shared; Unity's serializer, without SerializeReference, gives each field its own
			// copy of a plain class.
			if (map.TryGetValue(v, out object done)) return done;
			object copy = CreateInstance(t);
			map[v] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}

		// ---- placeholders (prefabs whose content is missing) ----

		/// <summary>Gives a component made on a placeholder object the references its prefab would have held.</summary>
		internal static void FillPlaceholderFields(Component c, int depth)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (v != null) continue;
				if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				// a reference to another object of the component's own kind (a target, a partner) is no part of its prefab
				else if (ft.IsAssignableFrom(c.GetType()) && typeof(MonoBehaviour).IsAssignableFrom(ft)) continue;
				// a behaviour the game adds at run time is no part of a prefab (GameObject.AddedAtRunTime)
				else if (GameObject.AddedAtRunTime(ft)) continue;
				else if (depth < 3 && (ft == typeof(GameObject) || ft == typeof(Transform) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))))
				{
					Transform child = c.transform.FindOrMakeChild(f.Name);
					if (child == null) continue;
					child.gameObject.m_PlaceholderDepth = Math.Max(child.gameObject.m_PlaceholderDepth, depth + 1);
					if (ft == typeof(GameObject)) f.SetValue(c, child.gameObject);
					else if (ft == typeof(Transform)) f.SetValue(c, child);
					else f.SetValue(c, child.gameObject.GetOrMakeComponent(ft, depth + 1));
				}
				else if (typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Object))
					f.SetValue(c, AssetStore.Blank(ft, f.Name));
				else if (!ft.IsValueType && !ft.IsAbstract && ft != typeof(string) && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft))
				{
					try { f.SetValue(c, CreateInstance(ft)); } catch (Exception) { }
				}
			}
		}

		/// <summary>Serialized arrays, lists and plain serializable classes of a new component are never null in the engine.</summary>
		internal static void InitSerializedContainers(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				// a plain [Serializable] class of the game's is made as the engine's serializer makes it
				else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft)
					&& ft.Assembly != typeof(object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
			}
		}
	}
}
