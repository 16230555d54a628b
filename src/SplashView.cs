/*
 * Hide starts a coroutine that plays the child Animator's Hide state, then deactivates this object
 * 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SplashView : MonoBehaviour {
  public void Hide() {
    StartCoroutine(HideImpl());
  }

  private IEnumerator HideImpl() {
    gameObject.GetComponentInChildren<Animator>().Play("Hide");
    yield return new WaitForSeconds(0.1F);
    gameObject.SetActive(false);
  }

}
