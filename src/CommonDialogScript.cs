/*
 * Shows a dialog with either one OK button or a left and right pair, then runs the pressed
 * button's action after the close animation. Each SetDialogParam overload stores the text and
 * actions, hides the unused button group and starts the open animation. OnClickButton records the
 * button id and starts closing. WindowAnimation waits until the animator reaches the matching idle
 * state, and for a close it then calls DialogCloseEvent, which plays a sound and dispatches on the
 * stored id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using jp.co.lanvivia.physics.newui;

/// <summary>
/// 共通ダイアログ
/// </summary>
public class CommonDialogScript : MonoBehaviour
{
    /// <summary>
    /// These ids must match the strings that button events pass to OnClickButton; any other string
    /// closes the dialog but runs no action.
    /// </summary>
    private const string BUTTON_OK      = "ok";     //OKボタンのID
    private const string BUTTON_LEFT    = "left";   //左ボタンのID
    private const string BUTTON_RIGHT   = "right";  //右ボタンのID

    /// <summary>
    /// Animator bool parameters; OpenDialog and OnClose each set one true and the other false.
    /// </summary>
    private const string OPEN_KEY   = "isOpen";
    private const string CLOSE_KEY  = "isClose";

    private const string OPEN   = "collabo@open";
    private const string CLOSE  = "collabo@close";

	[SerializeField] private Animator m_AnimController;		//アニメーションコントローラ
    [SerializeField] private Text m_DialogText;     //テキスト
    [SerializeField] private GameObject m_ButtonRoot;   //ボタンのルート
    [SerializeField] private GameObject m_ButtonOKObject;		//OKボタンのオブジェクト
    [SerializeField] private Text m_ButtonOKText;   //OKボタンのテキスト
    [SerializeField] private Text m_ButtonLeftText; //左ボタンのテキスト
    [SerializeField] private Text m_ButtonRightText; //右ボタンのテキスト
    [SerializeField] private GameObject m_CautionIcon;   //確認アイコン
    [SerializeField] private RectTransform m_ScrollView; //スクロールビュー

    /// <summary>
    /// DialogCloseEvent invokes these without null checks, so the action for every shown button
    /// must be non-null.
    /// </summary>
    private UnityAction m_ButtonOkAction;       //OKボタンのアクション
    private UnityAction m_ButtonLeftAction;     //左ボタンのアクション
    private UnityAction m_ButtonRightAction;    //右ボタンのアクション

    /// <summary>
    /// Stays null until the first press and is never cleared, so an instance accepts only its first
    /// press.
    /// </summary>
    private string m_OnClickArgs;   //ボタンがされたときの引数

    /// <summary>
    /// OkButtonダイアログの初期化
    /// </summary>
    /// <param name="_text">表示文字</param>
    /// <param name="_okText">OKボタンの文字列</param>
    /// <param name="_okAction">OKボタンのアクション</param>
    /// <param name="_fontSize">文字サイズ</param>
    /// <param name="_isIconActive">アイコン表示フラグ</param>
    public void SetDialogParam(string _text, string _okText, UnityAction _okAction, int _fontSize, bool _isIconActive)
    {
        m_DialogText.text = _text;
        m_DialogText.fontSize = _fontSize;
        m_ButtonOKText.text = _okText;
        m_ButtonOkAction = _okAction;
        // The one-button layout hides m_ButtonRoot, while the two-button overload hides
        // m_ButtonOKObject instead.
        m_ButtonRoot.SetActive(false);
        m_CautionIcon.SetActive(_isIconActive);
        if (_isIconActive)
        {
            // With the caution icon shown, the scroll view's local x moves to 45 to make room;
            // without it the x keeps its current value.
            SetScrollViewPosition(new Vector3(45.0f, 0f, 0f));
        }

        //open
        OpenDialog();
    }

    /// <summary>
    /// TwoButtonダイアログの初期化
    /// </summary>
    /// <param name="_text">表示文字</param>
    /// <param name="_leftText">左ボタンの文字列</param>
    /// <param name="_leftAction">左ボタンのアクション</param>
    /// <param name="_rightText">右ボタンの文字列</param>
    /// <param name="_rightAction">右ボタンのアクション</param>
    /// <param name="_fontSize">文字サイズ</param>
    /// <param name="_isIconActive">アイコン表示フラグ</param>
    public void SetDialogParam(string _text, string _leftText, UnityAction _leftAction, string _rightText, UnityAction _rightAction, int _fontSize, bool _isIconActive)
    {
        m_DialogText.text = _text;
        m_DialogText.fontSize = _fontSize;
        m_ButtonLeftText.text = _leftText;
        m_ButtonLeftAction = _leftAction;
        m_ButtonRightText.text = _rightText;
        m_ButtonRightAction = _rightAction;
        m_ButtonOKObject.SetActive(false);
        m_CautionIcon.SetActive(_isIconActive);
        if(_isIconActive)
        {
            SetScrollViewPosition(new Vector3(45.0f,0f,0f));
        }

        //open
        OpenDialog();
    }

    /// <summary>
    /// スクロールビューの表示位置を調整
    /// </summary>
    /// <param name="_position"></param>
    private void SetScrollViewPosition(Vector3 _position)
    {
        // Only x is replaced; y and z keep their current local values.
        Vector3 _fixPos = m_ScrollView.localPosition;
        _fixPos.x = _position.x;
        m_ScrollView.localPosition = _fixPos;
    }

    /// <summary>
    /// ボタンが押されたときのイベント
    /// </summary>
    public void OnClickButton(string _args)
    {
        // A press while the dialog is already closing is ignored, so its action runs once.
        if (m_OnClickArgs != null)
        {
            return;
        }
        m_OnClickArgs = _args;

        //close dialog
        OnClose();
    }

    /// <summary>
    /// ダイアログが閉じたときのイベント
    /// </summary>
    private void DialogCloseEvent()
    {
        // The button sound plays once the close animation has finished, not at the moment of the
        // press.
        SoundManagerScript.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
        switch (m_OnClickArgs)
        {
            case BUTTON_OK:
                m_ButtonOkAction();
                break;
            case BUTTON_LEFT:
                m_ButtonLeftAction();
                break;
            case BUTTON_RIGHT:
                m_ButtonRightAction();
                break;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    private void OpenDialog()
    {
        // Resetting the close flag before raising the open flag leaves the animator with one
        // request, to open.
        m_AnimController.SetBool(CLOSE_KEY, false);
        m_AnimController.SetBool(OPEN_KEY, true);
        // With _isClose false the coroutine only waits for Open_Idle and calls nothing afterwards.
        StartCoroutine(WindowAnimation("Open_Idle", false));
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    private void OnClose()
    {
        m_AnimController.SetBool(OPEN_KEY, false);
        m_AnimController.SetBool(CLOSE_KEY, true);
        StartCoroutine(WindowAnimation("Close_Idle", true));
    }

    /// <summary>
    /// アニメーションが終了するまで待機
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    private IEnumerator WindowAnimation(string _name, bool _isClose)
    {
        // Polling starts after 0.2 seconds and then checks base layer 0 once per frame.
        yield return new WaitForSeconds(0.2f);
        // アニメーションの更新
        while (true)
        {
            var _asi = m_AnimController.GetCurrentAnimatorStateInfo(0);
            // If the named state is never reached, the loop never ends and the close callback
            // never fires.
            if (_asi.IsName(_name))
            {
                break;
            }
            yield return null;
        }

        if(_isClose)
        {
            DialogCloseEvent();
        }
    }
}
