/*
 * Chooses the target image's sprite once in Awake, based on the language.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 言語ごとに画像を切り替える
/// </summary>
public class SetLanguageImageScript : MonoBehaviour {

    [SerializeField] private Image m_TargetImage;       //画像を切り替えるイメージ
    /// <summary>
    /// Index 0 is used for any non-English setting and index 1 for English, so the array needs at
    /// least two entries.
    /// </summary>
    [SerializeField] private Sprite[] m_LanguageImage;  //言語の画像群

    private void Awake()
    {
        //言語の画像に切り替え
        if (!UtilityManagerScript.Instance.IsEnglish)
        {
            //英語以外
            m_TargetImage.sprite = m_LanguageImage[0];
        }
        else
        {
            m_TargetImage.sprite = m_LanguageImage[1];
        }
    }
}
