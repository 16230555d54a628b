/*
 * When the game runs, finds the MaskedWaterArea already on this object and forwards question
 * resets to it, which sets its tilt-driven drop back to zero.
 */
using UnityEngine;

public class MaskedWaterAreaBridge : MonoBehaviour 
{
	private jp.co.lanvivia.physics.MaskedWaterArea obj;

	void Start () 
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		obj = gameObject.GetComponent<jp.co.lanvivia.physics.MaskedWaterArea>();

		var question = FindObjectOfType<QuestionBase>();
		question.RegisterResetDelegate(OnReset);
	}

	public void OnReset()
	{
		obj.OnReset();
	}
}
