// The engine's stand-in (UnityEngine): assets. Prefabs, art, sounds, fonts and asset bundles are engine assets that are
// not here: Resources and AssetBundle hand out blank placeholders of the requested type; a TextAsset comes from
// StreamingAssets when a file of that path or name (.txt/.xml/.json/.bytes/.csv, in any folder there) exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public TextAsset() { }

		public string text { get { return Decode(m_Bytes); } }

		/// <summary>UTF-8 text, without its byte order mark (TextAsset.text and WWW.text).</summary>
		internal static string Decode(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}

		public byte[] bytes { get { return m_Bytes; } }

		public override string ToString() { return text; }
	}





	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}




	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Fixed at 2000 for every shader in this stub, unlike Unity, where it comes from the
		/// shader's Queue tag.
		/// </summary>
		public int renderQueue { get { return 2000; } }

		/// <summary>Every shader name is found (shaders are engine assets).</summary>
		public static Shader Find(string name)
		{
			// Unity's Shader.Find gives null for a name it cannot find, but this stub makes a new
			// shader for that name and caches it.
			if (name == null) return null;
			if (!s_shaders.TryGetValue(name, out Shader s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}

	}

	/// <summary>Keeps the values set on it.</summary>
	public class Material : Object
	{
		internal readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; renderQueue = -1; }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}
		public Material(string contents) { shader = Shader.Find(contents); renderQueue = -1; }

		public Shader shader { get; set; }
		public int renderQueue { get; set; }

		T Get<T>(string key, T def) { return key != null && m_Props.TryGetValue(key, out object v) && v is T t ? t : def; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
		public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_ST_offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST_offset", Vector2.zero); }
	}

	public sealed class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public MaterialPropertyBlock() { }

		internal void CopyFrom(MaterialPropertyBlock o) { m_Props.Clear(); foreach (KeyValuePair<string, object> kv in o.m_Props) m_Props[kv.Key] = kv.Value; }

		public void AddColor(string name, Color value) { m_Props[name] = (Vector4)value; }
		public void AddFloat(string name, float value) { m_Props[name] = value; }
		public void AddTexture(string name, Texture value) { m_Props[name] = value; }
		public void AddVector(string name, Vector4 value) { m_Props[name] = value; }
		public void SetColor(string name, Color value) { AddColor(name, value); }
		public void SetFloat(string name, float value) { AddFloat(name, value); }
		public Vector4 GetVector(string name) { return m_Props.TryGetValue(name, out object v) && v is Vector4 f ? f : Vector4.zero; }
		public Texture GetTexture(string name) { return m_Props.TryGetValue(name, out object v) ? v as Texture : null; }
		public void Clear() { m_Props.Clear(); }
	}


	public sealed class Font : Object
	{
	}





	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return AssetStore.Load(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return AssetStore.Load(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return AssetStore.Load(path, typeof(T)) as T; }
		/// <summary>
		/// The asset is loaded before the request is returned in this stub, unlike Unity, where it
		/// arrives over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
		/// <summary>The folder's content is not here: an empty array.</summary>
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return (Object[])Array.CreateInstance(systemTypeInstance, 0); }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static T GetBuiltinResource<T>(string path) where T : Object { return (T)AssetStore.Blank(typeof(T), path); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return SceneGraph.FindAll(typeof(T), true).ConvertAll(o => (T)o).ToArray(); }
		/// <summary>
		/// Frees nothing and keeps the cache in this stub, unlike Unity, which unloads assets that
		/// are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>A placeholder bundle: it holds (a blank of) every asset asked of it.</summary>
	public sealed class AssetBundle : Object
	{

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = CreateFromMemoryImmediate(binary) }; }
		/// <summary>
		/// The bytes are ignored in this stub, unlike Unity, which reads the bundle from them.
		/// </summary>
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle { name = "bundle" }; }

		/// <summary>
		/// True for any name in this stub, unlike Unity, which answers true only for assets that
		/// are in the bundle.
		/// </summary>
		public bool Contains(string name) { return true; }
		public Object Load(string name) { return AssetStore.Load(name, null); }
		public Object Load(string name, Type type) { return AssetStore.Load(name, type); }
		public T Load<T>(string name) where T : Object { return (T)AssetStore.Load(name, typeof(T)); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
		public Object LoadAsset(string name) { return Load(name); }
		public Object LoadAsset(string name, Type type) { return Load(name, type); }
		public T LoadAsset<T>(string name) where T : Object { return Load<T>(name); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAsync(name, typeof(T)); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which unloads the bundle and, when asked, its
		/// loaded objects.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	/// <summary>Placeholders for assets (cached per name and type, as the engine hands out one asset object).</summary>
	internal static class AssetStore
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_textExt = { "", ".txt", ".xml", ".json", ".bytes", ".csv" };

		internal static string FindStreamingFile(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string root = Application.streamingAssetsPath;
			foreach (string ext in s_textExt)
			{
				string f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return f;
			}
			// a bundle's or Resources' text asset is found by its name in any folder under StreamingAssets
			string name = Path.GetFileName(path);
			if (name.Length == 0 || !Directory.Exists(root)) return null;
			foreach (string ext in s_textExt)
				foreach (string f in Directory.EnumerateFiles(root, name + ext, SearchOption.AllDirectories))
					return f;
			return null;
		}

		internal static Object Load(string path, Type type)
		{
			if (path == null) return null;
			if (type == typeof(Object)) type = null;
			string key = path + "|" + (type == null ? "" : type.FullName);
			if (s_cache.TryGetValue(key, out Object o) && !Object.IsNull(o)) return o;
			if (type == null || type == typeof(TextAsset))
			{
				string f = FindStreamingFile(path);
				if (f != null) o = new TextAsset { name = Path.GetFileNameWithoutExtension(f), m_Bytes = File.ReadAllBytes(f) };
			}
			// With no file found, a blank of the asked type (a GameObject when no type is given)
			// is returned, where Unity's Resources.Load gives null for a path that is not under
			// Resources.
			if (o == null) o = Blank(type ?? typeof(GameObject), path);
			if (o != null) s_cache[key] = o;
			return o;
		}

		internal static Object Blank(Type type, string path)
		{
			string name = path == null ? "" : path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) return GameObject.MakePlaceholder(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = GameObject.MakePlaceholder(name);
				return type.IsAbstract ? null : go.GetOrMakeComponent(type, 0);
			}
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type == typeof(Shader)) return Shader.Find(name);
			if (type == typeof(Texture)) return new Texture { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			Object o;
			try { o = (Object)SceneGraph.CreateInstance(type); }
			catch (Exception) { return null; }
			o.name = name;
			return o;
		}

		internal static void Reset() { s_cache.Clear(); }
	}
}
