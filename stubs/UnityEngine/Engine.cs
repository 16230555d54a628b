// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug, PlayerPrefs, the
// inspector attributes and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Time advances a fixed 1/60 s each frame.</summary>
	public static class Time
	{
		internal const float FRAME = 1f / 60f;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return FRAME * timeScale; } }
		public static float unscaledDeltaTime { get { return FRAME; } }
		public static float fixedDeltaTime { get; set; } = FRAME;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This reads the simulated unscaled clock rather than the real clock Unity reads, so after
		/// 60 frames it is 1 s however long those frames took.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
		public static int frameCount { get; private set; }

		private static float s_LevelLoadTime;

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			unscaledTime += FRAME;
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
			unscaledTime = 0f;
			timeScale = 1f;
			s_LevelLoadTime = 0f;
		}

		internal static void LevelLoaded() { s_LevelLoadTime = time; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { ChineseSimplified = 40, ChineseTraditional = 41, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Spanish = 34, Unknown = 42 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>The game's target, so the game's own Android classes run.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// The value is stored only and frames keep their fixed length whatever it is. Unity paces
		/// frames to it.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }

		public static string dataPath { get { return Host.DataPath; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Host.DataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.Combine(Host.PersistentDataPath, "cache"); } }

		public static void Quit() { Host.QuitRequested = true; }

		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }

		/// <summary>
		/// The URL is only recorded with the host and never opened. Unity hands it to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) { Host.RecordDevice("Application.OpenURL(\"" + url + "\")"); }

		/// <summary>Writes an empty PNG file where Unity would write the screenshot.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			Host.RecordDevice("Application.CaptureScreenshot(\"" + filename + "\")");
		}
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
		void Log(object message);
		void LogWarning(string tag, object message);
		void LogError(string tag, object message);
		void LogException(Exception exception);
	}

	internal sealed class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public void Log(object message) { if (logEnabled) Host.WriteLog("Log", message); }
		public void LogWarning(string tag, object message) { if (logEnabled) Host.WriteLog("Warning", tag + ": " + message); }
		public void LogError(string tag, object message) { if (logEnabled) Host.WriteLog("Error", tag + ": " + message); }
		public void LogException(Exception exception) { if (logEnabled) Host.WriteLog("Exception", exception); }
	}

	public static class Debug
	{
		private static readonly ILogger s_Logger = new Logger();

		public static ILogger logger { get { return s_Logger; } }
		public static ILogger unityLogger { get { return s_Logger; } }

		/// <summary>A development build: the game's own Debug wrapper logs.</summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { s_Logger.Log(message); }
		/// <summary>
		/// The context object is dropped. Unity uses it to highlight that object in the Editor when
		/// the message is selected.
		/// </summary>
		public static void Log(object message, Object context) { s_Logger.Log(message); }
		public static void LogWarning(object message) { if (s_Logger.logEnabled) Host.WriteLog("Warning", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { if (s_Logger.logEnabled) Host.WriteLog("Error", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { s_Logger.LogException(exception); }
		/// <summary>
		/// Break and every DrawLine overload are empty here. Unity pauses the Editor on Break and
		/// draws the lines in the Scene view.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}

	/// <summary>Kept in memory as Unity does; Save writes them to PlayerPrefs.json under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> s_Values = new Dictionary<string, JsonElement>();

		private static string FilePath { get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			s_Values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
				: new Dictionary<string, JsonElement>();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Host.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
		}

		public static void SetString(string key, string value) { s_Values[key] = JsonSerializer.SerializeToElement(value ?? string.Empty); }
		public static void SetInt(string key, int value) { s_Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetFloat(string key, float value) { s_Values[key] = JsonSerializer.SerializeToElement(value); }

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			return s_Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static int GetInt(string key, int defaultValue = 0)
		{
			return s_Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return s_Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs. Unity also calls Awake and OnEnable on the new instance.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	#region Attributes

	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}

	public sealed class MultilineAttribute : PropertyAttribute
	{
		public MultilineAttribute() { }
		public MultilineAttribute(int lines) { }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	#endregion
}
