/*
 * When the game runs, adds a Dredge configured from the serialized data and forwards question
 * resets to it, so that the objects it picked up are restored.
 */
using UnityEngine;

public class DredgeBridge : MonoBehaviour 
{
	[SerializeField]
	private jp.co.lanvivia.physics.DredgeData data;

	private jp.co.lanvivia.physics.Dredge obj;

	void Start()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		obj = gameObject.AddComponent<jp.co.lanvivia.physics.Dredge>();
		obj.data = data;

		var question = FindObjectOfType<QuestionBase>();
		question.RegisterResetDelegate(OnReset);
	}

	public void OnReset()
	{
		obj.OnReset();
	}
}
