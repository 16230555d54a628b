/*
 * Plays a damage animation each time the sibling HP object takes damage, and stops the animator
 * once that object is dead. Setup runs lazily in the first Update, so the HP object must already
 * be attached by then.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class DamageTargetObject : MonoBehaviour {
  [SerializeField]
  float speed;

  bool initialized = false;
  HPObject hp;
  Animator animator;
  Rigidbody2D self;

  [SerializeField]
  bool useReset;

  void Init () {
    initialized = true;
    self = gameObject.GetComponent<Rigidbody2D> ();
    animator = gameObject.GetComponentInChildren<Animator> ();
    hp = gameObject.GetComponent<HPObject> ();
    hp.onDamage += this.OnDamage;
    // Without this reset, an animator disabled on death stays off after a question reset.
    if (useReset) {
      FindObjectOfType<QuestionBase> ().RegisterResetDelegate (
        delegate {
          animator.enabled = true;
          animator.Play("Idle", 0, 0f);
        }
      );
    }
  }

  void OnDamage (float damage, Vector2 pos) {
    animator.Play ("Damage", 0, 0f);
  }

  void Update () {
    if (!initialized) {
      Init ();
    }
    if (hp.IsDead) {
      animator.enabled = false;
    }
  }
}
