/*
 * Tracks health for a physics object. Damage accumulates from collisions, scaled by speed, gravity
 * and mass; from bombs under the question root; or from direct Damage calls. Once damage reaches
 * hp, the object fades out with its colliders off. Start finds the parent Rigidbody2D, attaches an
 * HPObjectCollision forwarder to each child collider not marked to be ignored, and finds or spawns
 * the UI. Those forwarders call OnCollision and OnTrigger. Each accepted hit restarts a short
 * invincibility window, and OnReset restores health, colliders, body mode and alpha.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics {
public class HPObject : MonoBehaviour {
  public HPObjectParameter param = new HPObjectParameter();

  /// <summary>
  /// Starts with an empty handler; listeners receive the clamped damage before it is floored at
  /// zero.
  /// </summary>
  public event Action<float, Vector2> onDamage = delegate {};
  HPObjectUI ui;
  Rigidbody2D self;
  Collider2D[] colliderList;

  /// <summary>
  /// Accumulated damage, capped at param.hp; HP is param.hp minus this.
  /// </summary>
  float damage;
  /// <summary>
  /// Captured in LateUpdate, so OnCollision sees the speed from before the physics step that
  /// produced the impact.
  /// </summary>
  Vector2 velocity = Vector2.zero;
  Coroutine deadCoroutine;
  bool isDead;

  public float HP{ get{ return param.hp - damage; } }
  public bool IsDead {
    get {
      return isDead;
    }
  }

  /// <summary>
  /// Seconds since the last accepted hit; starting at zero also makes the object invincible right
  /// after Start.
  /// </summary>
  float time;
  public bool Invincible {
    get{ return time < param.invisibleTime; }
  }

  bool isKinematick;

  void Start () {
    self = gameObject.GetComponentInParent<Rigidbody2D> ();
    // Saved so OnReset can restore the body mode that DeadImpl changes.
    isKinematick = self.isKinematic;
    InitCollider ();
    InitUI ();
    InitParam ();
  }

  void Update () {
    time += Time.deltaTime;
  }

  void LateUpdate () {
    velocity = self.velocity;
  }

  public void OnTrigger(Collider2D collider) {
    if (!IsTarget (collider)) {
      return;
    }

    float damage = GetExplosionDamage (collider.gameObject);
    // Only bomb-driven triggers deal damage; zero means no bomb applies.
    if (damage <= 0f) {
      return;
    }
    Damage (damage, (Vector2) transform.position);
  }

  public void OnCollision(Collision2D collision) {
    if (collision.collider.gameObject.GetComponent<DamageIgnoreCollision>() != null) {
      return;
    }

    if (!param.receiveDamageOnCollision) {
      return;
    }

    if (!IsTarget (collision.collider)) {
      return;
    }

    Vector2 pos = transform.position;
    Vector2 posDiff = collision.contacts[0].point - pos;
    float damage = 0f;
    Rigidbody2D targetBody = collision.collider.gameObject.GetComponentInParent<Rigidbody2D> ();

    float a_m = self.mass * param.mass;
    // Gravity scales are floored at 0.01 so a zero-gravity body still contributes.
    float a_g = Mathf.Max (0.01f, self.gravityScale);
    float a_v = velocity.magnitude;
    if (targetBody == null) {
      // Against a body-less surface, damage grows with own speed and how directly it moves toward
      // the contact point. Example: gravity 1, speed 3, head-on gives 30; moving away gives a
      // negative value that Damage raises to minDamage.
      float normal = Vector3.Dot (posDiff.normalized, velocity.normalized);

      damage = a_g * a_v * 10f * normal;
    } else {
      float b_m = targetBody.mass;
      float b_g = Mathf.Max (0.01f, targetBody.gravityScale);
      float b_v = targetBody.velocity.magnitude;

      // Example: a 2 kg body at speed 5 with gravity 1 hitting this still object with a_m 1 gives
      // max(0, 2 × max(1, 5) − 1) = 9 before defence and clamps.
      damage = Mathf.Max (0f, b_m * Mathf.Max (1f, a_v * a_g + b_v * b_g) - a_m);
    }
    damage = AddDamageEffect (collision.collider.gameObject, damage);
    Damage (damage, collision.contacts[0].point);
  }

  /// <summary>
  /// Subtracts defence, then clamps to minDamage..maxDamage. Example: raw 3 with def 5 gives -2,
  /// raised to the default minimum of 1. Returns the clamped value even when invincibility drops
  /// the hit.
  /// </summary>
  public float Damage(float damage, Vector2 hit) {
    damage -= param.def;
    damage = Mathf.Min(damage, param.maxDamage);
    damage = Mathf.Max(damage, param.minDamage);
    OnDamage (damage, hit);
    return damage;
  }

  void OnDamage (float value, Vector2 hit) {
    // Hits during the window are dropped entirely, including the event and the UI update.
    if (Invincible) {
      return;
    }

    time = 0f;
    onDamage (value, hit);
    // マイナスになると回復してしまうので
    value = Mathf.Max (0f, value);
    // Example: hp 1000 with 950 taken; 80 more caps the total at 1000, empties the gauge and calls
    // Dead.
    damage = Mathf.Min (param.hp, damage + value);
    ui.UpdateHPGauge ((param.hp - damage) / param.hp);
    ui.ShowDamageDisplay (value, hit);

    if (damage >= param.hp) {
      Dead ();
    }
  }

  /// <summary>
  /// Stops a running fade and undoes the changes made by DeadImpl; it uses ui, so Start must have
  /// run.
  /// </summary>
  public void OnReset () {
    time = 0f;
    isDead = false;
    InitParam ();
    ui.Reset ();
    if (deadCoroutine != null) {
      StopCoroutine (deadCoroutine);
    }
    Rigidbody2D body = self;
    SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer> ();
    TextMesh[] textMeshList = gameObject.GetComponentsInChildren<TextMesh> ();

    body.isKinematic = isKinematick;
    foreach (Collider2D c in colliderList) {
      c.enabled = true;
    }
    foreach (SpriteRenderer r in spriteRenderers) {
      Color c = r.color;
      c.a = 1f;
      r.color = c;
    }
    foreach (TextMesh r in textMeshList) {
      Color c = r.color;
      c.a = 1f;
      r.color = c;
    }
  }

  /// <summary>
  /// Uses ui, which is why Start calls InitUI first.
  /// </summary>
  void InitParam () {
    damage = 0f;
    ui.UpdateHPGauge (1f);
  }

  /// <summary>
  /// Reuses a child HPObjectUI if present; otherwise it loads the prefab and places it at the
  /// hp_ui_anchor child, or offsets it by a quarter of the first child sprite's width and half its
  /// height.
  /// </summary>
  void InitUI() {
    ui = gameObject.GetComponentInChildren<HPObjectUI> ();
    if (ui != null) {
      return;
    }
    // UIの設定
    GameObject prefab = Resources.Load("Prefab/HP/HPObjectUI") as GameObject;
    GameObject uiObject = (GameObject) Instantiate(prefab);
    ui = uiObject.GetComponent<HPObjectUI> ();

    SpriteRenderer renderer = gameObject.GetComponentInChildren<SpriteRenderer> ();
    Vector2 size = renderer.bounds.size;
    ui.transform.parent = transform;
    Transform anchor = transform.FindChild ("hp_ui_anchor");
    if (anchor != null) {
      ui.transform.position = anchor.position;
    } else {
      ui.transform.localPosition = new Vector3 (
        size.x / 4f,
        size.y / 2f,
        0f
      );
    }
    ui.transform.localEulerAngles = Vector3.zero;
    ui.transform.localScale = new Vector3 (param.scale, param.scale, 1f);
  }

  void InitCollider () {
    // All child colliders are kept for toggling on death and reset; only the ones not marked to be
    // ignored get the forwarder.
    colliderList = gameObject.GetComponentsInChildren<Collider2D> ();
    foreach (Collider2D c in colliderList) {
      if (c.gameObject.GetComponent<DamageIgnoreCollision>() != null) {
        continue;
      }
      c.gameObject.AddComponent<HPObjectCollision> ();
      c.enabled = true;
    }
  }

  float GetExplosionDamage(GameObject target) {
    // 爆発ダメージ
    if (target.transform.parent == null) {
      return 0f;
    }
    BombObject bomb = target.transform.parent.gameObject.GetComponentInChildren<BombObject> ();
    if (bomb != null && target.transform.parent.gameObject.tag == "question_root") {
      return bomb.power * 100;
    }
    return 0f;
  }

  public void Dead () {
    if (isDead) {
      return;
    }
    isDead = true;
    // IsDead still reports true, but the object neither fades nor loses its colliders.
    if (param.isSkipDeadAction) {
      return;
    }

    deadCoroutine = StartCoroutine (DeadImpl ());
  }

  /// <summary>
  /// Makes the body kinematic and turns colliders off, fades child sprites and text meshes over 0.2
  /// seconds, then makes the body non-kinematic.
  /// </summary>
  IEnumerator DeadImpl () {
    Rigidbody2D _body = self;
    SpriteRenderer[] _spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer> ();
    TextMesh[] _textMeshList = gameObject.GetComponentsInChildren<TextMesh> ();

    _body.isKinematic = true;
    foreach (Collider2D _c in colliderList) {
      _c.enabled = false;
    }
    float _max = 0.2f;
    float _t = 0f;
    while (_t <= _max) {
      foreach (SpriteRenderer _r in _spriteRenderers) {
        Color _c = _r.color;
        _c.a = Mathf.Lerp (1f, 0f, Mathf.Min (1f, _t / _max));
        _r.color = _c;
      }
      foreach (TextMesh _r in _textMeshList) {
        Color _c = _r.color;
        _c.a = Mathf.Lerp (1f, 0f, Mathf.Min (1f, _t / _max));
        _r.color = _c;
      }
      _t += Time.deltaTime;
      yield return null;
    }
    // The loop can stop just short of a full fade, so sprites are pinned at zero here; text meshes
    // keep their last loop value.
    foreach (SpriteRenderer _r in _spriteRenderers) {
      Color _c = _r.color;
      _c.a = 0f;
      _r.color = _c;
    }

    _body.isKinematic = false;
  }

  float AddDamageEffect (GameObject target, float damage) {
    HPObjectEffectData _param = param.effect;
    // Example: a ratio of 0.5 halves collision damage from objects carrying the effect's tag.
    if (_param.tag == target.tag) {
      return damage * _param.ratio;
    }
    return damage;
  }

  // 当たった相手がダメージ判定を受けるかチェック
  bool IsTarget (Collider2D collider) {
    foreach (string tag in param.ignoreTag) {
      if (tag == collider.gameObject.tag) {
        return false;
      }
    }
    return true;
  }
}
}
