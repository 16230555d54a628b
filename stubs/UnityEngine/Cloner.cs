// Stand-in for the Unity engine (UnityEngine): Instantiate. A GameObject tree is copied with its
// components and their serialized fields; references inside the tree point at the copies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component src && !(src is Transform)) CopyComponent(src, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			World.Enter(root);
			if (parent != null) root.transform.SetParent(parent, worldSpace);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (root.activeInHierarchy) World.PropagateActive(root, true);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			Transform st = source.transform;
			if (st is RectTransform srt)
			{
				RectTransform rt = new RectTransform();
				copy.transform.ReplaceWith(rt);
				rt.sizeDelta = srt.sizeDelta;
				rt.pivot = srt.pivot;
				rt.anchorMin = srt.anchorMin;
				rt.anchorMax = srt.anchorMax;
			}
			copy.transform.localPosition = st.localPosition;
			copy.transform.localRotation = st.localRotation;
			copy.transform.localScale = st.localScale;
			map[st] = copy.transform;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_GameObject = copy;
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject childCopy = CopyTree(child.m_GameObject, map);
				childCopy.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		private static void CopyComponent(Component source, Component target, Dictionary<Object, Object> map)
		{
			if (source is Behaviour sb) ((Behaviour)target).SetEnabledSilently(sb.enabled);
			IEnumerable<FieldInfo> fields = Serialization.IsEngineType(source.GetType())
				? Serialization.EngineFields(source.GetType())
				: Serialization.Fields(source.GetType());
			Serialization.CopyFields(source, target, fields, map);
		}

		private static Object CloneAsset(Object original)
		{
			Object copy;
			if (original is ScriptableObject)
			{
				copy = ScriptableObject.CreateInstance(original.GetType());
				Serialization.CopyFields(original, copy, Serialization.Fields(original.GetType()), null);
			}
			else
			{
				copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Serialization.CopyFields(original, copy, Serialization.EngineFields(original.GetType()), null);
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
