/*
 * Deals a fixed amount of damage to the HP object above whatever this object touches, by trigger
 * or by collision, and then raises onDamage. Colliders that are triggers, carry
 * DamageIgnoreCollision or have an ignored tag are skipped. For triggers, the contact point is
 * found by a box cast over this object's BoxCollider2D.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics{
public class DamageCollision : MonoBehaviour {
  /// <summary>
  /// Starts with an empty handler so it can be raised without a null check.
  /// </summary>
  public event Action onDamage = delegate {};
  public float damage;
  public List<string> ignoreTags;
  public string debug;

  void OnTriggerEnter2D(Collider2D collider) {
    if (!IsTarget (collider)) {
      return;
    }
    OnDamage (collider.gameObject, GetContactPosition(collider));
  }

  void OnCollisionEnter2D(Collision2D collision) {
    Collider2D collider = collision.collider;
    if (!IsTarget (collider)) {
      return;
    }
    OnDamage (collider.gameObject, collision.contacts [0].point);
  }

  // 当たった相手がダメージ当たり判定を受けるかチェック
  bool IsTarget (Collider2D collider) {
    if (collider.isTrigger) {
      return false;
    }
    if (collider.gameObject.GetComponent<DamageIgnoreCollision>() != null) {
      return false;
    }
    if (ignoreTags.Contains (collider.gameObject.tag)) {
      return false;
    }
    return true;
  }

  // 当たった相手の位置を取得
  Vector2 GetContactPosition(Collider2D collider) {
    BoxCollider2D box = gameObject.GetComponent<BoxCollider2D> ();
    RaycastHit2D[] hits = Physics2D.BoxCastAll ((Vector2) transform.position + box.offset, box.size, transform.eulerAngles.z, Vector2.zero);
    foreach (var hit in hits) {
      if (hit.collider.gameObject.GetInstanceID() == collider.gameObject.GetInstanceID()) {
        return hit.point;
      }
    }
    // Falls back to the hit object's position when the box cast finds no hit on it.
    return collider.transform.position;
  }

  void OnDamage(GameObject obj, Vector2 contact) {
    HPObject hp = obj.GetComponentInParent<HPObject> ();
    if (hp == null) {
      return;
    }
    hp.Damage (damage, contact);
    onDamage ();
  }
}
}
