/*
 * Records a glued object's parent and local transform, reparents it under the target, and puts the
 * recorded values back on reset.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// 吸着されたとき拡張(Rigidbody2Dを停止させる)と再位置が記憶される
	/// </summary>
	public class AdheredObject : MonoBehaviour
	{
		private Rigidbody2D self;

		private Vector3 localPosition;

		private Vector3 localScale;

		private Vector3 localEulerAngles;

		private Transform parent;

		public void OnAdhere( Transform target )
		{
			self = gameObject.GetComponentInParent<Rigidbody2D>();
			if (self != null) {
				// Puts the nearest Rigidbody2D up the hierarchy to sleep, so it is not simulated
				// until woken.
				self.Sleep();
			}

			parent = transform.parent;

			localPosition = transform.localPosition;
			localScale = transform.localScale;
			localEulerAngles = transform.localEulerAngles;

			Vector3 scale = target.localScale;
			scale.z = 1f;
			target.localScale = scale;

			transform.parent = target;
		}

		public void OnReset()
		{
			// If OnAdhere never ran, this restores a null parent and zero vectors, including a
			// zero scale.
			transform.parent = parent;
			transform.localPosition = localPosition;
			transform.localScale = localScale;
			transform.localEulerAngles = localEulerAngles;
		}
	}
}
