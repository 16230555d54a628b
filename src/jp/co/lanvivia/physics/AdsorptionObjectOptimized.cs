/*
 * Makes non-trigger bodies entering this trigger stick. Their child transforms move under a new
 * Anchor object parented here. This object's parent body freezes on contact with a collider that
 * has no rigidbody, or with a kinematic body. Each touched rigidbody is handled once and tracked
 * in targetList with the children it gave up. OnReset returns those children, destroys the emptied
 * anchors and restores the body's original kinematic flag.
 */
using jp.co.lanvivia.physics;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class AdsorptionObjectOptimized : QuestionGimmickBehaviour
	{

		// くっつく前の状態を保持しておく変数
		private bool isKinematic;

		private Rigidbody2D body;

		// 張り付けた物体のリストを保持しておく変数
		private Dictionary<Rigidbody2D, List<Transform>> targetList = new Dictionary<Rigidbody2D, List<Transform>>();

		override protected void OnStart()
		{
			// くっつき前の状態を保持しておく
			body = gameObject.GetComponentInParent<Rigidbody2D>();
			if (body != null)
			{
				// Captured once at start; OnReset restores this value however many contacts
				// changed it.
				isKinematic = body.isKinematic;
			}
		}

		/// <summary>
		/// Children are returned to their original body with world positions kept; the emptied
		/// anchors are destroyed and the bodies can stick again.
		/// </summary>
		override protected void OnReset()
		{
			// 登録したものを、元の親の子にする
			foreach (var pair in targetList)
			{
				foreach (var target in pair.Value)
				{
					// 空になるアンカーは破棄する
					if (target.parent != null && target.parent.parent == transform)
					{
						// Destroy takes effect at frame end, so reparenting the child on the next
						// line still works.
						Destroy(target.parent.gameObject);
					}
					target.SetParent(pair.Key.transform, true);
				}
			}
			targetList.Clear();

			// くっつき前の状態に戻しておく
            if (body != null)
            {
				body.isKinematic = isKinematic;
			}
		}

		override protected void OnUpdate()
		{
			
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			// ゲーム中でない場合行わない
			if (!IsInGame())
			{
				return;
			}

			// まず、触れた物体に着目する

            // triggerだった場合何もしない
            if (collider.isTrigger)
            {
                return;
            }
            
			var rigidbody = collider.gameObject.GetComponentInParent<Rigidbody2D>();

			// 物体が無かった場合
			if (rigidbody == null)
			{
				// drawのくっつきの場合描画領域に対してはactiveにしない
				if (collider.gameObject.transform.parent != null &&
					collider.gameObject.transform.parent.gameObject.tag == "draw_root")
				{
					return;
				}

				// 固める
				if (body != null) {
					body.isKinematic = true;
				}
				return;
			}

			// 物体をチェックする

			// 既に触れていた場合は何もしない
			if (targetList.ContainsKey(rigidbody))
			{
				return;
			}

			// まず、触れた物体(GameObject)から子供たちを親(Rigidbody)から離して、
			// リセット時に元の親の子にするように登録しておき、
			// 親(Rigidbody)に対して、固定をかける

			// targetListに触れた物体と、そのリストを登録
			targetList.Add(rigidbody, new List<Transform>());

			// くっつけた物体の親になるアンカーのゲームオブジェクトの作成
			GameObject anchor = new GameObject("Anchor");

			// draw_rootの場合描画領域に対してはactiveにしない
			if (rigidbody.tag == "draw_root")
			{
				anchor.tag = "draw_root";
			}

			// 触れた物体の子を数える
			int childCount = rigidbody.transform.childCount;

			// 親の子 (触れた物体の子)
			for (int i = childCount-1; i >= 0; i--)
			{
				Transform child = rigidbody.transform.GetChild(i);

				// 子の親をアンカーに変更(ワールド座標は保持する)
				child.SetParent(anchor.transform, true);

				// draw_rootの場合描画領域に対してはactiveにしない
				if (rigidbody.tag != "draw_root")
				{
					// 登録
					targetList[rigidbody].Add(child);
				}
			}

			// アンカーをくっつけた親(Rigidbody)の子にして登録
			anchor.transform.SetParent(transform, true);

			// くっつけた親は固める
			if (rigidbody.isKinematic)
			{
                // isKinematicだったら、くっつけ対象もisKinematicにする
				if (body != null)
				{
					body.isKinematic = true;
				}
			}
		}
	}
}
