/*
 * Shows an HP object's gauge and floating damage numbers. The gauge is scaled along x by the
 * remaining ratio, clamped to 0..1. Each shown number is tracked until it reports finished, and
 * Update then destroys it. Disabling or resetting destroys every number still shown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics{
public class HPObjectUI : MonoBehaviour {
  [SerializeField]
  Transform gauge;
  [SerializeField]
  GameObject damageDisplay;

  [SerializeField]
  List<HPObjectDamageDisplay> damageDisplayList = new List<HPObjectDamageDisplay> ();

  void OnDisable () {
    for (int i = damageDisplayList.Count - 1; 0 <= i; i--) {
      HPObjectDamageDisplay d = damageDisplayList [i];
      Destroy (d.gameObject);
    }
    damageDisplayList.Clear ();
  }

  void Update () {
    // Walks backwards so RemoveAt does not shift entries still to be checked.
    for (int i = damageDisplayList.Count - 1; 0 <= i; i--) {
      HPObjectDamageDisplay d = damageDisplayList [i];
      if (d.IsFinished) {
        Destroy (d.gameObject);
        damageDisplayList.RemoveAt (i);
      }
    }
  }

  public void ShowDamageDisplay (float damage, Vector2 position) {
    GameObject obj = Instantiate (damageDisplay);
    // Parented to the UI's grandparent so numbers don't follow the UI; when the UI sits directly
    // under the HP object, that is the HP object's parent.
    obj.transform.parent = transform.parent.parent;
    obj.transform.position = position;
    obj.transform.eulerAngles = Vector3.zero;
    obj.SetActive (true);
    HPObjectDamageDisplay item = obj.GetComponent<HPObjectDamageDisplay> ();
    damageDisplayList.Add (item);
    item.SetNumber(damage);
    item.Play ();
  }

  public void UpdateHPGauge (float ratio) {
    if (gauge == null) {
      return;
    }
    ratio = Mathf.Max (0f, ratio);
    ratio = Mathf.Min (1f, ratio);

    gauge.transform.localScale = new Vector3 (ratio, 1f, 1f);
  }

  public void Reset () {
    foreach (HPObjectDamageDisplay d in damageDisplayList) {
      Destroy (d.gameObject);
    }
    damageDisplayList.Clear ();
  }
}
}
