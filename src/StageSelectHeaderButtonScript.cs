/*
 * Drives the stage-select header. UpdateShopBadge shows or hides the shop icon, the Mirrativ
 * button and the count of stages left to purchase. OnClick plays the button sound, then maps a
 * button's string parameter to a layer change or a deep link call.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectHeaderButtonScript : MonoBehaviour {

    private const string BACK = "back";
    private const string MENU = "menu";
    private const string SHOP = "shop";
    private const string MIRRATIV = "mirrativ";

    [SerializeField]
    private GameObject m_ShopIcon;
    [SerializeField]
    private GameObject m_BadgeIcon;
    [SerializeField]
    private GameObject m_MirrativButton;

    /// <summary>
    /// バッジ更新
    /// </summary>
    public void UpdateShopBadge()
    {
        // In the tutorial the shop icon and Mirrativ button are hidden, and the badge is left as
        // it was.
        if (GameData.IsTutorial)
        {
            m_ShopIcon.SetActive(false);
            m_MirrativButton.SetActive(false);
            return;
        }

        m_ShopIcon.SetActive(true);

        // The Mirrativ button follows GameData.ShowMirrativFlag on every call outside the
        // tutorial.
        m_MirrativButton.SetActive(GameData.ShowMirrativFlag);

        int remainPurchaseStage = GameData.GetRemainPurchaseStage();
        Debug.Log("RemainPurchaseStage : " + remainPurchaseStage);

        // A zero count hides the badge; any other count is written into its child Text as a
        // string.
        if (remainPurchaseStage == 0)
        {
            m_BadgeIcon.SetActive(false);
        }
        else
        {
            Text badgeIconText = m_BadgeIcon.transform.FindChild("Text").GetComponent<Text>();
            badgeIconText.text = remainPurchaseStage + string.Empty;
        }
    }

    /// <summary>
    /// A parameter that matches none of the four constants only plays the sound.
    /// </summary>
    public void OnClick(string _param)
    {
        SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
        switch (_param)
        {
            case BACK:
                SingletonScript<LayerManagerScript>.Instance.ChangePrevLayer();
                break;
            case MENU:
                SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.OPTION, true);
                break;
            case SHOP:
                SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.SHOP, true);
                break;
            case MIRRATIV:
                SingletonScript<UtilityManagerScript>.Instance.CallMirrativDeepLink();
                break;
        }
    }
}
