// Stand-in for the Unity engine (UnityEngine): GameObject with its components, active state,
// tag and layer, and the lifecycle calls that Unity makes when components are added or the
// object is activated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject. Components are kept in a list with the Transform added first,
	/// and lookups skip destroyed components. Adding a component or changing the active state hands
	/// attachment and activation to World only while the object is live, so registered prefab
	/// assets get none of these calls.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		/// <summary>An asset (a registered prefab) is outside the scene: no lifecycle, not found.</summary>
		internal bool m_IsAsset;
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			m_IsAsset = !live;
			if (live) World.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted as a tag in this stub, and null becomes Untagged, whereas
			// Unity throws for a tag that is not defined in the project.
			set { m_Tag = value ?? "Untagged"; }
		}
		/// <summary>
		/// Any int is kept here, unlike Unity, which rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
				}
				return true;
			}
		}

		/// <summary>In the scene (not a prefab asset) and not destroyed.</summary>
		internal bool IsLive { get { return !m_Destroyed && !m_Transform.root.gameObject.m_IsAsset; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			bool after = activeInHierarchy;
			if (before != after && IsLive) World.PropagateActive(this, after);
		}

		#region Components

		public Component AddComponent(Type componentType)
		{
			if (componentType == null) return null;
			foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent req = (RequireComponent)attr;
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
				}
			}
			if (componentType == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
				return m_Transform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (IsLive)
			{
				World.Attach(c);
				if (activeInHierarchy) World.Activate(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public Component GetComponent(Type type) { return FindComponent(type); }

		public T GetComponent<T>()
		{
			object c = FindComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		public Component GetComponent(string type)
		{
			return m_Components.FirstOrDefault(c => !c.m_Destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				foreach (GameObject go in child.m_GameObject.SelfAndDescendants(includeInactive)) yield return go;
			}
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (GameObject go in SelfAndDescendants(includeInactive))
			{
				object c = go.FindComponent(typeof(T));
				if (c != null) return (T)c;
			}
			return default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in SelfAndDescendants(false))
			{
				Component c = go.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				object c = t.m_GameObject.FindComponent(typeof(T));
				if (c != null) return (T)c;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				list.AddRange(t.m_GameObject.GetComponents<T>());
			}
			return list.ToArray();
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = World.SendMessageTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in SelfAndDescendants(false))
			{
				received |= World.SendMessageTo(go, methodName, parameter);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		#endregion

		#region Find

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string path = name.TrimStart('/');
				string first = path.Split('/')[0];
				foreach (GameObject root in World.ActiveObjects().Where(g => g.transform.parent == null && g.name == first))
				{
					Transform found = path.Length == first.Length ? root.transform : root.transform.Find(path.Substring(first.Length + 1));
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				if (rooted) return null;
			}
			return World.ActiveObjects().FirstOrDefault(g => g.name == name);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return World.ActiveObjects().FirstOrDefault(g => g.m_Tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.ActiveObjects().Where(g => g.m_Tag == tag).ToArray();
		}

		#endregion
	}
}
