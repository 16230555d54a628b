/*
 * Damage multiplier applied to collisions with objects carrying the given tag.
 */
using UnityEngine;
using System;

namespace jp.co.lanvivia.physics{
[Serializable]
public class HPObjectEffectData {
  public string tag;
  public float ratio;
}
}
