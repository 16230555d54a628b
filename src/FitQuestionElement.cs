/*
 * Marks a question element clear while the target is within a set distance of this object and its
 * z rotation lies within range of a set angle. The element is created and registered on the first
 * in-game Update.
 */
using UnityEngine;

public class FitQuestionElement : MonoBehaviour {
  [SerializeField]
  GameObject target;
  [SerializeField]
  float distance;
  [SerializeField]
  float angle;
  [SerializeField]
  float range;

  QuestionElement element;

  void Update () {
    if (!ExtendUtil.IsInGame ()) {
      return;
    }
    if (element == null) {
      element = QuestionElement.Create (gameObject);
      element.AllDeleteColliderEvents ();
      FindObjectOfType<QuestionJudgeManager> ().AddElement (element);
    }

    bool isDistance = Vector3.Distance (target.transform.position, transform.position) < distance;
    bool rotation = CheckRotation () == true;
    element.IsClear = isDistance && rotation;
  }

  public bool CheckRotation () {
    float z = target.transform.eulerAngles.z;
    float angle = this.angle;
    float min = angle - range;
    float max = angle + range;

    // Example: with angle 0 and range 10, min is -10, so a target at z 355 becomes -5 and passes.
    if (min < 0f && 180f < z) {
      z = -Mathf.Abs (z - 360f);
    }

    return (min <= z) && (z <= max);
  }
}
