/*
 * Switches the color of the Text on the same GameObject between a normal and a pressed color set
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ButtonTextColorChangeScript : MonoBehaviour {

    [SerializeField] private Color m_NomalColor = Color.white;
    [SerializeField] private Color m_PressedColor = Color.white;

    private Text m_SelfText;    //自身のテキスト

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // RequireComponent ensures the Text exists, and both setters rely on this cached
        // reference, so they work only after Awake.
        m_SelfText = gameObject.GetComponent<Text>();
    }

    /// <summary>
    /// テキストカラーの変更(押されたとき)
    /// </summary>
    public void SetTextColorPress()
    {
        m_SelfText.color = m_PressedColor;
    }

    /// <summary>
    /// テキストカラーの変更(通常)
    /// </summary>
    public void SetTextColorNormal()
    {
        m_SelfText.color = m_NomalColor;
    }
}
