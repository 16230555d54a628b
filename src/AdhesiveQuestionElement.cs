/*
 * Once the game is running, registers this object with the scene's QuestionJudgeManager as a
 * question element and marks it cleared when an object with targetTag adheres to it.
 */
using UnityEngine;

public class AdhesiveQuestionElement : MonoBehaviour
{
	// あらかじめくっ付けておくタグ
	[SerializeField]
	private string targetTag;

	[SerializeField]
	private bool isClear;

	private QuestionElement _element;

	private void Update()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		if (_element == null)
		{
			_element = QuestionElement.Create(this.gameObject);
			_element.AllDeleteOnClearEvents();
			FindObjectOfType<QuestionJudgeManager>().AddElement( _element );
		}
	}

	public void OnAdhereObject(string tag)
	{
		// Adhesion reported before the first in-game Update is ignored, because the element does
		// not exist yet.
		if (_element == null)
		{
			return;
		}
		if (targetTag == tag)
		{
			isClear = true;
			_element.IsClear = true;
		}
	}
}
