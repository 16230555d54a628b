/*
 * A singleton window that tracks whether it is open and restarts its Open or Close animator state
 * on each call. It also opens URLs in the system browser once every touch has been released.
 */
using UnityEngine;
using System.Collections;

public class PrivacyPolicyViewer : SingletonScript<PrivacyPolicyViewer>
{
    private bool isOpen = false;  //!< ウィンドウ表示中

    public bool IsOpen
    {
        get { return isOpen; }
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    public void Open()
    {
        this.isOpen = true;
        // Layer 0 with normalizedTime 0 replays the state from its start, even if it is already
        // playing.
        this.gameObject.GetComponent<Animator>().Play("Open",0,0.0f);
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    public void Close()
    {
        this.isOpen = false;
        this.gameObject.GetComponent<Animator>().Play("Close", 0, 0.0f);
        SoundManagerScript.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
    }

    /// <summary>
    /// URLを開く
    /// </summary>
    public void OpenURL(string url)
    {
        StartCoroutine(OpenURLImpl(url));
    }

    /// <summary>
    /// URLを開く
    /// </summary>
    private IEnumerator OpenURLImpl(string url)
    {
        // Waits until no finger is down and then one extra frame before Application.OpenURL hands
        // control to the browser.
        while (Input.touchCount > 0)
        {
            yield return null;        // ボタンを離すまで待つ
        }
        yield return null;    // 1フレーム待つ

        Application.OpenURL(url); // ブラウザを開く
    }
}
