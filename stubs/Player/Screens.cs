// Stand-in for the Unity player: the screen. Nothing is drawn; the player prints which of the
// scene's views, layers and dialogs are shown as they come and go, and on a look the buttons that
// can be pressed and the texts shown.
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
		private static readonly string[] VIEWS =
		{
			"SplashView", "TitleView", "LoadingUI", "Dialog0", "Dialog1", "Dialog2", "ResultUI", "HintMovieDialog", "RecoverMovieDialog",
			"OneHand", "Other",
		};
		private static bool s_PolicyOpen;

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
			watched.AddRange(UnityEngine.Object.FindObjectsOfType<Dialog>().Select(d => d.gameObject));
			watched.AddRange(UnityEngine.Object.FindObjectsOfType<CommonDialogScript>().Select(d => d.gameObject));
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
			// The privacy policy's Animator moves it in and out; it is shown while it is open.
			PrivacyPolicyViewer policy = UnityEngine.Object.FindObjectOfType<PrivacyPolicyViewer>();
			if (policy != null && policy.IsOpen != s_PolicyOpen)
			{
				s_PolicyOpen = policy.IsOpen;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Screen: {0} {1} (t={2:F2}s)", policy.name, s_PolicyOpen ? "shown" : "hidden", Time.time));
			}
		}

		/// <summary>The buttons that can be pressed now (as `press NAME N` where a name is shared) and the texts shown.</summary>
		public static void Look()
		{
			UnityEngine.UI.Selectable[] controls = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>();
			Dictionary<string, int> total = controls.GroupBy(c => c.gameObject.name).ToDictionary(g => g.Key, g => g.Count());
			Dictionary<string, int> seen = new Dictionary<string, int>();
			List<string> buttons = new List<string>();
			foreach (UnityEngine.UI.Selectable control in controls)
			{
				string name = control.gameObject.name;
				seen[name] = seen.TryGetValue(name, out int n) ? n + 1 : 1;
				if (!control.isActiveAndEnabled || !control.interactable) continue;
				PrivacyPolicyViewer policy = control.GetComponentInParent<PrivacyPolicyViewer>();
				if (policy != null && !policy.IsOpen) continue;
				string args = control is CustomParamButtonScript custom && !string.IsNullOrEmpty(custom.ButtonArgs) ? " (" + custom.ButtonArgs + ")" : "";
				buttons.Add(name + (total[name] > 1 ? " " + seen[name] : "") + args);
			}
			Console.WriteLine("Look: buttons: " + string.Join(" | ", buttons));
			LayerManagerScript layers = UnityEngine.Object.FindObjectOfType<LayerManagerScript>();
			if (layers != null && layers.m_Layers != null && layers.m_Layers[(int)LayerManagerScript.MainLayer.QUESTION_SELECT].activeInHierarchy)
			{
				Console.WriteLine("Look: page: stage " + GameData.PlayStageIndex + " " + GameData.Composition.stageList[GameData.PlayStageIndex].stage.displayedStageName);
			}
			foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.isActiveAndEnabled && t.text.Length > 0))
			{
				Console.WriteLine("Look: text " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
			}
			foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
			{
				Console.WriteLine("Look: text " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
			}
		}
	}
}
