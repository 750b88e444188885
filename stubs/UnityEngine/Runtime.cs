// Stand-in for Unity's runtime statics: Time, Input, Application, PlayerPrefs, Debug, Screen, SystemInfo, and the
// serialization attributes. The host (the start, or a test) drives Time and Input; PlayerPrefs and
// Application.persistentDataPath live in the folder that the GAME_SAVE_DIR setting names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// These arguments are discarded, while Unity's RangeAttribute keeps them in its min and max
	/// fields; the text and size arguments of the attributes below are discarded too.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type a) { m_Type0 = a; }
		public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
		public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
	}
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// This counts fixed frame steps, not real elapsed time as in Unity, so it does not move
		/// between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - s_level_load_time; } }
		/// <summary>
		/// Unity smooths deltaTime over recent frames; here it is just the last deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedTime { get { return time; } }
		public static float fixedDeltaTime { get; set; } = Engine.FRAME_STEP;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		static float s_level_load_time;

		internal static void advance()
		{
			frameCount++;
			// Each frame lasts exactly Engine.FRAME_STEP instead of the measured frame time Unity
			// uses, so maximumDeltaTime is never applied.
			unscaledDeltaTime = Engine.FRAME_STEP;
			unscaledTime += unscaledDeltaTime;
			deltaTime = Engine.FRAME_STEP * timeScale;
			time += deltaTime;
		}
		internal static void on_level_loaded() { s_level_load_time = time; }
		internal static void reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; s_level_load_time = 0f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static partial class Input
	{
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_next_down = new HashSet<KeyCode>(), s_next_up = new HashSet<KeyCode>();
		static List<Touch> s_touches = new List<Touch>(), s_next_touches = new List<Touch>();
		static Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int i) { return s_touches[i]; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKey(string key) { return GetKey(parse(key)); }
		public static bool GetKeyDown(string key) { return GetKeyDown(parse(key)); }
		public static bool GetKeyUp(string key) { return GetKeyUp(parse(key)); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		public static bool GetButton(string name) { return GetAxis(name) != 0f; }
		/// <summary>
		/// This is always false here, unlike Unity, which reports the frame a virtual button went
		/// down; GetButtonUp is likewise always false.
		/// </summary>
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButtonUp(string name) { return false; }
		public static float GetAxis(string name) { float v; return s_axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static void ResetInputAxes() { s_axes.Clear(); }

		static KeyCode parse(string key)
		{
			KeyCode k;
			if (Enum.TryParse(key, true, out k)) return k;
			switch (key) { case "escape": return KeyCode.Escape; case "return": case "enter": return KeyCode.Return; case "space": return KeyCode.Space; }
			// An unknown name maps to KeyCode.None, so the query returns false, where Unity throws
			// an ArgumentException.
			return KeyCode.None;
		}

		// The host's part: the device feeds its input here; it is seen from the next frame on.
		public static void press_key(KeyCode key) { s_next_down.Add(key); s_next_up.Add(key); }
		public static void hold_key(KeyCode key, bool held) { if (held) s_next_down.Add(key); else s_next_up.Add(key); }
		public static void set_axis(string name, float value) { s_axes[name] = value; }
		public static void add_touch(Touch touch) { s_next_touches.Add(touch); }

		internal static void begin_frame_events()
		{
			foreach (KeyCode k in s_next_down) { s_down.Add(k); s_held.Add(k); }
			s_next_down.Clear();
			s_touches.Clear(); s_touches.AddRange(s_next_touches); s_next_touches.Clear();
		}
		internal static void end_frame()
		{
			s_down.Clear();
			s_up.Clear();
			foreach (KeyCode k in s_next_up) { if (s_held.Remove(k)) s_up.Add(k); }
			s_next_up.RemoveWhere(k => s_up.Contains(k));
		}
		internal static void reset() { s_held.Clear(); s_down.Clear(); s_up.Clear(); s_next_down.Clear(); s_next_up.Clear(); s_touches.Clear(); s_next_touches.Clear(); s_axes.Clear(); mousePosition = Vector3.zero; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, Chinese = 6, ChineseSimplified = 40, ChineseTraditional = 41, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 43 }
	public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }

	public static partial class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		/// <summary>
		/// This is fixed to Android, with isEditor false and isMobilePlatform true, while Unity
		/// reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "com.game.claw";
		public static string identifier { get { return bundleIdentifier; } }
		public static string productName { get; set; } = "Game";
		public static string unityVersion { get { return "stand-in"; } }
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		/// <summary>
		/// Unity gives a separate cache folder; here the cache and the save folder are the same.
		/// </summary>
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static int loadedLevel { get { return Engine.scene_index(Engine.LoadedScene); } }
		/// <summary>
		/// This is a fixed count, not the number of scenes in the build as in Unity.
		/// </summary>
		public static int levelCount { get { return 64; } }
		public static bool isLoadingLevel { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();

		public static void LoadLevel(string name) { Engine.request_scene(name); }
		public static void LoadLevel(int index) { LoadLevel(Engine.scene_name(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.request_scene(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.scene_name(index)); }
		/// <summary>
		/// The URL is only recorded in OpenedUrls and logged, not opened as Unity would.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// No file is written here, unlike Unity, which saves a PNG.
		/// </summary>
		public static void CaptureScreenshot(string file) { }
		public static void CaptureScreenshot(string file, int size) { }
		public static void Quit()
		{
			// Instead of ending the process as Unity does, Quit raises Engine.QuitRequested after
			// the broadcast and save, and a repeated call does nothing.
			if (Engine.QuitRequested) return;
			Engine.broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
		public delegate void LogCallback(string condition, string stack_trace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Handlers get an empty stack trace, where Unity supplies one.
		/// </summary>
		internal static void raise_log(string message, LogType type) { if (logMessageReceived != null) logMessageReceived(message, "", type); }
		public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static partial class Debug
	{
		public static bool isDebugBuild { get; set; } = false;
		public static bool developerConsoleVisible { get; set; }
		public static void Log(object message) { write("", message, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { write("Warning: ", message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { write("Error: ", message, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { write("Exception: ", e, LogType.Exception); }
		public static void LogException(Exception e, Object context) { LogException(e); }
		/// <summary>
		/// Unity logs a failed assertion with LogType.Assert; here it goes out as an error.
		/// </summary>
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
		public static void Break() { }
		static void write(string prefix, object message, LogType type)
		{
			// The prefix becomes part of the text handed to logMessageReceived, whereas Unity
			// passes the bare message and gives the level only through LogType.
			string text = prefix + (message ?? "Null");
			Console.WriteLine(text);
			Application.raise_log(text, type);
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public partial struct Resolution { public int width { get; set; } public int height { get; set; } public int refreshRate { get; set; } }

	public static partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static partial class SystemInfo
	{
		/// <summary>
		/// Every SystemInfo value here is a fixed constant, while Unity reads them from the device.
		/// </summary>
		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef"; } }
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static string processorType { get { return "ARM64"; } }
		public static int processorCount { get { return 4; } }
		public static string graphicsDeviceName { get { return "stand-in"; } }
		public static bool supportsVibration { get { return true; } }
	}

	// PlayerPrefs kept in a file in the save folder.
	public static partial class PlayerPrefs
	{
		const string FILE_NAME = "playerprefs.txt";
		static Dictionary<string, string> s_values;

		static string path { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }
		static Dictionary<string, string> values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return s_values;
			}
		}

		public static void SetInt(string key, int value) { values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = "s" + value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int default_value)
		{
			string v; int r;
			return values.TryGetValue(key, out v) && v[0] == 'i' && int.TryParse(v.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : default_value;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float default_value)
		{
			string v; float r;
			return values.TryGetValue(key, out v) && v[0] == 'f' && float.TryParse(v.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : default_value;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string default_value) { string v; return values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : default_value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save()
		{
			// Unity keeps prefs in the platform's own store and saves them on quit by itself; here
			// the file changes only when Save runs, which Application.Quit calls, and it is
			// rewritten whole.
			File.WriteAllLines(path, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}
		// The host's part: forget what is in memory, so the next read comes from the file.
		public static void reload() { s_values = null; }
	}
}
