/*
 * Relays 2D collision stay and exit events from this collider to the nearest Dredge on this object
 * or its parents, and does nothing if there is none.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class DredgeCollision : MonoBehaviour
	{

		void OnCollisionStay2D(Collision2D collision)
		{
			var d = gameObject.GetComponentInParent<Dredge>();
			if (d == null)
			{
				return;
			}

			d.OnCollisionStayAction(collision);

		}

		void OnCollisionExit2D(Collision2D collision)
		{
			var d = gameObject.GetComponentInParent<Dredge>();
			if (d == null)
			{
				return;
			}

			d.OnCollisionExitAction(collision);

		}

	}
}
