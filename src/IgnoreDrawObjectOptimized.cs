/*
 * On every physics step, makes each child of every "draw_root" object ignore collisions with this
 * object through ExtendUtil.IgnoreChildlenCollisions. Each child is handled once, until a quest
 * reset clears the list. With useStrict set, a colliding object is also handled from
 * OnCollisionEnter2D when the rigidbody found on it or its parents is tagged "draw_root", which
 * covers contacts made before the next FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class IgnoreDrawObjectOptimized : MonoBehaviour {
	public bool useStrict = false;

	List<GameObject> ignoredList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		GameObject questObject = GameObject.FindGameObjectWithTag ("quest_main");
		QuestionBase question = questObject.GetComponent<QuestionBase> ();

		// Without a QuestionBase, the list is never cleared.
		if (question != null) {
			question.RegisterResetDelegate (() => {
				ignoredList.Clear();
			});
		}
	}

	void FixedUpdate () {
		GameObject[] drawnObjects = GameObject.FindGameObjectsWithTag ("draw_root");
		foreach (GameObject rootObject in drawnObjects) {
			for (int i = 0, length = rootObject.transform.childCount; i < length; i++) {
				GameObject target = rootObject.transform.GetChild (i).gameObject;
				if (ignoredList.Contains(target))
					continue;
				ignoredList.Add (target);
				ExtendUtil.IgnoreChildlenCollisions (target, gameObject);
			}
		}	
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (!useStrict)
			return;

		Rigidbody2D rigidbody = collision.collider.gameObject.GetComponentInParent<Rigidbody2D> ();
		if (rigidbody == null)
			return;

		if (rigidbody.gameObject.tag != "draw_root")
			return;

		if (ignoredList.Contains(collision.collider.gameObject))
			return;
		ignoredList.Add (collision.collider.gameObject);
		ExtendUtil.IgnoreChildlenCollisions (collision.collider.gameObject, gameObject);
	}
}
