using UnityEngine;

/// <summary>
/// Open and Close play the "Open" and "Close" states, so the Animator must contain both.
/// </summary>
[RequireComponent(typeof(Animator))]
public class Dialog : MonoBehaviour
{
    private Animator animator;

    private bool isCloseFinished;
    /// <summary>
    /// Set once Close starts, so repeated Escape presses do not restart the close animation.
    /// </summary>
    private bool isClosed;

    public bool IsCloseFinished { get { return isCloseFinished; } }

    private void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
    }

    private void Update()
    {
        // Escape, or the Android back key, closes only the topmost dialog, the last one placed
        // under the root.
        if (Input.GetKeyUp(KeyCode.Escape) && !isClosed && transform.GetSiblingIndex() == transform.parent.childCount - 1)
        {
            Close();
        }
    }

    /// <summary>
    /// 開くアニメーション
    /// </summary>
    public virtual void Open()
    {
        animator.Play("Open", 0, 0.0f);
    }

    /// <summary>
    /// 閉じるアニメーション
    /// </summary>
    public virtual void Close()
    {
        isClosed = true;
        animator.Play("Close", 0, 0.0f);
    }

    /// <summary>
    /// 閉じる処理が終わったメソッド
    /// </summary>
    public virtual void OnCloseFinished()
    {
        // DialogManager destroys the dialog on the next frame that sees this flag.
        isCloseFinished = true;
    }

}
