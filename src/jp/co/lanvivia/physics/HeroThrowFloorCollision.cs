/*
 * Passes collisions on this floor object to the nearest HeroThrowManager among its parents, which
 * checks whether the tracked thrown body touched it.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class HeroThrowFloorCollision : MonoBehaviour
    {
        void OnCollisionEnter2D(Collision2D collision)
        {
            var body = gameObject.GetComponentInParent<HeroThrowManager>();
            if (body == null)
            {
                return;
            }
            body.OnCollision(collision);
        }
    }
}
