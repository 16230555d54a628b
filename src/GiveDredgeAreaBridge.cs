/*
 * When the game runs, adds a GiveDredgeArea configured from the serialized data and forwards
 * question resets to it, so that the Dredge components it handed out are removed again.
 */
using UnityEngine;

public class GiveDredgeAreaBridge : MonoBehaviour 
{
	[SerializeField]
	private jp.co.lanvivia.physics.GiveDredgeAreaData data;

	private jp.co.lanvivia.physics.GiveDredgeArea obj;

	void Start()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		obj = gameObject.AddComponent<jp.co.lanvivia.physics.GiveDredgeArea>();
		obj.data = data;

		var question = FindObjectOfType<QuestionBase>();
		question.RegisterResetDelegate(OnReset);
	}

	public void OnReset()
	{
		obj.OnReset();
	}
}
