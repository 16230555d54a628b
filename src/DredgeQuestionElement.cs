/*
 * Each in-game frame, marks a question element clear once the Dredge on this object holds more
 * than requreCount objects; for example, requreCount 2 needs three. The element is created and
 * registered with the judge manager on first use.
 */
using UnityEngine;

public class DredgeQuestionElement : MonoBehaviour
{
	public int requreCount;

	[SerializeField]
	private int currentCount;

	private jp.co.lanvivia.physics.Dredge target;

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
			target = gameObject.GetComponent<jp.co.lanvivia.physics.Dredge>();
		}

		currentCount = target.Count;

		_element.IsClear = (target.Count > requreCount) ? true : false;

	}

}
