/*
 * Sets up the shop layer in one call. Initialize picks the caution image name by device language,
 * looks that sprite up by name among the shared system sprites, and assigns it to the restore
 * caution Image. It then hands the item list to the shop list so it can build its buttons.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ShopLayerの初期化パラメーター
    /// </summary>
    public class ShopLayerManagerScript : MonoBehaviour
    {
        /// <summary>
        /// ショップボタンリストのインスタンス
        /// </summary>
        [SerializeField]
        private ShopListScript m_ShopListInstance;

        /// <summary>
        /// 復元時の注意画像
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Image m_RestoreCautionText;

        /// <summary>
        /// 注意テキスト画像の取得
        /// </summary>
        private string CAUTION_TEXT
        {
            get
            {
                // Only the exact string "ja_JP" selects the Japanese image; every other language
                // gets the English one.
                if(SystemLanguageManager.GetDeviceLanguage() == "ja_JP")
                {
                    return "item_caution_j.png";
                }
                
                return "item_caution_e.png";
            }
        }
        
        #region Public Method
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_list"></param>
        public void Initialize(System.Collections.Generic.List<object> _list)
        {
            // 注意テキストを適用する
            UnityEngine.Sprite[] _sprites = SingletonScript<UtilityManagerScript>.Instance.SystemSprites;

            // Array.Find returns null when no sprite has that name, leaving the Image without a
            // sprite.
            Sprite _caution = System.Array.Find(_sprites, _s => _s.name == CAUTION_TEXT);
            m_RestoreCautionText.sprite = _caution;

            m_ShopListInstance.CreateShopButtonList(_list);
        }
        #endregion // Public Method
    }
}
