/*
 * A YES/NO dialog built on Dialog. SetParam fills in the text and button labels, and a button
 * press records the choice and starts the close animation. The matching OnPressYes or OnPressNo
 * event is raised only when OnCloseFinished runs, so callers subscribe to those events instead of
 * reading a result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonDialog : Dialog
{
    [SerializeField]
    private Text textArea;

    [SerializeField]
    private GameObject buttonYES;

    [SerializeField]
    private GameObject buttonNO;

    private bool state;

    /// <summary>
    /// Both events start with an empty handler, so they can be invoked without subscribers and
    /// without a null check.
    /// </summary>
    public event Action OnPressYes = () => { };
    public event Action OnPressNo = () => { };

    /// <summary>
    /// パラメター設定
    /// </summary>
    /// <param name="param"></param>
    public void SetParam(Param param)
    {
        textArea.text = param.text;
        buttonYES.gameObject.GetComponentInChildren<Text>().text = param.yesLabel;
        buttonNO.gameObject.GetComponentInChildren<Text>().text = param.noLabel;

        buttonYES.gameObject.SetActive(true);
        buttonNO.gameObject.SetActive(!param.singleButton);
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }

    public void OnPressYES()
    {
        // The choice is only stored here, because the events fire after the close animation, in
        // OnCloseFinished.
        state = true;
        SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
        Close();
    }

    public void OnPressNO()
    {
        state = false;
        SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
        Close();
    }

    public override void OnCloseFinished()
    {
        base.OnCloseFinished();

        // state starts false, so a close not caused by YES, such as Escape handled in
        // Dialog.Update, raises OnPressNo.
        if (state)
        {
            OnPressYes();
        }
        else
        {
            OnPressNo();
        }
    }

    public class Param
    {
        public string text;
        public string yesLabel = "YES";
        public string noLabel = "NO";
        public bool singleButton;
    }

}
