/*
 * Fills the shop detail window for one ShopData entry. It picks the frame sprite and color, sets
 * the title, shows either the normal price or the sale prices, and chooses between the purchase
 * button and the stage-play button. It then passes the cached description record for the entry's
 * display id to the list script, which builds the rows in a coroutine. InterruptCreateListItem
 * stops that coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ショップ詳細ウィンドウ管理スクリプト
    /// </summary>
    public class ShopDetailWindowScript : MonoBehaviour
    {
        #region 定数
        /// <summary>
        /// Frame sprite names are built from this base name plus ".png" or "_g.png".
        /// </summary>
        private const string FOCUS_FRAME_IMG_NAMEBASE = "shop_mainframe_large";
        #endregion

        /// <summary>
        /// 詳細表示ウィンドウ
        /// </summary>
        [Serializable]
        private class DetailWindow
        {
            /// <summary>
            /// The Inspector fills these references; InitializeWindow writes to all of them.
            /// </summary>
            public Image MainFrame = null;
            public Text Title = null;
            public Text NormalPrice = null;

            public GameObject SalePriceObj = null;
            public Text BeforeSalePrice = null;
            public Text AfterSalePrice = null;
        }

        #region 参照オブジェクト
        /// <summary>
        /// 詳細表示ウィンドウ
        /// </summary>
        [SerializeField]
        private DetailWindow m_DetailWindow = null;

        /// <summary>
        /// 詳細スクリプト
        /// </summary>
        [SerializeField]
        private ShopDetailListScript m_DetailListScript = null;

        [SerializeField]
        private GameObject m_PurchaseButton = null;

        [SerializeField]
        private GameObject m_StagePlayButton = null;
        #endregion

        #region Public
        /// <summary>
        /// 使用中フレームスプライド名
        /// </summary>
        private string FOCUS_FRAME_IMG_NAME
        {
            get { return FOCUS_FRAME_IMG_NAMEBASE + ".png"; }
        }

        /// <summary>
        /// 使用中ゴールドフレームスプライド名
        /// </summary>
        private string FOCUS_FRAME_G_IMG_NAME
        {
            get { return FOCUS_FRAME_IMG_NAMEBASE + "_g.png"; }
        }
        #endregion

        #region UnityMethods
        /// <summary>
        /// Awake
        /// </summary>
        void Awake()
        { }
        #endregion

        /// <summary>
        /// ウィンドウを初期化する
        /// </summary>
        /// <param name="_sd">ショップデータ</param>
        /// <param name="_frameColor">フレーム色</param>
        public void InitializeWindow(ShopData _sd, Color _frameColor)
        {
            // ゴールドフレーム指定
            if (_sd.IsGoldFrame)
            {
                // A gold frame uses "shop_mainframe_large_g.png", drawn in white so the sprite
                // keeps its own colors.
                Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;
                Sprite _s = Array.Find<Sprite>(_sprites, x => x.name == FOCUS_FRAME_G_IMG_NAME);

                m_DetailWindow.MainFrame.sprite = _s;
                m_DetailWindow.MainFrame.color = Color.white;
            }
            else
            {
                Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;
                Sprite _s = Array.Find<Sprite>(_sprites, x => x.name == FOCUS_FRAME_IMG_NAME);

                m_DetailWindow.MainFrame.sprite = _s;
                // The tint comes from the _frameColor parameter, not from _sd.FrameColor.
                m_DetailWindow.MainFrame.color = _frameColor;
            }

            // タイトルを設定
            m_DetailWindow.Title.text = _sd.ButtonLabel;


            // On sale, the normal price text is hidden, and the original price and the sale price
            // are shown together.
            if (_sd.isSale)
            {
                // 通常価格非表示
                m_DetailWindow.NormalPrice.gameObject.SetActive(false);

                // セール価格表示
                m_DetailWindow.SalePriceObj.SetActive(true);

                m_DetailWindow.BeforeSalePrice.text = _sd.Price;
                m_DetailWindow.AfterSalePrice.text = _sd.SalePrice;
            }
            else
            {
                // 通常価格表示
                m_DetailWindow.NormalPrice.gameObject.SetActive(true);

                // セール価格非表示
                m_DetailWindow.SalePriceObj.SetActive(false);

                m_DetailWindow.NormalPrice.text = _sd.Price;
            }

            // An entry with no stage label shows neither button.
            if (string.IsNullOrEmpty(_sd.StageLabel))
            {
                m_PurchaseButton.SetActive(false);
                m_StagePlayButton.SetActive(false);
            }
            else
            {
                bool _isHaveQuestion = GameData.CheckUnlockQuestion(_sd.StageLabel);

                // If the check returns true, the stage can be played, so the play button replaces
                // the purchase button.
                if (_isHaveQuestion)
                {
                    m_PurchaseButton.SetActive(false);
                    m_StagePlayButton.SetActive(true);
                }
                else
                {
                    // For a locked stage, the purchase button appears only when there is a SKU. A
                    // null SKU, which comes from entries without item info, also hides it.
                    bool _isNonSKU = string.IsNullOrEmpty(_sd.SKU);
                    m_PurchaseButton.SetActive(!_isNonSKU);

                    m_StagePlayButton.SetActive(false);
                }
            }

            // This can be null when no record was saved or loaded for the id. CreateListItem then
            // only clears the list.
            DetailStringManager.DetailData _dd = DetailStringManager.GetDetailData(_sd.ShopDisplayId);

            // ※リスト生成
            m_DetailListScript.CreateListItem(_dd);
        }

        /// <summary>
        /// リストアイテム作成中断
        /// </summary>
        public void InterruptCreateListItem()
        {
            // Stops the coroutine the list script started most recently.
            m_DetailListScript.InterruptCreateListItem();
        }
    }
}
