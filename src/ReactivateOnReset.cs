/*
 * On reset, deactivates and then reactivates target, so it always ends up active and its
 * components' OnEnable runs again.
 */
using UnityEngine;

public class ReactivateOnReset : MonoBehaviour {

	[SerializeField]
	private GameObject target;

	private void Start() 
	{
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		GameObject.FindObjectOfType<QuestionBase> ().RegisterResetDelegate (() => {
			target.SetActive(false);
			target.SetActive(true);
		});	
	}
}
