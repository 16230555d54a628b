/*
 * Receives the six Unity 2D physics events: enter, stay and exit for triggers with Collider2D, and
 * for collisions with Collision2D.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics {
    public interface IPhysicsCollisionListener
    {
        void OnTriggerEnter2DAction(Collider2D collider);
        void OnTriggerStay2DAction(Collider2D collider);
        void OnTriggerExit2DAction(Collider2D collider);
        void OnCollisionEnter2DAction(Collision2D collision);
        void OnCollisionStay2DAction(Collision2D collision);
        void OnCollisionExit2DAction(Collision2D collision);
    }
}
