// Stand-in for the Unity engine (UnityEngine): the base object, with Unity's null-on-destroy,
// Instantiate (a deep copy of a GameObject tree and its serialized fields), Destroy at the end of
// the frame, DontDestroyOnLoad and FindObjectOfType over the live scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		private static int s_NextInstanceID = 1;

		private readonly int m_InstanceID;
		private string m_Name = string.Empty;
		internal bool m_Destroyed;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? string.Empty; }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
		public override int GetHashCode() { return m_InstanceID; }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xAlive = IsAlive(x), yAlive = IsAlive(y);
			if (!xAlive && !yAlive) return true;
			if (!xAlive || !yAlive) return false;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return IsAlive(exists); }

		#region Instantiate

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, null, null);
		}
		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, false, null, null);
		}
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, false, position, rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Clone(original, parent, false, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, null, null);
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, false, null, null);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, position, rotation);
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			World.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsAlive(obj)) return;
			World.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroyOnLoad = true;
		}

		#endregion

		#region Find

		public static Object FindObjectOfType(Type type)
		{
			return World.FindObjects(type).FirstOrDefault();
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)World.FindObjects(typeof(T)).FirstOrDefault();
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			return World.FindObjects(type).ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return World.FindObjects(typeof(T)).Cast<T>().ToArray();
		}

		#endregion

		/// <summary>Called by World when the object is destroyed for real.</summary>
		internal virtual void OnDestroyedByEngine() { m_Destroyed = true; }
	}
}
