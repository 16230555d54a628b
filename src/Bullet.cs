/*
 * Flags this object's missile for disabling whenever its child damage collider deals damage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
  void Start () {
    gameObject.GetComponentInChildren<jp.co.lanvivia.physics.DamageCollision> ().onDamage += delegate {
      gameObject.GetComponent<jp.co.lanvivia.physics.Missile> ().markDisable = true;
    };
  }
}
