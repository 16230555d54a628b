/*
 * Forwards collisions and trigger entries on a child collider to the HP object among its parents;
 * HPObject attaches this at start.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics{
public class HPObjectCollision : MonoBehaviour {
  void OnCollisionEnter2D (Collision2D collision) {
    HPObject hp = gameObject.GetComponentInParent<HPObject> ();
    hp.OnCollision (collision);
  }

  void OnTriggerEnter2D (Collider2D collider) {
    HPObject hp = gameObject.GetComponentInParent<HPObject> ();
    hp.OnTrigger (collider);
  }
}
}
