/*
 * Adds a warning when a GameObject's 2D collider counts as a blue, drawable area under the shared
 * IsBlueArea test but the object is not on QuestionLayer. Objects without a Collider2D produce no
 * findings.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlueAreaChecker : QuestionObjectChecker
{
	#region メンバ関数

	public override QuestionObjectChecker.Illegal[] DetectProblem(GameObject gameObject)
	{
		List<QuestionObjectChecker.Illegal> list = new List<QuestionObjectChecker.Illegal>();
		Collider2D collider = gameObject.GetComponent<Collider2D>();
		string layer = LayerMask.LayerToName(gameObject.layer);

		if (collider == null)
		{
			return list.ToArray();
		}

		// IsBlueArea already requires isTrigger, so only trigger colliders with the exact blue
		// sprite colour can reach this warning.
		if (IsBlueArea(collider) && layer.Equals("QuestionLayer") == false)
		{
			list.Add(new QuestionObjectChecker.Illegal(
				gameObject,
				QuestionObjectChecker.Status.Warning,
				"オブジェクトが描ける青いエリアがあります."
			));
		}

		return list.ToArray();
	}

	#endregion
}
