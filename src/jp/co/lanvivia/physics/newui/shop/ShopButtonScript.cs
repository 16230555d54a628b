/*
 * Drives one shop list button. Initialize stores the ShopData, sets the click callback with the
 * button index as its string argument, and picks either a tinted frame or the gold frame sprite.
 * It then fills the button face from Name: a "<d>" header shows the rest as text, and a "<u>"
 * header downloads an image in a coroutine and shows it as a sprite. Awake subscribes to the focus
 * animation events. Starting the focus-on animation disables clicking, and the end of the
 * focus-off animation enables it again. OnDestroy frees the downloaded sprite and its texture.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ショップ用ボタンスクリプト
    /// </summary>
    public class ShopButtonScript : MonoBehaviour
    {
        #region Const
        // ボックス丁前文字列
        private const string HEADER_DESCRIPTION = "<d>";
        /// <summary>
        /// Recognised as a header, but Initialize draws nothing for it.
        /// </summary>
        private const string HEADER_IMAGE_B64 = "<i>";
        /// <summary>
        /// With this header, the text after the '&gt;' is passed to GetImage as a URL.
        /// </summary>
        private const string HEADER_URL = "<u>";

        // セールアイコン位置
        private const string SALE_ICON_CHILD_PATH = "Mask/BG/saleicon";
        // ボタンテキスト位置
        private const string BTN_TITLE_CHILD_PATH = "Mask/BG/title";
        // フォーカスフレーム位置
        private const string FOCUS_FRAME_CHILD_PATH = "Mask/BG/FocusFrame";

        // フォーカスON、OFFトリガー名
        private const string TRIGGER_NAME_FOCUS_ON = "focus_on";
        /// <summary>
        /// Animator trigger names fired by FocusOnAnimationStart and FocusOffAnimationStart.
        /// </summary>
        private const string TRIGGER_NAME_FOCUS_OFF = "focus_off";

        // フレームスプライト名ベース名
        private const string FOCUS_FRAME_IMG_NAMEBASE = "shop_buttonframe_arrow";
        #endregion

        #region Public
        /// <summary>
        /// 使用中フレームスプライド名
        /// </summary>
        private string FOCUS_FRAME_IMG_NAME
        {
            // Compared with sprite names in UtilityManagerScript.Instance.SystemSprites, so it
            // includes the ".png" suffix.
            get { return FOCUS_FRAME_IMG_NAMEBASE + ".png"; }
        }

        /// <summary>
        /// 使用中ゴールドフレームスプライド名
        /// </summary>
        private string FOCUS_FRAME_G_IMG_NAME
        {
            // Gives "shop_buttonframe_arrow_g.png". Initialize looks this name up when IsGoldFrame
            // is set.
            get { return FOCUS_FRAME_IMG_NAMEBASE + "_g.png"; }
        }

        /// <summary>
        /// ショップデータ
        /// </summary>
        public ShopData GetShopData
        {
            // Null until Initialize has run.
            get { return m_ShopData; }
        }

        /// <summary>
        /// 使用中枠色
        /// </summary>
        public Color FrameColor
        {
            // Holds the color set in Initialize: FrameColor for a normal frame, or white for a
            // gold frame.
            get { return m_FocusFrame.color; }
        }

        #endregion

        // ボタンオブジェクト
        [SerializeField]
        private RectTransform m_ShopButtonRT = null;

        // 表示名テキスト
        [SerializeField]
        private Text m_ButtonText = null;

        // 表示名イメージ
        [SerializeField]
        private Image m_ButtonImage = null;

        // セールアイコン
        [SerializeField]
        private GameObject m_SaleIcon = null;

        // フォーカスフレーム
        [SerializeField]
        private Image m_FocusFrame = null;

        // Rect外マスクオブジェクト
        [SerializeField]
        private GameObject m_ImageRectMask = null;

        // ショップデータ
        private ShopData m_ShopData = null;

        // URLから作成したスプライト (破棄時に開放)
        private Sprite m_WWWSprite = null;

        // キーブレイク参照
        private Dictionary<string, KeyBreakScript> m_KeyBreakDocs = null;

        // Animatorハッシュ化
        private readonly int HASH_FOCUS = UnityEngine.Animator.StringToHash("FocusOn");
        /// <summary>
        /// HASH_FOCUS is used as a state hash in Animator.Play, and HASH_NORMAL as a trigger id in
        /// PointerExit.
        /// </summary>
        private readonly int HASH_NORMAL = UnityEngine.Animator.StringToHash("Normal");

        #region UnityMethods
        /// <summary>
        /// Awake
        /// </summary>
        void Awake()
        {
            // Subscribing in Awake attaches the handlers before Initialize can start any focus
            // animation.
            ShopButtonAnimationEventListener _sl = m_ShopButtonRT.GetComponent<ShopButtonAnimationEventListener>();
            _sl.OnFocusOffAnimationEnd += OnFocusOffEnd;
            _sl.OnFocusOffAnimationStart += OnFocusOffStart;
            _sl.OnFocusOnAnimationEnd += OnFocusOnEnd;
            _sl.OnFocusOnAnimationStart += OnFocusOnStart;

            // Created here so that KeyBreakRequest can query it without a null check.
            m_KeyBreakDocs = new Dictionary<string, KeyBreakScript>();
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        void Start()
        { }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        void Update()
        { }

        /// <summary>
        /// URLから作成したスプライトとテクスチャを開放
        /// </summary>
        void OnDestroy()
        {
            // Only the sprite built from a download is destroyed here. Its texture is destroyed as
            // well, because Sprite.Create does not take ownership of it.
            if (m_WWWSprite != null)
            {
                Destroy(m_WWWSprite.texture);
                Destroy(m_WWWSprite);
            }
        }
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_index">ボタンインデックス</param>
        /// <param name="_sd">ショップデータ</param>
        /// <param name="_defaultSelect">デフォルト選択フラグ</param>
        /// <param name="_onButtonClick">クリック時処理</param>
        public void Initialize(int _index, ShopData _sd, bool _defaultSelect, UnityAction<string> _onButtonClick)
        {
            // Stored first, because SetButtonText reads m_ShopData.FrameColor.
            m_ShopData = _sd;

            // クリック用コールバック
            CustomParamButtonScript _cpbsc = m_ShopButtonRT.GetComponent<CustomParamButtonScript>();
            // The index becomes a string, for example 3 becomes "3", and that string is passed to
            // _onButtonClick.
            _cpbsc.ButtonArgs = _index + string.Empty;
            _cpbsc.ClickEvent = _onButtonClick;

            // 文字列の先頭から目的文字を検索
            int _spIndex = m_ShopData.Name.IndexOf(">");

            // Everything up to and including the first '>' is the header, the rest is the body.
            // With no '>' the index is -1, so the header is empty and the body is the whole name,
            // which falls to the default case.
            string _head = m_ShopData.Name.Substring(0, _spIndex + 1);
            // For example, the name "<d>Stage pack" splits into the header "<d>" and the body
            // "Stage pack".
            string _body = m_ShopData.Name.Substring(_spIndex + 1);

            // フレーム、FocusFrame色指定
            if (!m_ShopData.IsGoldFrame)
            {
                // A normal frame keeps its current sprite and is tinted with the data's frame
                // color.
                m_FocusFrame.color = m_ShopData.FrameColor;
            }
            else
            {
                // A gold frame uses white so the sprite's own colors show. If Array.Find finds no
                // sprite with that name, it returns null and the frame sprite is set to null.
                m_FocusFrame.color = Color.white;

                Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;
                Sprite _s = Array.Find<Sprite>(_sprites, x => x.name == FOCUS_FRAME_G_IMG_NAME);

                m_FocusFrame.sprite = _s;
            }

            // ヘッダー文字列に応じて処理を変更する
            switch (_head)
            {
                // 文字列
                case HEADER_DESCRIPTION:
                {
                    SetButtonText(_body);
                    break;
                }
                // The text and image objects keep the state the prefab gives them.
                case HEADER_IMAGE_B64:
                {
                    // Unsupport Image B64 String
                    break;
                }
                case HEADER_URL:
                {
                    GetImage(_body);
                    break;
                }
                default:
                {
                    // A name with no '>' reaches this case with an empty header.
                    Debug.LogError("Unknown Header... : " + _head);
                    break;
                }
            }

            // セール対応
            if (!m_ShopData.isSale)
            {
                // The sale icon is found by its child path and hidden for items not on sale. For
                // items on sale, its prefab state is left as it is.
                Transform _saleIcon = m_ShopButtonRT.FindChild(SALE_ICON_CHILD_PATH);
                _saleIcon.gameObject.SetActive(false);
            }

            // デフォルト選択
            if (_defaultSelect)
            {
                // Jumps straight to the focused look, with no transition animation.
                SetDefaultButtonFocus();
            }
        }

        /// <summary>
        /// ボタンフォーカス設定(ダイレクト)
        /// </summary>
        private void SetDefaultButtonFocus()
        {
            var _button = m_ShopButtonRT.GetComponent<Button>();
            // The focused button cannot be clicked again until OnFocusOffEnd enables it.
            _button.interactable = false;

            Animator _animator = m_ShopButtonRT.GetComponent<Animator>();
            // Layer -1 selects the first layer with this state, and a normalized time of 1 starts
            // the FocusOn state at its end.
            _animator.Play(HASH_FOCUS, -1, 1f);
        }

        /// <summary>
        /// ボタンテキスト設定
        /// </summary>
        /// <param name="_text">設定文字列</param>
        private void SetButtonText(string _text)
        {
            // Text mode hides the image and its mask, and colors the text with the frame color.
            m_ButtonImage.gameObject.SetActive(false);
            m_ImageRectMask.SetActive(false);
            m_ButtonText.text = _text;
            m_ButtonText.color = m_ShopData.FrameColor;
            m_ButtonText.gameObject.SetActive(true);
        }

        /// <summary>
        /// URLから画像を取得し設定する
        /// </summary>
        /// <param name="_url">URL</param>
        private void GetImage(string _url)
        {
            // The text is hidden at once, and the image is shown only after the download succeeds.
            m_ButtonText.gameObject.SetActive(false);
            StartCoroutine(GetImageWWW(_url));
        }

        private IEnumerator GetImageWWW(string _url)
        {
            WWW _www = new WWW(_url);

            // The loop polls once per frame. There is no timeout; a failed request leaves the
            // button blank.
            while (!_www.isDone)
                yield return null;

            // If the request fails, the image and mask stay as they were and the text stays
            // hidden.
            if (!string.IsNullOrEmpty(_www.error))
            {
                _www.Dispose();
                yield break;
            }
            // The texture is read before Dispose, because the request object is no longer used
            // after that.
            Texture2D _tex2d = _www.texture;
            _www.Dispose();

            Rect _rect = new Rect(0, 0, _tex2d.width, _tex2d.height);
            Vector2 _pivod = new Vector2(0.5f, 0.5f);
            // Uses the full texture rect, a centered pivot and 1 pixel per unit.
            Sprite _sprite = Sprite.Create(_tex2d, _rect, _pivod, 1f);
            // Kept so that OnDestroy can free it.
            m_WWWSprite = _sprite;

            RectTransform _rtf = m_ButtonImage.transform as RectTransform;
            // The image takes the texture's pixel size; for example, a 200x80 texture gives a
            // sizeDelta of (200, 80).
            _rtf.sizeDelta = new Vector2(_rect.width, _rect.height);

            m_ButtonImage.sprite = _sprite;
            m_ButtonImage.gameObject.SetActive(true);
            m_ImageRectMask.SetActive(true);
        }

        /// <summary>
        /// 強制表示リクエスト
        /// </summary>
        /// <param name="_stageLabel">ステージラベル</param>
        /// <param name="_end">表示で実行</param>
        public bool KeyBreakRequest(string _stageLabel, Action _end, RectTransform _parent = null)
        {
            // If no entry exists for the label, _end runs immediately and the method returns
            // false. Otherwise the entry's KeyBreakScript receives _end and the method returns
            // true.
            if (!m_KeyBreakDocs.ContainsKey(_stageLabel))
            {
                _end();
                return false;
            }

            m_KeyBreakDocs[_stageLabel].KeyBreakRequest(_end, _parent);
            return true;
        }

        /// <summary>
        /// フォーカスアニメーションオン開始イベント
        /// </summary>
        public void FocusOnAnimationStart()
        {
            // Clicks are blocked from the start of the focus-on animation. The matching re-enable
            // happens in OnFocusOffEnd.
            var _button = m_ShopButtonRT.GetComponent<Button>();
            _button.interactable = false;

            Animator _animator = m_ShopButtonRT.GetComponent<Animator>();
            _animator.SetTrigger(TRIGGER_NAME_FOCUS_ON);
        }

        /// <summary>
        /// フォーカスアニメーションオフ開始イベント
        /// </summary>
        public void FocusOffAnimationStart()
        {
            // Interactability is not changed here; it is restored when the focus-off end event
            // fires.
            Animator _animator = m_ShopButtonRT.GetComponent<Animator>();
            _animator.SetTrigger(TRIGGER_NAME_FOCUS_OFF);
        }

        private void OnFocusOnStart()
        {
            Debug.Log("OnFocusOnStart");
        }

        private void OnFocusOnEnd() {
            Debug.Log("OnFocusOnEnd");
        }
        private void OnFocusOffStart()
        {
            Debug.Log("OnFocusOffStart");
        }

        private void OnFocusOffEnd() {
            Debug.Log("OnFocusOffEnd");
            // This is where a button disabled by focusing becomes clickable again.
            var _button = m_ShopButtonRT.GetComponent<Button>();
            _button.interactable = true;
        }

        public void PointerExit()
        {
            Debug.Log("PointerExit");
            //強制的にFocusOffへ移行
            UnityEngine.Animator _animator = m_ShopButtonRT.GetComponent<UnityEngine.Animator>();
            // Fires the trigger by the hash of "Normal", which is independent of the focus_on and
            // focus_off triggers.
            _animator.SetTrigger(HASH_NORMAL);
        }
    }
}
