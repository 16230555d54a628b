/*
 * Plays the Anim state once after a random delay between min and max seconds; a question reset
 * restarts the timer with the same delay.
 */
using UnityEngine;
using System;

public class RandomAnimator : MonoBehaviour {
  [SerializeField]
  float min;
  [SerializeField]
  float max;

  float time = 0f;
  float target;

  void Start () {
    if (!ExtendUtil.IsInGame ()) {
      return;
    }
    FindObjectOfType<QuestionBase> ().RegisterResetDelegate (
      delegate {
        time = 0f;
      }
    );
    target = UnityEngine.Random.Range (min, max);
  }

  void Update () {
    if (time < 0f) {
      return;
    }

    time += Time.deltaTime;

    if (time >= target) {
      Animator animator = gameObject.GetComponent<Animator> ();
      animator.Play ("Anim", 0, 0f);
      // Negative time marks the animation as played and stops the timer.
      time = -1f;
    }
  }
}
