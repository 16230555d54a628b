// Stand-in for the Unity engine: the host-facing side that is not Unity's. The player and the
// tests use it to set the data and save folders, run frames, register scenes and prefabs, and
// read the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		private static readonly List<string> s_Log = new List<string>();
		private static readonly List<string> s_DeviceCalls = new List<string>();
		private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		private static readonly List<KeyValuePair<int, Action>> s_Scheduled = new List<KeyValuePair<int, Action>>();
		private static string s_DataPath;
		private static string s_PersistentDataPath;

		/// <summary>Application.dataPath: the project's Assets folder unless set.</summary>
		public static string DataPath
		{
			get { return s_DataPath ?? (s_DataPath = FindAssets()); }
			set { s_DataPath = value; }
		}

		/// <summary>Application.persistentDataPath, where PlayerPrefs are kept.</summary>
		public static string PersistentDataPath
		{
			get { return s_PersistentDataPath ?? (s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId)); }
		}

		/// <summary>Log lines ("Log: ...", "Warning: ...", "Error: ...", "Exception: ...").</summary>
		public static IReadOnlyList<string> Log { get { return s_Log; } }

		/// <summary>Calls the game made on the device (Java bridge, URLs opened, movies, screenshots).</summary>
		public static IReadOnlyList<string> DeviceCalls { get { return s_DeviceCalls; } }

		internal static void RecordDevice(string call)
		{
			s_DeviceCalls.Add(call);
			if (EchoLog) Console.WriteLine("Device: " + call);
		}

		/// <summary>When set, each log line and device call is also written to standard output.</summary>
		public static bool EchoLog { get; set; }

		public static bool QuitRequested { get; internal set; }

		/// <summary>Application.internetReachability.</summary>
		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The screen's size in pixels (640x1136 unless set).</summary>
		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		#region Input

		/// <summary>A finger (and the simulated mouse) goes down at a screen point in the next frame.</summary>
		public static void PointerDown(Vector2 position) { Input.Queue(() => Input.Pointer(position, TouchPhase.Began)); }
		public static void PointerMove(Vector2 position) { Input.Queue(() => Input.Pointer(position, TouchPhase.Moved)); }
		public static void PointerUp(Vector2 position) { Input.Queue(() => Input.Pointer(position, TouchPhase.Ended)); }
		public static void KeyDown(KeyCode key) { Input.Queue(() => Input.Key(key, true)); }
		public static void KeyUp(KeyCode key) { Input.Queue(() => Input.Key(key, false)); }

		/// <summary>Down in one frame, up in the next.</summary>
		public static void Tap(Vector2 position)
		{
			PointerDown(position);
			Step();
			PointerUp(position);
			Step();
		}

		public static void PressKey(KeyCode key)
		{
			KeyDown(key);
			Step();
			KeyUp(key);
			Step();
		}

		/// <summary>
		/// Presses a UI Button or Toggle on the active object of that name (or path, as
		/// GameObject.Find takes it), or on the N-th (from 1) shown control of that name in the
		/// scene's order, as the event system does: not while the event system is disabled or the
		/// control is not interactable. False when nothing took the press.
		/// </summary>
		public static bool PressButton(string objectName, int index = 0)
		{
			GameObject go = index <= 0 ? GameObject.Find(objectName)
				: World.ActiveObjects().Where(g => g.name == objectName && g.GetComponent<UnityEngine.UI.Selectable>() != null).ElementAtOrDefault(index - 1);
			UnityEngine.UI.Selectable control = go == null ? null : go.GetComponent<UnityEngine.UI.Selectable>();
			UnityEngine.EventSystems.EventSystem es = UnityEngine.EventSystems.EventSystem.current;
			if (control == null || !control.isActiveAndEnabled || !control.interactable) return false;
			if (es != null && !es.isActiveAndEnabled) return false;
			try
			{
				control.Press();
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		/// <summary>
		/// A listener set in the inspector (a scene's or a prefab's button event): kept by
		/// Instantiate, which points it at the copy of its target. The call's target must be a
		/// UnityEngine.Object, as in the inspector.
		/// </summary>
		public static void AddPersistentListener(UnityEngine.Events.UnityEventBase ev, UnityEngine.Events.UnityAction call) { ev.AddPersistentCall(call, false, null); }

		/// <summary>The same with the argument that the inspector gives the method.</summary>
		public static void AddPersistentListener<T>(UnityEngine.Events.UnityEventBase ev, UnityEngine.Events.UnityAction<T> call, T argument) { ev.AddPersistentCall(call, true, argument); }

		/// <summary>The same for a method that takes the event's own value (a toggle's state).</summary>
		public static void AddPersistentListener<T>(UnityEngine.Events.UnityEvent<T> ev, UnityEngine.Events.UnityAction<T> call) { ev.AddPersistentCall(call, false, null); }

		#endregion

		#region Application

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause.</summary>
		public static void Pause(bool paused) { World.BroadcastAll("OnApplicationPause", paused); }

		#endregion

		/// <summary>
		/// Fills a component's serialized fields from Assets/Resources/&lt;path&gt;.json, as a scene
		/// file holds them (assets inline or by Resources path, as Resources.Load reads them).
		/// </summary>
		public static void LoadSerializedFields(Object target, string resourcesPath)
		{
			string file = Path.Combine(DataPath, "Resources", resourcesPath + ".json");
			using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)))
			{
				Serialization.ReadInto(target, doc.RootElement, Resources.ReadAsset);
			}
		}

		#region Animation

		/// <summary>
		/// Describes the clip of an animator state, as a scene's controller would: after its length
		/// in seconds it sends its end event (an animation event) to the animator's object and plays
		/// the next state.
		/// </summary>
		public static void RegisterAnimation(string state, float length, string endEvent = null, string nextState = null)
		{
			Animator.s_Clips[Animator.StringToHash(state)] = new Animator.Clip { m_Length = length, m_EndEvent = endEvent, m_Next = nextState };
		}

		#endregion

		#region Scenes

		private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		private static string s_PendingScene;

		/// <summary>What a scene holds: a builder that creates its objects when the scene loads.</summary>
		/// <summary>Describes a controller's transition: setting the bool or trigger parameter plays the state.</summary>
		public static void RegisterTransition(string parameter, string state) { Animator.s_Transitions[Animator.StringToHash(parameter)] = state; }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		public static string ActiveScene { get; private set; }

		internal static void RequestScene(string name) { s_PendingScene = name; }

		/// <summary>At the end of the frame: every object but DontDestroyOnLoad ones goes, then the scene is built.</summary>
		internal static void LoadPendingScene()
		{
			if (s_PendingScene == null) return;
			string name = s_PendingScene;
			s_PendingScene = null;
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			World.UnloadScene();
			ActiveScene = name;
			Time.LevelLoaded();
			build();
		}

		#endregion

		/// <summary>Application.systemLanguage, the device's language.</summary>
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.Japanese;

		/// <summary>
		/// Makes a GameObject tree a prefab asset under a Resources path: it leaves the scene (no
		/// more lifecycle calls, not found by Find) and Resources.Load returns it for Instantiate.
		/// </summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			World.Leave(prefab);
			prefab.m_IsAsset = true;
			s_Prefabs[path] = prefab;
		}

		internal static GameObject FindPrefab(string path)
		{
			return s_Prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
		}

		/// <summary>Runs an action at the start of a later frame (asynchronous engine work).</summary>
		internal static void AfterFrames(int frames, Action action)
		{
			s_Scheduled.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, action));
		}

		internal static void RunScheduled()
		{
			foreach (KeyValuePair<int, Action> p in s_Scheduled.ToArray())
			{
				if (p.Key > Time.frameCount) continue;
				s_Scheduled.Remove(p);
				p.Value();
			}
		}

		/// <summary>
		/// Starts the engine afresh on a save folder: every object is gone, time is zero, and
		/// PlayerPrefs are read back from the folder as after a restart of the app.
		/// </summary>
		public static void Reset(string persistentDataPath)
		{
			World.Clear();
			Time.Reset();
			s_Prefabs.Clear();
			s_Scheduled.Clear();
			Animator.s_Clips.Clear();
			Animator.s_Transitions.Clear();
			s_Scenes.Clear();
			Resources.Clear();
			s_PersistentDataPath = persistentDataPath;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.Load();
			s_Log.Clear();
			s_DeviceCalls.Clear();
			s_PendingScene = null;
			ActiveScene = null;
			s_DataPath = null;
			SystemLanguage = SystemLanguage.Japanese;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SetScreen(640, 1136);
			Input.Clear();
			QuitRequested = false;
		}

		/// <summary>Runs frames: FixedUpdate, physics, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) World.Frame();
		}

		/// <summary>Runs frames until the condition holds or the frames run out; true when it held.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				World.Frame();
			}
			return condition();
		}

		internal static void WriteLog(string kind, object message)
		{
			string line = kind + ": " + (message ?? "Null");
			s_Log.Add(line);
			if (EchoLog) Console.WriteLine(line);
		}

		private static string FindAssets()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string assets = Path.Combine(d.FullName, "Assets");
					if (Directory.Exists(assets) && File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return assets;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
	}
}
