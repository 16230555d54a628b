/*
 * Moves one particle system with the touch: it starts where a touch begins, follows each move and
 * stops on touch end. The object survives scene loads, and Awake stops the particle so nothing
 * emits before the first touch.
 */
using UnityEngine;
using jp.co.lanvivia.ui.touch;

public class TrailParticle : MonoBehaviour, ITouchEventListener {

  [SerializeField] Camera particleCamera;
  [SerializeField] ParticleSystem particle;

  private void Awake() {
    gameObject.GetComponent<TouchHandler>().RegisterListener(this);
    GameObject.DontDestroyOnLoad(gameObject);
    particle.Stop();
  }

  public void OnTouchBegan(TouchData data) {
    particle.transform.position = particleCamera.ScreenToWorldPoint(data.position);
    particle.Play();
  }

  public void OnTouchMoved(TouchData data) {
    particle.transform.position = particleCamera.ScreenToWorldPoint(data.position);
  }

  public void OnTouchStaytionary(TouchData data) {}

  public void OnTouchEnded(TouchData data) {
    particle.Stop();
  }
}
