/*
 * Reports an error when a QuestionElementObject has no direct target and its name or tag lookup
 * finds no object in the scene. Objects without that component, and elements whose target is
 * already assigned, produce no findings.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionElementChecker : QuestionObjectChecker
{
	#region メンバ関数

	public override QuestionObjectChecker.Illegal[] DetectProblem(GameObject gameObject)
	{
		List<QuestionObjectChecker.Illegal> list = new List<QuestionObjectChecker.Illegal>();
		QuestionElementObject element = gameObject.GetComponent<QuestionElementObject>();

		if (element == null)
		{
			return list.ToArray();
		}

		CheckQuestionElementTarget(list, element);

		return list.ToArray();
	}

	private void CheckQuestionElementTarget(List<QuestionObjectChecker.Illegal> _list, QuestionElementObject element)
	{
		GameObject targetObj = null;

		// An assigned target needs no lookup, so only the fallback by attribute is checked.
		if (element.target != null)
		{
			return;
		}

		// Compare types other than NAME and TAG leave targetObj null, so they are reported as
		// well.
		switch (element.compareAttribute)
		{
			case QuestionElement.CompareType.NAME:
				// GameObject.Find and FindGameObjectWithTag return only active objects, so an
				// inactive target is reported as not found.
				targetObj = GameObject.Find(element.targetAttribute);
				break;
			case QuestionElement.CompareType.TAG:
				targetObj = GameObject.FindGameObjectWithTag(element.targetAttribute);
				break;
		}

		if (targetObj == null)
		{
			_list.Add(new QuestionObjectChecker.Illegal(
				element.gameObject,
				QuestionObjectChecker.Status.Error,
				"QuestionElementに設定されている判定対象が見つかりません."
			));
		}
	}
	#endregion
}
