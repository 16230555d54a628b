/*
 * When in game, adds an HP object configured from the serialized parameters at start, and resets
 * it whenever the question resets.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class HPObjectBridge : MonoBehaviour {
  [SerializeField]
  HPObjectParameter param;
  HPObject hpObject;

  void Start () {
    if (!ExtendUtil.IsInGame ()) {
      return;
    }
    hpObject = gameObject.AddComponent<HPObject> ();
    hpObject.param = param;
    QuestionBase question = FindObjectOfType<QuestionBase> ();
    question.RegisterResetDelegate(OnReset);
  }

  public void OnReset () {
    hpObject.OnReset ();
  }
}
