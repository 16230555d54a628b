/*
 * Judges whether enough scene objects have reached a target attribute. Init collects every
 * PhysicsObject except those in ignoreTarget. The first time, it also creates the QuestionElement,
 * adds it to QuestionJudgeManager, and registers a reset that empties cleared. Update marks the
 * element clear once the cleared count reaches ratio of the list. While the pair is clear, this
 * element only updates if it has just become clear, and it then re-runs the pair's Init.
 */
using UnityEngine;
using System.Collections.Generic;

using jp.co.lanvivia.physics;

public class StateChangeQuestionElement : MonoBehaviour
{
	[SerializeField]
	private int targetAttribute;

	public bool IsClear {
		get {
			if (element == null) {
				return false;
			}
			return element.IsClear;
		}
		set {
			element.IsClear = value;
		}
	}

	private QuestionElement element;

	[SerializeField]
	private List<PhysicsObject> list = new List<PhysicsObject> ();
	[SerializeField]
	private List<PhysicsObject> cleared = new List<PhysicsObject> ();

	[SerializeField]
	private List<PhysicsObject> ignoreTarget;

	[SerializeField]
	private StateChangeQuestionElement pair;
	[SerializeField]
	private float ratio = 1.0f;

	private void Update()
	{
		if (!ExtendUtil.IsInGame()) {
			return;
		}
		if (list.Count == 0) {
			Init ();
		}
		foreach (PhysicsObject obj in list) {
			// Once added, an object stays counted even if its attribute later changes, until
			// cleared is emptied.
			if (Mathf.Approximately (obj.attribute, targetAttribute) && !cleared.Contains (obj)) {
				cleared.Add (obj);
			}
		}
		// For example, 10 objects with ratio 0.5 need 5 cleared; an empty list gives 0 >= 0, which
		// passes.
		bool isClear = cleared.Count >= list.Count * ratio;
		if (pair != null && pair.IsClear) {
			if (!element.IsClear && isClear) {
				pair.Init ();
			} else {
				return;
			}
		}
		element.IsClear = isClear;
	}

	private void Init()
	{
		list.Clear ();
		cleared.Clear ();
		list = new List<PhysicsObject> (FindObjectsOfType<PhysicsObject> ());

		foreach (PhysicsObject obj in ignoreTarget) {
			if (list.Contains (obj)) {
				list.Remove (obj);
			}
		}

		if (this.element == null) {
			element = QuestionElement.Create (gameObject);
			FindObjectOfType<QuestionJudgeManager> ().AddElement (element);
			GameObject.FindObjectOfType<QuestionBase> ().RegisterResetDelegate (() => {
				cleared.Clear();
			});
		} else {
			element.IsClear = false;
		}
	}
}
