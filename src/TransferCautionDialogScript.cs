/*
 * Holds a two-button dialog's references so callers can set its message and button labels and
 * reach the buttons to attach handlers. The script itself registers no click behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransferCautionDialogScript : MonoBehaviour {
    [SerializeField] private GameObject[] m_ButtonObjects;      //ボタンオブジェクト
    [SerializeField] private Text m_DialogText;                 //文字
    [SerializeField] private Text m_PublishIdButtonString;    //ボタンラベル
    [SerializeField] private Text m_EnterIdButtonString;       //ボタンラベル
    [SerializeField] private Button m_PublishId;
    [SerializeField] private Button m_EnterId;

    public Button PublishIdButton { get { return this.m_PublishId; } }
    public Button EnterIdButton { get { return this.m_EnterId; } }

    /// <summary>
    /// This property and EnterIdButtonLabel are write-only: labels can be set through them but not
    /// read back.
    /// </summary>
    public string PublishIdButtonLabel
    {
        set { this.m_PublishIdButtonString.text = value; }
    }

    public string EnterIdButtonLabel
    {
        set { this.m_EnterIdButtonString.text = value; }
    }

    // Use this for initialization
    void Start () {
	
	}
	
    /// <summary>
    /// テキストをセットする
    /// </summary>
    /// <param name="_text"></param>
    public void SetString(string _text)
    {
        m_DialogText.text = _text;
    }
}
