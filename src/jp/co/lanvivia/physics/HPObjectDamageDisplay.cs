/*
 * Animates a floating damage number. After Play, it moves under gravity from its start velocity
 * and fades its label colour from start to end over duration. It reports itself finished once time
 * passes duration, leaving the UI to destroy it.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

namespace jp.co.lanvivia.physics{
public class HPObjectDamageDisplay : MonoBehaviour {
  [SerializeField]
  float duration;
  [SerializeField]
  Vector2 velocity;
  [SerializeField]
  Color start;
  [SerializeField]
  Color end;
  [SerializeField]
  int sortingOrder;

  float time = 0f;
  bool isFinished = false;
  public bool IsFinished{ get{ return isFinished; } }
  bool isPlayed = false;
  SpriteLabel display;

  void Update () {
    if (!isPlayed) {
      return;
    }
    if (time > duration) {
      isFinished = true;
    }
    velocity += Physics2D.gravity * Time.deltaTime;
    Vector2 pos = transform.position;
    pos += velocity * Time.deltaTime;
    transform.position = pos;

    display.color = Color.Lerp (start, end, time / duration);

    time += Time.deltaTime;
  }

  public void Play() {
    isFinished = false;
    isPlayed = true;
    display = GetComponent<SpriteLabel> ();
    display.order = sortingOrder;
  }

  public void SetNumber(float damage) {
    // Rounds up, so 0.2 damage shows as 1.
    gameObject.GetComponent<SpriteLabel> ().Value = Mathf.CeilToInt(damage);
  }
}
}
