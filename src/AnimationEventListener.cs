/*
 * Forwards the animation event OnAnimationEnd to the assigned callback, and does nothing when none
 * is set.
 */
using UnityEngine;
using System;

/// <summary>
/// アニメーションの終了イベントを受けて登録された処理を呼ぶ
/// </summary>
public class AnimationEventListener : MonoBehaviour
{
	public Action onAnimationEndAction;

	/// <summary>アニメーションイベントから呼ばれる</summary>
	private void OnAnimationEnd()
	{
		if (onAnimationEndAction != null)
		{
			onAnimationEndAction();
		}
	}
}
