// The engine's stand-in (UnityEngine): built-in components (camera with real projection maths, renderers, colliders
// with ray tests, physics queries, audio, animation, particles). Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f;

		public static Camera main
		{
			get
			{
				Camera best = null;
				foreach (Camera c in allCameras)
					if (c.CompareTag("MainCamera") && (best == null || c.depth < best.depth)) best = c;
				return best;
			}
		}

		/// <summary>
		/// Gives the first enabled camera at any time in this stub, unlike Unity, where current is
		/// the camera now rendering and is null outside rendering.
		/// </summary>
		public static Camera current { get { Camera[] a = allCameras; return a.Length > 0 ? a[0] : null; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Object o in SceneGraph.FindAll(typeof(Camera), false))
					if (((Camera)o).enabled) r.Add((Camera)o);
				return r.ToArray();
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float aspect
		{
			get { if (m_Aspect > 0f) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
			set { m_Aspect = value; }
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

		float HalfHeightAt(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		/// <summary>Viewport point: x, y in 0..1 over the camera's rect, z = distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
			float d = -v.z;
			float hh = orthographic ? orthographicSize : (Math.Abs(d) > 1E-06f ? HalfHeightAt(d) : 1E-06f);
			return new Vector3(v.x / (hh * aspect) * 0.5f + 0.5f, v.y / hh * 0.5f + 0.5f, d);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float d = position.z, hh = HalfHeightAt(d);
			Vector3 v = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, -d);
			return cameraToWorldMatrix.MultiplyPoint3x4(v);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

	}


	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;
		MaterialPropertyBlock m_Block;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// True whenever the renderer is enabled and active in this stub, unlike Unity, where some
		/// camera must also see it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		/// <summary>
		/// A box at the position and sized by lossyScale in this stub, unlike Unity, whose bounds
		/// enclose the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		/// <summary>The renderer's own copy of its material (made on first access, as the engine does).</summary>
		public Material material
		{
			get
			{
				Instance();
				if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) { name = name + " (Instance)" } };
				return m_Materials[0];
			}
			set { sharedMaterial = value; m_Instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = value ?? new Material[0]; m_Instanced = true; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value ?? new Material[0]; }
		}

		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}





	// ---- physics ----


	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>Local-space box that the collider tests against.</summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds
		{
			get
			{
				Bounds lb = LocalBox;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = m.MultiplyPoint3x4(lb.center), e = lb.extents;
				Bounds b = new Bounds(c, Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return Vector3.Max(b.min, Vector3.Min(b.max, position));
		}

		/// <summary>Ray test against the collider's box in its own space.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Matrix4x4 w2l = transform.worldToLocalMatrix, l2w = transform.localToWorldMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			Bounds lb = LocalBox;
			Vector3 mn = lb.min, mx = lb.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			if (!Physics.ClipToBox(o, d, mn, mx, ref tmin, ref tmax, ref axis)) return false;
			if (tmax < 0f) return false;
			// A ray that starts inside the box hits at its origin with distance 0 here, so
			// Physics.Raycast reports it too, unlike Unity, whose raycasts do not detect a
			// collider that contains the ray's origin.
			float tl = tmin >= 0f ? tmin : 0f;
			Vector3 lp = o + d * tl;
			Vector3 wp = l2w.MultiplyPoint3x4(lp);
			float dist = Vector3.Distance(ray.origin, wp);
			if (dist > maxDistance) return false;
			Vector3 ln = Vector3.zero;
			ln[axis] = d[axis] > 0f ? -1f : 1f;
			hitInfo.point = wp;
			hitInfo.normal = l2w.MultiplyVector(ln).normalized;
			hitInfo.distance = dist;
			hitInfo.m_Collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Bounds LocalBox
		{
			get { Vector3 s = Vector3.one * radius * 2f; s[direction] = Math.Max(height, radius * 2f); return new Bounds(center, s); }
		}
	}

	/// <summary>
	/// Tested as the base class's unit box in this stub, unlike Unity, which tests the mesh itself.
	/// </summary>
	public class MeshCollider : Collider
	{
	}







	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	/// <summary>Queries against the colliders of active objects (boxes; spheres and capsules tested as their boxes, and so is a query's sphere).</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object o in SceneGraph.FindAll(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
			}
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> r = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
				if (c.Raycast(ray, out RaycastHit h, maxDistance)) r.Add(h);
			// Hits are sorted nearest first here, while Unity's RaycastAll returns them in no set
			// order.
			r.Sort((a, b) => a.distance.CompareTo(b.distance));
			return r.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray, maxDistance, layerMask).Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), maxDistance, layerMask);
		}

		/// <summary>
		/// Sweeps a sphere: each collider's world box grown by the radius is tested against the ray. As the engine's sweep, a
		/// collider that the sphere already overlaps where it starts (what OverlapSphere finds there) is reported at distance
		/// 0, its normal against the sweep and its point the zero vector.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> r = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				b.Expand(radius * 2f);
				if (!RayBox(ray, b, out float t, out Vector3 n) || t > maxDistance) continue;
				RaycastHit h = new RaycastHit { point = b.Contains(ray.origin) ? Vector3.zero : ray.GetPoint(t), normal = n, distance = t };
				h.m_Collider = c;
				r.Add(h);
			}
			r.Sort((a, b) => a.distance.CompareTo(b.distance));
			return r.ToArray();
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return SphereCastAll(new Ray(origin, direction), radius, maxDistance, layerMask);
		}

		static bool RayBox(Ray ray, Bounds b, out float dist, out Vector3 normal)
		{
			Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
			float tmin = 0f, tmax = float.PositiveInfinity;
			int axis = -1;
			dist = 0f;
			normal = -d;
			if (!ClipToBox(o, d, mn, mx, ref tmin, ref tmax, ref axis)) return false;
			dist = tmin;
			if (axis >= 0) { normal = Vector3.zero; normal[axis] = d[axis] > 0f ? -1f : 1f; }
			return true;
		}

		/// <summary>
		/// Slab test of the ray o + t*d against the box mn..mx: narrows [tmin, tmax] to where the ray is inside it
		/// (false when it never is); axis becomes the axis whose entry last raised tmin.
		/// </summary>
		internal static bool ClipToBox(Vector3 o, Vector3 d, Vector3 mn, Vector3 mx, ref float tmin, ref float tmax, ref int axis)
		{
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			return true;
		}

		/// <summary>Colliders whose world box the sphere, tested as its box (as SphereCastAll sweeps it), meets.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> r = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				b.Expand(radius * 2f);
				if (b.Contains(position)) r.Add(c);
			}
			return r.ToArray();
		}

	}

	/// <summary>Layers 0-7 have the engine's built-in names; any other name gets the next free user layer (8-31) when first asked.</summary>
	public struct LayerMask
	{
		static readonly string[] s_names = new string[32];
		int m_Mask;

		static LayerMask()
		{
			s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI";
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < 32; i++)
				if (s_names[i] == layerName) return i;
			// An unknown name takes a free user layer in this stub, unlike Unity, which returns -1
			// for it.
			for (int i = 8; i < 32; i++)
				if (s_names[i] == null) { s_names[i] = layerName; return i; }
			return -1;
		}

	}

	// ---- audio ----

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
		public bool isReadyToPlay { get { return true; } }
	}

	/// <summary>Nothing is heard: a clip "plays" for its length.</summary>
	public sealed class AudioSource : Behaviour
	{
		float m_StartTime = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float time
		{
			// Keeps growing past the clip's end, and reads negative before a PlayDelayed start,
			// unlike Unity, where time stays within the clip.
			get { return m_StartTime < 0f ? 0f : Time.time - m_StartTime; }
			set { m_StartTime = Time.time - value; }
		}
		public void Play() { m_StartTime = Time.time; }
		/// <summary>
		/// The delay is ignored in this stub, unlike Unity, which waits that many samples before
		/// starting.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { m_StartTime = Time.time + delay; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_StartTime = -1f; }
		/// <summary>
		/// Resets time to 0 in this stub, unlike Unity, which keeps the position so playback
		/// resumes from it.
		/// </summary>
		public void Pause() { m_StartTime = -1f; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// ---- animation ----






	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}


	/// <summary>A reference the engine tracks: true while it is there.</summary>
	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
		public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
		public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	/// <summary>A clip's state; it lasts its clip's length (0 for the blank clips of placeholders).</summary>
	public sealed class AnimationState : TrackedReference
	{
		internal float m_StartTime = -1f;

		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }

		internal bool Playing
		{
			get
			{
				if (m_StartTime < 0f) return false;
				float len = Math.Abs(speed) > 1E-06f ? length / Math.Abs(speed) : float.PositiveInfinity;
				if (Time.time - m_StartTime < len) { time = (Time.time - m_StartTime) * speed; return true; }
				m_StartTime = -1f;
				enabled = false;
				time = length;
				return false;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				foreach (AnimationState s in m_States)
					if (s.name == name) return s;
				// the clips are assets: on a placeholder (a prefab whose content is missing) every clip asked for is there
				if (gameObject != null && !gameObject.m_Placeholder) return null;
				AnimationState ns = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				m_States.Add(ns);
				return ns;
			}
		}

		public bool IsPlaying(string name) { foreach (AnimationState s in m_States) if (s.name == name) return s.Playing; return false; }

		public bool Play() { return clip != null ? Play(clip.name) : (m_States.Count > 0 && Play(m_States[0].name)); }
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			// Every state is stopped, whatever its layer, unlike Unity's default, which stops only
			// states on the same layer.
			foreach (AnimationState s in m_States) s.m_StartTime = -1f;
			st.enabled = true;
			st.weight = 1f;
			st.time = 0f;
			st.m_StartTime = Time.time;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade is ignored and the clip starts at full weight at once, unlike Unity, which
		/// blends over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_States) { s.m_StartTime = -1f; s.enabled = false; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.m_StartTime = -1f; s.enabled = false; } }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which applies the current states to the object.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal bool m_Any;
		internal float m_NormalizedTime;

		/// <summary>On a placeholder's animator (its controller is missing) every state asked about is the current one, at its end.</summary>
		public bool IsName(string name) { return m_Any || (m_Name != null && (m_Name == name || m_Name.EndsWith("." + name) || name.EndsWith("." + m_Name))); }
		public int nameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	/// <summary>
	/// Keeps its parameters. The controller is a missing asset: a played state is at its end at once (normalizedTime 1),
	/// and on a placeholder (a prefab whose content is missing) every state asked about by IsName is the current one.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		string m_State = "";

		public bool applyRootMotion { get; set; }
		public float speed { get; set; } = 1f;

		public static int StringToHash(string name)
		{
			// CRC-32 of the name, as a hash that stays the same between runs
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		T Get<T>(int id) { return m_Params.TryGetValue(id, out object v) && v is T t ? t : default(T); }

		public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		/// <summary>
		/// Damping is ignored and the value is set at once, unlike Unity, which moves it toward the
		/// value over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		/// <summary>
		/// The trigger stays set in this stub, unlike Unity, which resets it when a transition uses
		/// it.
		/// </summary>
		public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_Params[id] = true; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName ?? ""; }
		/// <summary>
		/// The hash is kept as its digits, so IsName with that state's name matches only on
		/// placeholders in this stub, unlike Unity.
		/// </summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { m_State = stateNameHash.ToString(); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Name = m_State, m_Any = gameObject != null && gameObject.m_Placeholder, m_NormalizedTime = 1f };
		}
		public void Update(float deltaTime) { }
	}



	/// <summary>No particles: a played system is alive for its duration (looping ones until stopped).</summary>
	public sealed class ParticleSystem : Component
	{
		float m_StartTime = -1f;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float time { get { return m_StartTime < 0f ? 0f : Time.time - m_StartTime; } set { m_StartTime = Time.time - value; } }
		/// <summary>
		/// Plays only this system in this stub, unlike Unity's Play(), which by default also plays
		/// the children.
		/// </summary>
		public void Play() { m_StartTime = Time.time; }
		public void Play(bool withChildren) { Play(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(); }
		/// <summary>
		/// Stops only this system in this stub, unlike Unity's Stop(), which by default also stops
		/// the children.
		/// </summary>
		public void Stop() { m_StartTime = -1f; }
		public void Stop(bool withChildren) { Stop(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(); }
		public void Pause() { }
		public void Pause(bool withChildren) { }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}
}
