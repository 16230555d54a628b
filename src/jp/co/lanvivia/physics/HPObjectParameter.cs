/*
 * Tunable settings for an HP object: health, defence, damage clamps, mass multiplier,
 * invincibility window, UI scale, ignored tags and a tagged damage multiplier.
 */
using UnityEngine;
using System;

namespace jp.co.lanvivia.physics{
[Serializable]
public class HPObjectParameter {
  public bool receiveDamageOnCollision = true;
  public float def;
  public float mass = 1f;
  public float hp = 1000f;
  public float maxDamage = 999999f;
  public float minDamage = 1f;
  public HPObjectEffectData effect = new HPObjectEffectData();
  public float invisibleTime = 0.2f;
  public float scale = 1f;
  public bool isSkipDeadAction;
  public string[] ignoreTag;
}
}
