// Stand-in for the Unity player: the screen. Nothing is drawn; the player prints which of the
// scene's views and layers are shown as they come and go.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Screens
	{
		private static readonly Dictionary<GameObject, bool> s_Shown = new Dictionary<GameObject, bool>();
		private static readonly string[] VIEWS = { "SplashView", "TitleView", "LoadingUI" };

		public static void Report()
		{
			List<GameObject> watched = new List<GameObject>();
			foreach (string name in VIEWS)
			{
				foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				{
					if (t.name == name) watched.Add(t.gameObject);
				}
			}
			LayerManagerScript layers = UnityEngine.Object.FindObjectOfType<LayerManagerScript>();
			if (layers != null && layers.m_Layers != null) watched.AddRange(layers.m_Layers);
			foreach (GameObject go in s_Shown.Keys.ToArray())
			{
				if (!watched.Contains(go)) watched.Add(go);
			}
			foreach (GameObject go in watched)
			{
				bool shown = go != null && go.activeInHierarchy;
				if (s_Shown.TryGetValue(go, out bool before) ? before != shown : shown)
				{
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Screen: {0} {1} (t={2:F2}s)", ((object)go as GameObject).name, shown ? "shown" : "hidden", Time.time));
				}
				if (go == null) s_Shown.Remove(go);
				else s_Shown[go] = shown;
			}
		}
	}
}
