/*
 * Marks a question element clear when the sibling HP object's dead state matches deadOnClear, so a
 * question can require an object to be destroyed or to survive.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class HPObjectQuestionElement : MonoBehaviour {
  HPObject target;
  QuestionElement element;
  public bool deadOnClear = true;
  void Update () {
    if (!ExtendUtil.IsInGame ()) {
      return;
    }
    if (element == null) {
      element = QuestionElement.Create (gameObject);
      element.AllDeleteColliderEvents ();
      FindObjectOfType<QuestionJudgeManager> ().AddElement (element);
    }
    if (target == null) {
      target = gameObject.GetComponent<HPObject> ();
    }

    element.IsClear = target.IsDead == deadOnClear;
  }
}
