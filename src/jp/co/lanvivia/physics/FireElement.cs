/*
 * Lights the fire object once any target-tagged trigger has stayed inside for longer than duration
 * seconds. Overlapping colliders are tracked in a list, so the timer runs while at least one of
 * them remains. Ignition is latched by a negative time until the gimmick resets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics{
public class FireElement : QuestionGimmickBehaviour {
  public string targetTag;
  public float duration;
  public GameObject fire;
  float time;
  List<Collider2D> collidedList = new List<Collider2D> ();
  public bool IsIgnite{ get{ return time < 0f; } }
  protected override void OnStart () {}
  protected override void OnReset () {
    collidedList.Clear ();
    time = 0f;
    fire.SetActive (false);
  }
  protected override void OnUpdate () {
    if (time < 0f) {
      return;
    }
    bool collided = 0 < collidedList.Count;
    if (collided) {
      if (duration < time) {
        fire.SetActive (true);
        time = -1f;
        return;
      }
      time += Time.deltaTime;
    } else {
      // Clearing time when nothing overlaps means contact must be continuous; a brief exit
      // restarts the count.
      time = 0f;
    }
  }
  void OnTriggerEnter2D(Collider2D collider) {
    if (!IsInGame ()) {
      return;
    }
    if (IsIgnite) {
      return;
    }
    GameObject obj = collider.gameObject;
    if (obj.tag != targetTag) {
      return;
    }
    if (!collidedList.Contains (collider)) {
      collidedList.Add (collider);
    }
  }
  void OnTriggerExit2D(Collider2D collider) {
    if (!IsInGame ()) {
      return;
    }
    if (IsIgnite) {
      return;
    }
    GameObject obj = collider.gameObject;
    if (obj.tag != targetTag) {
      return;
    }
    if (collidedList.Contains (collider)) {
      collidedList.Remove (collider);
    }
  }
}
}
