/*
 * Drives one dialog's Animator: Open and Close restart their states from time zero, and
 * OnCloseFinished deactivates the object.
 */
using UnityEngine;

public class TitleViewDialog : MonoBehaviour {

  public void Open() {
    gameObject.GetComponent<Animator>().Play("Open", 0, 0f);
  }

  public void Close() {
    gameObject.GetComponent<Animator>().Play("Close", 0, 0f);
  }

  public void OnCloseFinished() {
    Debug.Log("CLOSE");
    gameObject.SetActive(false);
  }
}
