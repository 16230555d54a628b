/*
 * Each in-game frame, copies the ObjectConnector's IsDisable into a question element. The element
 * is created and registered with the judge manager on first use, and the connector is looked up
 * until found.
 */
using UnityEngine;

public class ObjectConnectionQuestionElement : MonoBehaviour 
{


	private jp.co.lanvivia.physics.ObjectConnector target;

	private QuestionElement _element;

	void Update()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		if (_element == null)
		{
			_element = QuestionElement.Create(gameObject);
			_element.AllDeleteOnClearEvents();
			FindObjectOfType<QuestionJudgeManager>().AddElement(_element);
		}

		if (target == null)
		{
			target = gameObject.GetComponent<jp.co.lanvivia.physics.ObjectConnector>();
		}

		_element.IsClear = target.IsDisable;

	}

}
