/*
 * On each question reset, turns this object's Collider2D off and on and wakes the parent
 * rigidbody, so existing overlaps are detected again.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class AdhesiveDispatcher : MonoBehaviour
	{
		private void Start()
		{
			// リセット時のコールバックを登録
			QuestionBase question = FindObjectOfType<QuestionBase>();
			// FindObjectOfType returning null would throw here, so a QuestionBase must exist in
			// the scene.
			question.RegisterResetDelegate(() => {
				this.RefleshCollision();
			});
		}

		// コリジョンを再び当たり判定を再生成して
        // 取りこぼした分を回収する
		private void RefleshCollision()
		{
			Collider2D clds = this.gameObject.GetComponent<Collider2D>();
			if (clds == null) {
				return;
			}
			clds.enabled = false;
			clds.enabled = true;
			Rigidbody2D body = this.gameObject.GetComponentInParent<Rigidbody2D>();
			if (body != null) {
				body.WakeUp();
			}
		}
	}
}
