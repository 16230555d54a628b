/*
 * Shows defaultObject while the HPObject on this GameObject is alive, and shows deadObject once
 * IsDead is true. The HPObject is looked up each frame until one is found, and nothing is toggled
 * before then.
 */
using UnityEngine;

public class Q2Poi : MonoBehaviour{

	[SerializeField]
	private GameObject defaultObject;

	[SerializeField]
	private GameObject deadObject;

	private jp.co.lanvivia.physics.HPObject obj;

	private void Update()
	{
		bool isViewDead = true;

		if (obj == null) {
			obj = gameObject.GetComponent<jp.co.lanvivia.physics.HPObject> ();
		}

		if (obj == null) {
			return;
		}
		defaultObject.SetActive (!obj.IsDead);
		deadObject.SetActive (obj.IsDead == isViewDead);
	}
}
