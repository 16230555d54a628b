/*
 * Hides this emitter object and spawns a particle effect when it collides with an object carrying
 * the target tag, then restores it on a question reset.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class DisableOnCollision : MonoBehaviour {

  MissileEmitter emitter;
  SpriteRenderer sprite;
  Collider2D collider;
  GameObject effect;
  [SerializeField]
  GameObject particle;
  public string targetTag;

  void Update () {
    if (!ExtendUtil.IsInGame ()) {
      return;
    }
    // The emitter reference doubles as the one-time flag for caching components and registering
    // the reset.
    if (emitter == null) {
      sprite = gameObject.GetComponent<SpriteRenderer> ();
      collider = gameObject.GetComponent<Collider2D> ();
      emitter = gameObject.GetComponent<MissileEmitter> ();
      FindObjectOfType<QuestionBase> ().RegisterResetDelegate (
        delegate {
          emitter.enabled = true;
          sprite.enabled = true;
          collider.enabled = true;
          if (effect != null) {
            Destroy (effect);
          }
        }
      );
    }
  }

  void OnCollisionEnter2D(Collision2D collision) {
    if (collision.collider.gameObject.tag != targetTag) {
      return;
    }
    emitter.enabled = false;
    sprite.enabled = false;
    collider.enabled = false;
    effect = Instantiate (particle);
    effect.SetActive (true);
    // The effect is parented to the question root and placed at this object's position; only the
    // reset delegate destroys it.
    effect.transform.parent = FindObjectOfType<QuestionBase> ().transform;
    effect.transform.position = transform.position;
  }
}
