/*
 * Reports an error when the Rigidbody2D returned by GetRigidbody belongs to an object not tagged
 * question_root. Objects where no Rigidbody2D is found produce no findings.
 */
using UnityEngine;
using System.Collections.Generic;

public class RigidbodySettingChecker : QuestionObjectChecker
{
	#region メンバ関数

	public override QuestionObjectChecker.Illegal[] DetectProblem(GameObject gameObject)
	{
		List<QuestionObjectChecker.Illegal> list = new List<QuestionObjectChecker.Illegal>();
		Rigidbody2D rigidbody = gameObject.GetRigidbody();

		if (rigidbody == null)
		{
			return list.ToArray();
		}

		// The tag is read from the object that owns the Rigidbody2D, while the finding is reported
		// against the checked object.
		if (rigidbody.gameObject.tag.Equals("question_root") == false)
		{
			list.Add(new QuestionObjectChecker.Illegal(
				gameObject,
				QuestionObjectChecker.Status.Error,
				"question_rootタグが設定されていないRigidbodyが存在します."
			));
		}

		return list.ToArray();
	}
	#endregion
}
