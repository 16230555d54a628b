/*
 * Handles the stage-select header. OnClick maps a string parameter to going back to the title,
 * opening the option or shop layer behind a loading transition, launching the MIRRATIV deep link,
 * or opening the privacy policy, with each click playing the button sound. Update routes the
 * Escape key to the same back action, and UpdateShopBadge sets the shop and MIRRATIV button
 * visibility and the badge count.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.lanvivia.physics.data;

public class QuestionSelectHeaderButtonScript : MonoBehaviour
{
    private const string BACK = "back";
    private const string MENU = "menu";
    private const string SHOP = "shop";
    private const string MIRRATIV = "mirrativ";
    private const string PRIVACY_POLICY = "pp";

    [SerializeField]  //セルフでセットした要素
    private GameObject m_ShopIcon, m_BadgeIcon, m_HeaderMaskObject, m_MirrativButton;

    /// <summary>
    /// Set on an Escape-triggered back and cleared only inside the loading callback, so repeated
    /// Escape presses during the transition start it once.
    /// </summary>
    private bool m_IsBack;

    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape) && !m_IsBack)
        {
            // Escape closes an open privacy policy first instead of leaving the screen.
            if(PrivacyPolicyViewer.Instance.IsOpen)
            {
                PrivacyPolicyViewer.Instance.Close();
            }
            else
            {
                m_IsBack = true;
                OnClick(BACK);
            }
        }
    }

    public void ShowHeaderButtonMask(bool _visible)
    {
        m_HeaderMaskObject.SetActive(_visible);
    }

    public void                 UpdateShopBadge     ()
    {
        // In the tutorial the shop icon and the MIRRATIV button are hidden; otherwise the badge
        // shows the remaining purchasable stage count and is hidden when that count is zero.
        if(GameData.IsTutorial)
        {
            m_ShopIcon.SetActive(false);
            m_MirrativButton.SetActive(false);
        }
        else
        {
            m_MirrativButton.SetActive(true);
            int _remain = GameData.GetRemainPurchaseStage();
            if (_remain == 0)
            {
                m_BadgeIcon.SetActive(false);
            }
            else
            {
                // The number is written into a child object named Text under the badge.
                Text badgeText = m_BadgeIcon.transform.FindChild("Text").GetComponent<Text>();
                badgeText.text = _remain + "";
            }
        }
    }

    public void                 OnClick             (string _param)
    {
        SoundManagerScript.Instance.SEPlay(SoundManagerScript.SE.BUTTON);

        // Only the five constant strings do anything; any other value just plays the sound.
        switch(_param)   //タグ名で判定
        {
            //前画面に戻る
            case BACK:
                // The layer switch runs inside the loading display's callback, which hides the
                // loader and then requests the next layer; BACK uses Mode.Left while MENU and SHOP
                // use Mode.Right.
                SingletonScript<LoadingDisplay>.Instance.Show(() =>
                {
                    SingletonScript<LoadingDisplay>.Instance.Hide();
                	SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.TITLE, true);

                    m_IsBack = false;
                }, LoadingDisplay.Mode.Left);
                break;

            //オプション画面表示
            case MENU:
                SingletonScript<LoadingDisplay>.Instance.Show(() =>
                {
                    SingletonScript<LoadingDisplay>.Instance.Hide();
                    SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.OPTION, true);
                }, LoadingDisplay.Mode.Right);
                break;

            //ショップ画面表示
            case SHOP:
                SingletonScript<LoadingDisplay>.Instance.Show(() =>
                {
                    SingletonScript<LoadingDisplay>.Instance.Hide();
                    SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.SHOP, true);
                }, LoadingDisplay.Mode.Right);
                break;
            //Mirrativを立ち上げ
            case MIRRATIV:
                SingletonScript<UtilityManagerScript>.Instance.CallMirrativDeepLink();
                break;

            case PRIVACY_POLICY:
                SingletonScript<PrivacyPolicyViewer>.Instance.Open();
                break;
        }
    }
}
