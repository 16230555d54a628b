// Stand-in for the Unity engine (UnityEngine): input fed by the host (Host.PointerDown/Move/Up,
// Host.KeyDown/KeyUp; a touch also moves the mouse, as Unity simulates the mouse with touches),
// the screen, and the device's movie player and keyboard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		private static readonly List<Action> s_Pending = new List<Action>();
		private static Touch? s_Touch;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		/// <summary>
		/// Only one touch exists at a time here, always fingerId 0 with tapCount 1, unlike Unity,
		/// which tracks each finger and counts taps.
		/// </summary>
		public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }
		public static Touch[] touches { get { return s_Touch.HasValue ? new[] { s_Touch.Value } : new Touch[0]; } }
		public static Touch GetTouch(int index)
		{
			if (index != 0 || !s_Touch.HasValue) throw new ArgumentException("Index out of bounds.");
			return s_Touch.Value;
		}

		internal static void Queue(Action change) { s_Pending.Add(change); }

		/// <summary>The host's input of the last frame takes effect at the start of the next one.</summary>
		internal static void BeginFrame()
		{
			if (s_Touch.HasValue && (s_Touch.Value.phase == TouchPhase.Began || s_Touch.Value.phase == TouchPhase.Moved))
			{
				Touch t = s_Touch.Value;
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				s_Touch = t;
			}
			foreach (Action change in s_Pending.ToArray()) change();
			s_Pending.Clear();
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			if (s_Touch.HasValue && (s_Touch.Value.phase == TouchPhase.Ended || s_Touch.Value.phase == TouchPhase.Canceled)) s_Touch = null;
		}

		internal static void Clear()
		{
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_Pending.Clear();
			s_Touch = null;
		}

		internal static void Key(KeyCode key, bool down)
		{
			if (down)
			{
				if (s_Held.Add(key)) s_Down.Add(key);
			}
			else if (s_Held.Remove(key))
			{
				s_Up.Add(key);
			}
		}

		internal static void Pointer(Vector2 position, TouchPhase phase)
		{
			Vector2 last = s_Touch.HasValue ? s_Touch.Value.position : position;
			s_Touch = new Touch { fingerId = 0, position = position, deltaPosition = position - last, phase = phase, tapCount = 1 };
			mousePosition = position;
			if (phase == TouchPhase.Began) Key(KeyCode.Mouse0, true);
			if (phase == TouchPhase.Ended) Key(KeyCode.Mouse0, false);
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

	public static class Screen
	{
		/// <summary>
		/// Unity reports the real screen or window size; here the size stays 640 by 1136 until the
		/// host sets it.
		/// </summary>
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 1136;
		/// <summary>
		/// Derived from the size alone, so it is never LandscapeRight or PortraitUpsideDown, unlike
		/// Unity, which reports the device's orientation.
		/// </summary>
		public static ScreenOrientation orientation { get { return height >= width ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft; } }
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; } = string.Empty;
		public bool done { get; set; }
	}

	public static class GUI
	{
		public static bool enabled { get; set; } = true;

		/// <summary>Nothing is drawn, so an immediate-mode button is never pressed.</summary>
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path)
		{
			// No movie plays here: the call is only recorded for the host, and true is always
			// returned.
			Host.RecordDevice("Handheld.PlayFullScreenMovie(\"" + path + "\")");
			return true;
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>A scene is the objects a builder the host registered creates (Host.RegisterScene).</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
	}
}
