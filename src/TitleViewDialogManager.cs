/*
 * Keeps at most one dialog current: Open closes the previous one, then shows the indexed dialog
 * with the shared background, while Close hides the background and forgets the current dialog.
 */
using UnityEngine;

public class TitleViewDialogManager : MonoBehaviour {
  [SerializeField]TitleViewDialog[] dialogList;
  [SerializeField]GameObject background;
  TitleViewDialog currentDialog;

  public TitleViewDialog Open(int index) {
    if (currentDialog != null) {
      currentDialog.Close();
    }
    dialogList[index].gameObject.SetActive(true);
    dialogList[index].Open();
    background.SetActive(true);
    currentDialog = dialogList[index];
    return dialogList[index];
  }

  public void Close(TitleViewDialog dialog) {
    dialog.Close();
    background.SetActive(false);
    currentDialog = null;
  }

  public void Close() {
    if (currentDialog != null) {
      this.Close(currentDialog);
    }
  }
}
