// Stand-in for Unity's Resources, TextAsset, WWW and WWWForm. Text assets come from the data files shipped under
// src/Resources (copied beside the program); any other asset that no file backs is a blank placeholder: a prefab is a
// GameObject named after the last part of its path, carrying the game's component of that name where there is one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		byte[] m_bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public partial class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

	public static partial class Resources
	{
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static Dictionary<string, Type> s_component_types;

		public static string Root
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
			}
		}

		static Dictionary<string, Object> s_added = new Dictionary<string, Object>();

		internal static void clear_cache() { s_cache.Clear(); s_added.Clear(); }

		// The host's part: an asset that the project's asset files would hold, made in code (a prefab with its parts).
		public static void add(string path, Object asset) { s_added[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object added;
			if (s_added.TryGetValue(path, out added) && added != null)
			{
				if (type.IsInstanceOfType(added)) return added;
				if (added is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)added).GetComponent(type);
			}
			string key = path + "|" + type.FullName;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;
			Object asset = create(path, type);
			if (asset != null) s_cache[key] = asset;
			return asset;
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		/// <summary>
		/// The asset is loaded at once and the request is already done when returned, unlike Unity,
		/// which loads in the background and completes the request later.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true }; }
		/// <summary>
		/// With no type given, this stub loads only text assets, unlike Unity, where LoadAll(path)
		/// returns every asset in the folder whatever its type; any non-text type gives an empty
		/// array below.
		/// </summary>
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(TextAsset)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!typeof(TextAsset).IsAssignableFrom(type) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f).Select(f => (Object)new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f))).ToArray();
		}
		/// <summary>
		/// Nothing is unloaded in this stub, and the operation is done at once, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		public static void UnloadAsset(Object asset) { }

		static string file_for(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
		}

		public static Type find_component_type(string name)
		{
			if (s_component_types == null)
			{
				s_component_types = new Dictionary<string, Type>();
				// The game's assembly beside the program may not be loaded yet.
				var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					if (!loaded.Contains(Path.GetFileNameWithoutExtension(dll)))
						try { System.Reflection.Assembly.LoadFrom(dll); } catch (Exception) { }
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); } catch { continue; }
					foreach (Type t in types)
						if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType && !s_component_types.ContainsKey(t.Name))
							s_component_types[t.Name] = t;
				}
			}
			Type found;
			return s_component_types.TryGetValue(name, out found) ? found : null;
		}

		static Object create(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
			{
				string file = file_for(path);
				if (file != null) return new TextAsset(File.ReadAllBytes(file), name);
				if (type != typeof(Object)) { Debug.LogWarning("Resources: no data file for " + path); return null; }
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Type named = find_component_type(name);
				GameObject prefab = make_prefab(name, named);
				if (!typeof(Component).IsAssignableFrom(type)) return prefab;
				Component c = prefab.GetComponent(type);
				if (c == null && !type.IsAbstract) { Engine.s_building_asset = true; try { c = prefab.AddComponent(type); Placeholders.fill(c, 0); } finally { Engine.s_building_asset = false; } }
				return c;
			}
			if (type.IsAbstract) return null;
			Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// A blank prefab: not in the scene, it gets no messages until it is instantiated.
		public static GameObject make_prefab(string name, Type component)
		{
			bool was = Engine.s_building_asset;
			Engine.s_building_asset = true;
			try
			{
				GameObject go = new GameObject(name);
				if (component != null) Placeholders.fill(go.AddComponent(component), 0);
				return go;
			}
			finally { Engine.s_building_asset = was; }
		}
	}

	public sealed partial class WWWForm
	{
		List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
	}

	// A real HTTP request, run in the background; the game polls isDone or yields on it.
	public partial class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		Task m_task;
		public string url { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Only 0 or 1 is reported in this stub, unlike Unity's WWW, which reports the download's
		/// fraction as it goes.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] post_data) : this(url, post_data, null) { }
		public WWW(string url, byte[] post_data, Dictionary<string, string> headers)
		{
			this.url = url;
			m_task = Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage request = new HttpRequestMessage(post_data == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (post_data != null) request.Content = new ByteArrayContent(post_data);
					if (headers != null)
						foreach (var h in headers)
							if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					HttpResponseMessage response = await s_client.SendAsync(request);
					bytes = await response.Content.ReadAsByteArrayAsync();
					responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
			});
		}
		// The host's part: waits for the answer (a test or the start may block on it).
		public bool wait(int milliseconds) { return m_task.Wait(milliseconds); }
		/// <summary>
		/// In this stub Dispose does nothing and the request runs to its end, unlike Unity, which
		/// aborts an unfinished request on Dispose.
		/// </summary>
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
