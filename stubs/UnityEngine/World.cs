// Stand-in for the Unity engine (UnityEngine): the live scene and the frame loop. Messages
// (Awake, OnEnable, Start, Update, ...) are found by name by reflection, private ones too, and an
// exception from a script is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Run by the physics stand-in once per frame, after FixedUpdate.</summary>
		internal static Action s_PhysicsStep;
		/// <summary>Run when the world is cleared by Host.Reset.</summary>
		internal static Action s_Cleared;
		/// <summary>Run when a component stops running (disabled, deactivated or destroyed).</summary>
		internal static Action<Component> s_Stopped;

		internal static void Clear()
		{
			foreach (GameObject go in s_Objects.ToArray()) go.m_Destroyed = true;
			foreach (MonoBehaviour mb in s_Behaviours) mb.m_Destroyed = true;
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Destroy.Clear();
			Coroutines.Clear();
			s_Cleared?.Invoke();
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		/// <summary>A tree leaves the scene (it becomes a prefab asset).</summary>
		internal static void Leave(GameObject go)
		{
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components)
			{
				if (c is MonoBehaviour mb)
				{
					Coroutines.StopAll(mb);
					s_Behaviours.Remove(mb);
				}
			}
			foreach (Transform child in go.transform.m_Children) Leave(child.m_GameObject);
		}

		internal static void Attach(Component c)
		{
			if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
		}

		#region Lifecycle

		internal static void Activate(Component c)
		{
			if (c.m_Destroyed) return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(c, "Awake");
			}
			if (c.IsEnabledFlag && !c.m_Running && !c.m_Destroyed && c.gameObject.activeInHierarchy)
			{
				c.m_Running = true;
				Call(c, "OnEnable");
			}
		}

		internal static void Deactivate(Component c)
		{
			if (c.m_Running)
			{
				c.m_Running = false;
				s_Stopped?.Invoke(c);
				Call(c, "OnDisable");
			}
			if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.m_Running) return;
			b.m_Running = true;
			Call(b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.m_Running) return;
			b.m_Running = false;
			s_Stopped?.Invoke(b);
			Call(b, "OnDisable");
		}

		/// <summary>The GameObject's activeInHierarchy changed: its subtree gets Awake/OnEnable or OnDisable.</summary>
		internal static void PropagateActive(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (active) Activate(c);
				else Deactivate(c);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf) PropagateActive(child.m_GameObject, active);
			}
		}

		/// <summary>A freshly built tree (a clone) enters the scene.</summary>
		internal static void Enter(GameObject go)
		{
			go.m_IsAsset = false;
			Register(go);
			foreach (Component c in go.m_Components) Attach(c);
			foreach (Transform child in go.transform.m_Children) Enter(child.m_GameObject);
		}

		#endregion

		#region Destroy

		/// <summary>Every root object not kept by DontDestroyOnLoad is destroyed (a scene change).</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
			}
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			if (s_Destroy.Any(p => ReferenceEquals(p.Key, obj))) return;
			s_Destroy.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void ProcessDestroys(bool all)
		{
			foreach (KeyValuePair<Object, float> p in s_Destroy.ToArray())
			{
				if (!all && p.Value > Time.time + 1e-5f) continue;
				s_Destroy.Remove(p);
				if (Object.IsAlive(p.Key)) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			switch (obj)
			{
				case GameObject go:
					if (go.IsLive && go.activeInHierarchy) PropagateActive(go, false);
					DestroyTree(go);
					go.transform.m_Parent?.m_Children.Remove(go.transform);
					go.transform.m_Parent = null;
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not permitted.");
					break;
				case Component c:
					Deactivate(c);
					if (c.m_Awoken) Call(c, "OnDestroy");
					c.m_GameObject.m_Components.Remove(c);
					Forget(c);
					break;
				default:
					obj.OnDestroyedByEngine();
					break;
			}
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Awoken) Call(c, "OnDestroy");
				Forget(c);
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
			go.OnDestroyedByEngine();
			s_Objects.Remove(go);
		}

		private static void Forget(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Coroutines.StopAll(mb);
				s_Behaviours.Remove(mb);
			}
			c.OnDestroyedByEngine();
		}

		#endregion

		#region Find

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			return s_Objects.Where(g => !g.m_Destroyed && g.activeInHierarchy).ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return ActiveObjects();
			List<Object> found = new List<Object>();
			foreach (GameObject go in ActiveObjects())
			{
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			return found;
		}

		#endregion

		#region Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length)
					.FirstOrDefault();
				if (found != null) break;
			}
			s_Methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a method by name; found is false when the type has none.</summary>
		internal static object InvokeMethod(Component c, string name, object arg, out bool found)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			found = m != null;
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		/// <summary>Calls a message on a script, starting it as a coroutine when it returns one.</summary>
		internal static void Call(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour mb)) return;
			object result = InvokeMethod(c, name, arg, out bool found);
			// Any message that returns an IEnumerator is started as a coroutine here, including
			// Awake and Update. Unity runs Start and event messages as coroutines but rejects
			// coroutines for Awake and Update.
			if (found && result is IEnumerator e && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.StartCoroutine(e);
			}
		}

		internal static bool SendMessageTo(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed && FindMethod(c.GetType(), name) != null)
				{
					received = true;
					Call(c, name, arg);
				}
			}
			return received;
		}

		#endregion

		#region Frame

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Running && !mb.m_Started && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Running && mb.m_Started && !mb.m_Destroyed && FindMethod(mb.GetType(), message) != null)
				{
					Call(mb, message);
				}
			}
		}

		/// <summary>Sends an application message (OnApplicationPause, OnApplicationQuit) to every running script.</summary>
		internal static void BroadcastAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Running && !mb.m_Destroyed && FindMethod(mb.GetType(), message) != null) Call(mb, message, arg);
			}
		}

		internal static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			Host.RunScheduled();
			RunStarts();
			// FixedUpdate, the physics step and fixed-phase coroutines run exactly once per Frame
			// call here. Unity runs them zero or more times per frame to keep a fixed timestep.
			Broadcast("FixedUpdate");
			s_PhysicsStep?.Invoke();
			Coroutines.Run(Coroutines.Phase.Fixed);
			RunStarts();
			Broadcast("Update");
			Coroutines.Run(Coroutines.Phase.Update);
			Animator.StepAll();
			Broadcast("LateUpdate");
			Coroutines.Run(Coroutines.Phase.EndOfFrame);
			ProcessDestroys(false);
			Input.EndFrame();
			Host.LoadPendingScene();
		}

		#endregion
	}
}
