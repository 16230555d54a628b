/*
 * Configures a PhysicsObjectRenderer from inspector values at play time. When ExtendUtil.IsInGame
 * is true, Start adds the renderer, copies color and ignoreTag into it, and hands OnReset to the
 * scene's QuestionBase through RegisterResetDelegate. DuplicateToRawComponent adds a renderer with
 * the same values, but only when the object has none.
 */
using UnityEngine;

public class PhysicsObjectRendererBridge : MonoBehaviour {

	[SerializeField]
	private Color color;

	[SerializeField]
	private string ignoreTag;

	/// <summary>
	/// Set only by Start, and only when IsInGame is true; OnReset reads it, so Start must already
	/// have run in game.
	/// </summary>
	private jp.co.lanvivia.physics.PhysicsObjectRenderer obj;

	private void Start() {
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		obj = gameObject.AddComponent<jp.co.lanvivia.physics.PhysicsObjectRenderer> ();
		obj.color = color;
		obj.ignoreTag = ignoreTag;

		var questionBase = GameObject.FindObjectOfType<QuestionBase> ();
		questionBase.RegisterResetDelegate (OnReset);
	}

	public void OnReset()
	{
		obj.OnReset ();
	}

	public void DuplicateToRawComponent()
	{
		var compo = gameObject.GetComponent<jp.co.lanvivia.physics.PhysicsObjectRenderer> ();
		if (compo == null) {
			var temp = gameObject.AddComponent<jp.co.lanvivia.physics.PhysicsObjectRenderer> ();
			temp.color = color;
			temp.ignoreTag = ignoreTag;
		}
	}
}
