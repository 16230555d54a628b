/*
 * When the game runs, finds the ObjectConnector already on this object and forwards question
 * resets to it.
 */
using UnityEngine;

public class ObjectConnectionBridge : MonoBehaviour
{
	private jp.co.lanvivia.physics.ObjectConnector obj;

	void Start()
	{

		if (!ExtendUtil.IsInGame())
		{
			return;
		}

		obj = gameObject.GetComponent<jp.co.lanvivia.physics.ObjectConnector>();

		var question = FindObjectOfType<QuestionBase>();
		question.RegisterResetDelegate(OnReset);
	}

	public void OnReset()
	{
		obj.OnReset();
	}
}
