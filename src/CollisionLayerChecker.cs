/*
 * Checks that a GameObject's 2D collider and its layer agree. A solid collider off QuestionLayer
 * is an error, and a trigger collider on QuestionLayer is a warning unless it is a blue drawable
 * area.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionLayerChecker : QuestionObjectChecker
{
	#region メンバ関数

	public override QuestionObjectChecker.Illegal[] DetectProblem(GameObject gameObject)
	{
		List<QuestionObjectChecker.Illegal> list = new List<QuestionObjectChecker.Illegal>();
		Collider2D collider = gameObject.GetComponent<Collider2D>();
		string layer = LayerMask.LayerToName(gameObject.layer);

		// Without a Collider2D there is nothing to check, so an empty array is returned rather
		// than null.
		if (collider == null)
		{
			return list.ToArray();
		}

		if (collider.isTrigger == false)
		{
			if (layer.Equals("QuestionLayer") == false)
			{
				list.Add(new QuestionObjectChecker.Illegal(
					gameObject,
					QuestionObjectChecker.Status.Error,
					"QuestionLayerが設定されていないコリジョンが存在します."
				));
			}
		}
		else
		{
			// Triggers on other layers are not reported by this branch, whatever their colour.
			if (layer.Equals("QuestionLayer") && (IsBlueArea(collider) == false))
			{
				list.Add(new QuestionObjectChecker.Illegal(
					gameObject,
					QuestionObjectChecker.Status.Warning,
					"オブジェクトが描けないisTriggerなコライダーがあります."
				));
			}
		}

		return list.ToArray();
	}

	#endregion
}
