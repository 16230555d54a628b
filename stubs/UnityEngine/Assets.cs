// Stand-in for the Unity engine (UnityEngine): assets and their loading. Resources reads
// Assets/Resources/<path>.json into a ScriptableObject (JsonUtility's fields; "$type" names the
// class where the caller asks for a base type, and a field that holds an asset takes either an
// inline object or the Resources path of another file) and text files as TextAssets. Art that is
// not there (Sprite, Texture, AudioClip) comes back as a blank placeholder named after its path;
// a prefab comes back only if the host registered one. An asset bundle is a JSON file
// {"AssetBundle": {"<name>": {"$type": ..., fields...}}}; anything else is not a bundle and fails
// to load as Unity's does. WWW reads file paths from disk and http(s) through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		internal Texture2D() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		internal static void Clear() { s_Loaded.Clear(); }

		private static string Root { get { return Path.Combine(Host.DataPath, "Resources"); } }

		internal static bool IsArt(Type type)
		{
			return type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type) || type == typeof(AudioClip);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (s_Loaded.TryGetValue(key, out Object cached) && Object.IsAlive(cached)) return cached;
			Object loaded = Find(path, systemTypeInstance);
			if (loaded != null) s_Loaded[key] = loaded;
			return loaded;
		}

		private static Object Find(string path, Type type)
		{
			GameObject prefab = Host.FindPrefab(path);
			if (prefab != null && type.IsAssignableFrom(typeof(GameObject))) return prefab;

			string json = Path.Combine(Root, path + ".json");
			if (File.Exists(json) && type != typeof(GameObject))
			{
				if (typeof(TextAsset).IsAssignableFrom(type)) return new TextAsset(File.ReadAllBytes(json)) { name = Path.GetFileName(path) };
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(json)))
				{
					Object asset = ReadAsset(doc.RootElement, type);
					if (asset != null) asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new[] { ".txt", ".xml", ".bytes", ".csv" })
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			// Missing art comes back as a 1x1 placeholder named after its path. Unity's
			// Resources.Load returns null for a path it cannot find, so a caller that tests for
			// null never sees the missing case here.
			if (IsArt(type)) return Placeholder(type, Path.GetFileName(path));
			return null;
		}

		/// <summary>A blank stand-in for art that is not in the project.</summary>
		internal static Object Placeholder(Type type, string name)
		{
			Object art = type == typeof(Sprite)
				? Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f)
				: type == typeof(AudioClip) ? new AudioClip() : (Object)new Texture2D(1, 1);
			art.name = name;
			return art;
		}

		/// <summary>Reads an asset written as JSON: its "$type" or the asked type, then its fields.</summary>
		internal static Object ReadAsset(JsonElement json, Type type)
		{
			if (json.ValueKind == JsonValueKind.String) return Load(json.GetString(), type);
			if (json.ValueKind != JsonValueKind.Object) return null;
			if (json.TryGetProperty("$type", out JsonElement t))
			{
				Type named = FindType(t.GetString());
				if (named == null || !type.IsAssignableFrom(named)) return null;
				type = named;
			}
			if (IsArt(type)) return Placeholder(type, json.TryGetProperty("name", out JsonElement n) ? n.GetString() : type.Name);
			if (typeof(TextAsset).IsAssignableFrom(type)) return new TextAsset(json.TryGetProperty("text", out JsonElement text) ? text.GetString() : string.Empty);
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || type == typeof(ScriptableObject)) return null;
			ScriptableObject so = ScriptableObject.CreateInstance(type);
			Serialization.ReadInto(so, json, ReadAsset);
			return so;
		}

		internal static Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

		/// <summary>Every asset of the type in the folder; a single art file (a sprite sheet) gives itself.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				return Directory.GetFiles(dir)
					.Select(f => Path.Combine(path, Path.GetFileNameWithoutExtension(f)))
					.Distinct()
					.Select(p => Load(p, systemTypeInstance))
					.Where(o => o != null)
					.ToArray();
			}
			Object one = Load(path, systemTypeInstance);
			return one == null ? new Object[0] : new[] { one };
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			Host.AfterFrames(1, () => { request.asset = Load(path, type); request.isDone = true; });
			return request;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		/// <summary>The engine's built-in assets: a material gets a fresh one named so.</summary>
		public static T GetBuiltinResource<T>(string path) where T : Object
		{
			Object builtin = typeof(T) == typeof(Material) ? new Material(Shader.Find("Sprites/Default")) : Placeholder(typeof(T), path);
			builtin.name = path;
			return (T)builtin;
		}

		/// <summary>
		/// Nothing is freed and the operation is done at once. Unity unloads unreferenced assets
		/// over the following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}

	public class AssetBundle : Object
	{
		private Dictionary<string, JsonElement> m_Entries;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return Read(File.ReadAllBytes(path), path);
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return Read(binary, "memory");
		}

		internal static AssetBundle Read(byte[] bytes, string source)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(bytes))
				{
					if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("AssetBundle", out JsonElement entries)
						&& entries.ValueKind == JsonValueKind.Object)
					{
						return new AssetBundle { name = source, m_Entries = entries.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone()) };
					}
				}
			}
			catch (JsonException)
			{
			}
			Debug.LogError("Unable to read header from archive file: " + source);
			return null;
		}

		private Object Make(string name, Type type)
		{
			JsonElement e = m_Entries[name];
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$prefab", out JsonElement prefab))
			{
				GameObject go = Host.FindPrefab(prefab.GetString());
				return go != null && type.IsAssignableFrom(typeof(GameObject)) ? go : null;
			}
			Object asset = Resources.ReadAsset(e, type);
			if (asset != null) asset.name = name;
			return asset;
		}

		public Object LoadAsset(string name, Type type)
		{
			return m_Entries.ContainsKey(name) ? Make(name, type) : null;
		}

		public Object[] LoadAllAssets(Type type)
		{
			return m_Entries.Keys.Select(n => Make(n, type)).Where(o => o != null).ToArray();
		}

		/// <summary>
		/// Only the main asset comes back. Unity's version also returns the sub-assets stored with
		/// it, such as the sprites in a sheet.
		/// </summary>
		public Object[] LoadAssetWithSubAssets(string name)
		{
			Object asset = LoadAsset(name, typeof(Object));
			return asset == null ? null : new[] { asset };
		}

		/// <summary>
		/// The body is empty, so the entries stay readable and no loaded object is destroyed. Unity
		/// frees the bundle and, when the argument is true, also destroys the objects loaded from
		/// it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleManifest : Object { }

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly Task m_Task;
		private byte[] m_Bytes;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				m_Task = Task.Run(async () =>
				{
					try { m_Bytes = await s_Http.GetByteArrayAsync(url); }
					catch (Exception e) { error = e.Message; }
				});
				return;
			}
			string path = url;
			foreach (string scheme in new[] { "jar:file://", "file://" })
			{
				if (path.StartsWith(scheme)) path = path.Substring(scheme.Length);
			}
			if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return m_Task == null || m_Task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public byte[] bytes { get { Wait(); return m_Bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public AssetBundle assetBundle
		{
			get { return m_Bytes == null ? null : AssetBundle.Read(bytes, url); }
		}

		/// <summary>
		/// Neither audioClip nor texture below decodes the downloaded bytes: any successful
		/// download gives a blank placeholder named after the URL. Unity builds the clip or texture
		/// from the data.
		/// </summary>
		public AudioClip audioClip
		{
			get { return m_Bytes == null ? null : (AudioClip)Resources.Placeholder(typeof(AudioClip), Path.GetFileNameWithoutExtension(url)); }
		}

		public Texture2D texture
		{
			get { return m_Bytes == null ? null : (Texture2D)Resources.Placeholder(typeof(Texture2D), Path.GetFileNameWithoutExtension(url)); }
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

		private void Wait() { m_Task?.Wait(); }

		/// <summary>
		/// The body is empty. Unity's Dispose aborts an unfinished download and frees the request.
		/// </summary>
		public void Dispose() { }
	}
}
