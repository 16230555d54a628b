using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using Player;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The screens as the start builds them: the tests take the player's scenes and prefabs
	/// (stubs/Player) and keep no copy of their own.
	/// </summary>
	public static class Screens
	{
		/// <summary>No script threw and nothing was logged as an error.</summary>
		public static void NoErrors()
		{
			Xunit.Assert.Empty(Host.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")));
		}

		/// <summary>The prefabs and the objects that the boot scene keeps for the main scene.</summary>
		public static void Managers()
		{
			Boot.RegisterClips();
			Prefabs.Register();
			Boot.Camera();
			Boot.Managers();
		}

		/// <summary>The boot is over: utilities up, save data and the shipped composition loaded.</summary>
		public static void Booted()
		{
			Managers();
			Boot.Utility().StopCoroutine("LoadStageData");
			SaveDataManaged.LoadSystemData();
			Composition();
			UtilityManagerScript.Instance.GameDataLoad(() => { });
		}

		/// <summary>The shipped composition, where the loader layer puts it.</summary>
		public static StageComposition Composition()
		{
			return StageCompositionManager.Instance.compositionData = Resources.Load<StageComposition>("Composition/StageComposition");
		}

		/// <summary>The loading curtain has come in (its clip's end event), and its callback has run.</summary>
		public static void CurtainIn()
		{
			Host.Step(40);
		}

		/// <summary>That object's button, pressed as a user names it: its name and its place among the shown ones of that name.</summary>
		public static void Press(Component control)
		{
			UnityEngine.UI.Selectable[] same = Object.FindObjectsOfType<UnityEngine.UI.Selectable>().Where(c => c.name == control.name).ToArray();
			Press(control.name, System.Array.IndexOf(same, control.GetComponent<UnityEngine.UI.Selectable>()) + 1);
		}

		/// <summary>A button pressed by its object's name (and the frame after it).</summary>
		public static void Press(string name, int index = 0)
		{
			Xunit.Assert.True(Host.PressButton(name, index), "nothing to press named " + name);
			Host.Step();
		}
	}
}
