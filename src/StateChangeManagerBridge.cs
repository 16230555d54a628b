/*
 * Sets up a StateChangeManager from inspector values at play time. When in game, Start adds the
 * manager, passes it onChange and param, and hands OnReset to QuestionBase.
 * DuplicateToRawComponent adds a manager with the same values only if none exists yet.
 */
using UnityEngine;
using UnityEngine.Events;

public class StateChangeManagerBridge : MonoBehaviour
{
	public UnityEvent onChange;

	[SerializeField]
	public jp.co.lanvivia.physics.StateChangeParam param;
	private jp.co.lanvivia.physics.StateChangeManager obj;
	
	private void Start()
	{
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		obj = gameObject.AddComponent<jp.co.lanvivia.physics.StateChangeManager>();
		// The same UnityEvent and StateChangeParam instances are assigned rather than copies, so
		// later edits to either show up in the manager.
		obj.onChange = onChange;
		obj.param = param;
		var questionBase = GameObject.FindObjectOfType<QuestionBase> ();
		questionBase.RegisterResetDelegate (OnReset);
	}

	public void OnReset()
	{
		obj.OnReset ();
	}

	public void DuplicateToRawComponent()
	{
		var component = gameObject.GetComponent<jp.co.lanvivia.physics.StateChangeManager> ();
		if (component == null) {
			var temp = gameObject.AddComponent<jp.co.lanvivia.physics.StateChangeManager> ();
			temp.onChange = onChange;
			temp.param = param;
		}
	}
}
