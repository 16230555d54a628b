/*
 * Fills a purchase window for an in-app item from the shop display data of the first stage it
 * unlocks: label, price, frame tint, and a buy button whose click runs only the given action. The
 * free button is hidden and the buy button is centered horizontally, then CreateScrollItem adds
 * the description items under m_Root one at a time. FadeAnime needs the data stored by a
 * successful CreateShopMenuWindow. Disabling the object stops item creation and releases any held
 * thumbnail asset.
 */
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopInfoScript : MonoBehaviour
{
    //各UI
    public Text m_ItemName;
    public Text m_Price;
    public Image m_Frame;
    public Text m_Description;
    public Image m_Thumbnail;
    public Button m_Buy;
    public Button m_Free;
    public RectTransform m_Root;

    GameAsset m_ThumbnailAsset = null;
    QuestionSelectShopData m_QuestionSelectShopData = null;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void CreateShopMenuWindow(IAPItemInformation _iap, UnityEngine.Events.UnityAction _buy)
    {
        bool _isFree = true;

        StageInformation _stage = null;
        // An item with no unlock stage, or a null first entry, leaves the window unchanged.
        if (_iap.applyUnlockStage.Count > 0)
        {
            _stage = _iap.applyUnlockStage[0];
        }
        if (_stage == null)
        {
            return;
        }

        m_QuestionSelectShopData = ShopPurchaseData.GetQuestionSelectShopData(_stage.displayedStageName);

        m_ItemName.text = m_QuestionSelectShopData.ButtonLabel;
        m_Price.text = m_QuestionSelectShopData.Price;

        m_Frame.color = m_QuestionSelectShopData.FrameColor;

        // Assigning a new event replaces every earlier listener, including ones from a previous
        // call, so repeated calls never stack purchase actions.
        Button.ButtonClickedEvent newAction = new Button.ButtonClickedEvent();
        newAction.AddListener(_buy);
        m_Buy.onClick = newAction;

        if (_isFree)
        {
            m_Free.gameObject.SetActive(false);
            // Only x is set to 0 in the parent's space; y and z keep their values.
            Vector3 _pos = m_Buy.transform.localPosition;
            _pos.x = 0;
            m_Buy.transform.localPosition = _pos;
        }

        StartCoroutine(CreateScrollItem(m_QuestionSelectShopData));

    }
    private IEnumerator CreateScrollItem(QuestionSelectShopData _qssd)
    {
        int listLength = _qssd.DescriptionListCount;
        for (int i = 0; i < listLength; i++)
        {
            var _lib = ListItemFactory.createQuestionSelectLayerItem(_qssd.GetDescriptionHeader(i));
            // Waiting on each item's Create keeps the items in description order under m_Root.
            yield return StartCoroutine(_lib.Create((_qssd.GetDescriptionMainText(i))));

            RectTransform rt = (RectTransform)_lib.transform;
            rt.SetParent(m_Root, false);
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();

        if (m_ThumbnailAsset != null)
        {
            m_ThumbnailAsset = AssetLoadManager.Instance.ReleaseAssetRef(m_ThumbnailAsset);
        }
    }

    public IEnumerator FadeAnime()
    {
        float _alpha = 1f;
        Image[] _image = gameObject.GetComponentsInChildren<Image>();
        Text[] _text = gameObject.GetComponentsInChildren<Text>();

        Color _color = m_QuestionSelectShopData.FrameColor;

        while (true)
        {
            // Clamp01 caps one step at 1, so a long frame stall ends the fade at once; otherwise
            // alpha drops by 1.5 per second of frame time.
            float _dim = Mathf.Clamp01(Time.deltaTime * 1.5f);
            _alpha -= _dim;
            foreach (Image _tmp in _image)
            {
                // The ScrollRect image keeps its color, and the Frame image keeps its tint while
                // losing alpha. All other images and texts fade from white.
                if (_tmp.name == "ScrollRect")
                {
                    continue;
                }
                if (_tmp.name == "Frame")
                {
                    _tmp.color = new Color(_color.r, _color.g, _color.b, _alpha);
                }
                else
                {
                    _tmp.color = new Color(1f, 1f, 1f, _alpha);
                }
            }
            foreach (Text _tmp in _text)
            {
                _tmp.color = new Color(1f, 1f, 1f, _alpha);
            }

            if (_alpha <= 0f)
            {
                break;
            }

            yield return null;
        }
    }
}
