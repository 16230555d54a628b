/*
 * Added to each collider under an element, forwards trigger stay and exit events to the nearest
 * DouruDouruElement above it, doing nothing when none is found.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class DouruDouruElementCollision : MonoBehaviour
	{
		void OnTriggerStay2D(Collider2D collider)
		{
            DouruDouruElement parent = this.gameObject.GetComponentInParent<DouruDouruElement>();
            if (parent == null)
            {
                return;
            }
            parent.OnTriggerStayAction(collider);
			
		}

		void OnTriggerExit2D(Collider2D collider)
		{
            DouruDouruElement parent = this.gameObject.GetComponentInParent<DouruDouruElement>();
            if (parent == null)
            {
                return;
            }
            parent.OnTriggerExitAction(collider);
		}
	}
}
