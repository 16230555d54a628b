/*
 * Fills a window that shows what unlocks an extra item. CreateExUnlockMenuWindow takes the first
 * stage satisfying the condition, looks up its shop display data by the stage's displayed name,
 * sets the item label and a gold or plain frame sprite from the shared system atlas, then starts
 * CreateScrollItem to add the description items under m_Root. FadeAnime reads the stored shop
 * data, so it needs a successful CreateExUnlockMenuWindow first. Disabling the object stops
 * unfinished item creation and releases any held thumbnail asset.
 */
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExUnlockInfoScript : MonoBehaviour
{
    /// <summary>
    /// The properties below append .png for the plain frame and _g.png for the gold one, and the
    /// results are matched against sprite names in the system atlas.
    /// </summary>
    const string FRAME_IMG_NAMEBASE = "ShopThumbFrame";

    //各UI
    public Text m_ItemName;
    public Image m_Frame;
    public Text m_TopDescription;
    public Image m_Thumbnail;
    public Text m_BotDescription;
    public RectTransform m_Root;

    private GameAsset m_ThumbnailAsset = null;
    private QuestionSelectShopData m_QuestionSelectShopData = null;

    private string FRAME_IMG_NAME
    {
        get { return FRAME_IMG_NAMEBASE + ".png"; }
    }

    private string FRAME_G_IMG_NAME
    {
        get { return FRAME_IMG_NAMEBASE + "_g.png"; }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CreateExUnlockMenuWindow(ExtUnlockCondition condition)
    {
        StageInformation _stage = null;
        // With no satisfying stage, or a null first entry, the window is left as it was.
        if (condition.satisfyStages.Count > 0)
        {
            _stage = condition.satisfyStages[0];
        }
        if (_stage == null)
        {
            return;
        }
        //アイテム名に問題名を入れる

        m_QuestionSelectShopData = ShopPurchaseData.GetQuestionSelectShopData(_stage.displayedStageName);

        m_ItemName.text = m_QuestionSelectShopData.ButtonLabel;

        // White leaves the gold sprite untinted, while the plain sprite is tinted with the frame
        // color from the shop data.
        if (m_QuestionSelectShopData.IsGoldFrame)
        {
            m_Frame.color = Color.white;

            Sprite[] _tmp = SingletonScript<UtilityManagerScript>.Instance.SystemSprites;
            // Array.Find gives null when no sprite has that name, so the frame is left without a
            // sprite.
            Sprite _goldFrame = System.Array.Find(_tmp, (Sprite _s) => { return _s.name == FRAME_G_IMG_NAME; });
            m_Frame.sprite = _goldFrame;
        }
        else
        {
            m_Frame.color = m_QuestionSelectShopData.FrameColor;

            Sprite[] _tmp = SingletonScript<UtilityManagerScript>.Instance.SystemSprites;
            Sprite _frame = System.Array.Find(_tmp, (Sprite _s) => { return _s.name == FRAME_IMG_NAME; });
            m_Frame.sprite = _frame;
        }

        StartCoroutine(CreateScrollItem(m_QuestionSelectShopData));
    }
    private IEnumerator CreateScrollItem(QuestionSelectShopData _qssd)
    {
        int listLength = _qssd.DescriptionListCount;
        for (int i = 0; i < listLength; i++)
        {
            var _lib = ListItemFactory.createQuestionSelectLayerItem(_qssd.GetDescriptionHeader(i));
            // Each item's Create coroutine finishes before the item is parented and the next one
            // begins, so items join m_Root in description order.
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
            // Alpha falls 1.5 per second of frame time, so the fade takes about two thirds of a
            // second: at 60 fps each frame removes 0.025, reaching zero after 40 frames.
            float _dim = Mathf.Clamp01(Time.deltaTime * 1.5f);
            _alpha -= _dim;
            foreach (Image _tmp in _image)
            {
                if (_tmp.name == "ScrollRect")
                {
                    continue;
                }
                if (_tmp.name == "Frame")
                {
                    _tmp.color = new Color(_color.r,_color.g,_color.b, _alpha);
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
