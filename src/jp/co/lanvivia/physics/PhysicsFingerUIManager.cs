/*
 * Finds the object tagged "game", turns on its GameLayerScript finger UI, and returns that UI's
 * PhysicsFingerToggleObserverScript as the toggle. It returns null when the tagged object or the
 * script is absent.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// 指の物理UIを管理するクラス
	/// </summary>
	public static class PhysicsFingerUIManager
	{
		/// <summary>
		/// 指のHUDを有効にしてトグルを返す
		/// </summary>
		/// <returns>The toggle.</returns>
		/// <param name="root">作成するオブジェクトの画面親</param>
		public static IPhysicsFingerToggle CreateToggle(GameObject root)
		{
			var game = GameObject.FindGameObjectWithTag("game");
			if (game == null)
			{
				return null;
			}

			var script = game.GetComponent<GameLayerScript>();
			if (script == null)
			{
				return null;
			}

			script.FingerUI.SetActive(true);

			var observer = script.FingerUI.GetComponent<PhysicsFingerToggleObserverScript>();
			return observer;

		}


	}
}
