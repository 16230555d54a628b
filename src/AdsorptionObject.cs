/*
 * Freezes tagged rigidbodies entering this trigger. If the entering body is already kinematic, it
 * freezes this object's parent body instead. It registers one reset delegate with the question,
 * which undoes every freeze it made.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsorptionObject : MonoBehaviour
{
	public string[] targetTags;

	// 固定をかけるオブジェクトの一時保存リスト
	private List<Rigidbody2D> lockedList = new List<Rigidbody2D>();

	// 自分自身のキネマティックリストにRigidbody2Dを持っていなかった場合の
    // 自分の固定フラグ
	private bool selfLocked = false;

	// リセット時の処理を登録済みか
	private bool resetRegistered = false;

	private void OnTriggerEnter2D(Collider2D collider2D)
	{
		// 固まっている物体を取得
		Rigidbody2D rigidbody = ExtendUtil.GetRigidbody(collider2D.gameObject);

		// nullチェック
		if (rigidbody == null)
		{
			return;
		}

		// くっつく対象かどうかを調査する
		if (IsTarget(collider2D.gameObject))
		{
			// 展開している図形が下にあるならKinematicで停止しておく
			if (!rigidbody.isKinematic)
			{
				// 物体がKinematicになっていないなら
				// Kinematicモード出ないと固められない。
				// 一時保存リストに入れておき
				// Remainder終了時にKinematicの固定を解除する
				rigidbody.isKinematic = true;
				// Only bodies this script made kinematic are recorded, so reset leaves bodies that
				// were kinematic beforehand untouched.
				lockedList.Add(rigidbody);
			}
			else
			{
				// 物体が既にKinematicになっている
				// 展開していない図形が下にある場合

				// くっつき自身がRigidbody2Dを持っていないなら固めない
				var body = gameObject.GetComponentInParent<Rigidbody2D>();
				if (body != null)
				{
					selfLocked = true;
					gameObject.GetComponentInParent<Rigidbody2D>().isKinematic = true;
				}
			}
		}

		// The reset delegate is registered once, at the first trigger entry.
		QuestionBase question = FindObjectOfType<QuestionBase>();
		// Any entry with a rigidbody, target or not, can trigger registration; the flag stops
		// later entries from adding duplicate delegates.
		if (question != null && !resetRegistered)
		{
			resetRegistered = true;
			question.RegisterResetDelegate(() => {
				// 固定してた物体を元に戻す
				foreach (Rigidbody2D body in lockedList)
				{
					body.isKinematic = false;
				}
				lockedList.Clear();

				// 自分で固定をかけていた場合
				if (selfLocked)
				{
					selfLocked = false;
					gameObject.GetComponentInParent<Rigidbody2D>().isKinematic = false;
				}
			});
		}
	}

	/// <summary>
	/// Matches the object's own tag exactly against each entry; an empty targetTags array matches
	/// nothing.
	/// </summary>
	private bool IsTarget(GameObject obj)
	{
		foreach (string tag in targetTags)
		{
			if (obj.tag.Equals(tag))
			{
				return true;
			}
		}
		return false;
	}
}
