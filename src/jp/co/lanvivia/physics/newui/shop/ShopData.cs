/*
 * ShopData holds one shop entry. Its JSON constructor reads a MiniJSON dictionary: top-level keys
 * give the display content, frame, label, ids and stage label, and "frame_rgb" is parsed as six
 * hex digits. The nested shop_item_info dictionary supplies the purchase fields when it is
 * present. ShopConstData holds apply-type names and billing result codes as strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ショップ表示用データ
    /// </summary>
    public class ShopData
    {
        /// <summary>
        /// 表示内容
        /// </summary>
        public string Name;

        /// <summary>
        /// 枠色
        /// </summary>
        public Color FrameColor;

        /// <summary>
        /// ボタンラベル
        /// </summary>
        public string ButtonLabel;

        /// <summary>
        /// ゴールドフレーム
        /// </summary>
        public bool IsGoldFrame;

        /// <summary>
        /// SKU
        /// </summary>
        public string SKU;

        /// <summary>
        /// セール中
        /// </summary>
        public bool isSale;

        /// <summary>
        /// セール価格
        /// </summary>
        public string SalePrice;

        /// <summary>
        /// 価格
        /// </summary>
        public string Price;

        /// <summary>
        /// ショップアイテムID
        /// </summary>
        public int ShopItemId;

        /// <summary>
        /// 詳細用ショップID
        /// </summary>
        public int ShopDisplayId;

        /// <summary>
        /// ステージラベル
        /// </summary>
        public string StageLabel;

        /// <summary>
        /// 消費タイプ
        /// </summary>
        public string ConsumeType;

        /// <summary>
        /// 適用タイプリスト
        /// </summary>
        public List<string> ApplyTypeList;

        public ShopData()
        {
            Name = string.Empty;
            SKU = string.Empty;
            isSale = false;
            // Prices are strings that the detail window shows as they are, so the defaults are
            // "0".
            SalePrice = "0";
            Price = "0";
            FrameColor = Color.white;
            IsGoldFrame = false;
            ButtonLabel = string.Empty;
            ShopItemId = 0;
            ShopDisplayId = 0;
            StageLabel = string.Empty;
            ConsumeType = string.Empty;
            ApplyTypeList = new List<string>();
        }

        /// <summary>
        /// JSONデータから生成
        /// </summary>
        /// <param name="_jsondata">JSONデータ</param>
        public ShopData(object _jsondata)
        {
            Dictionary<string, object> _data = _jsondata as Dictionary<string, object>;
            // A JSON null under this key gives null here, which is handled below. A missing key
            // throws KeyNotFoundException.
            Dictionary<string, object> _itemInfo = (Dictionary<string, object>)_data["shop_item_info"];

            Name = (string)_data["contents"];
            // Any nonzero integer counts as a gold frame.
            IsGoldFrame = (long)_data["is_gold_frame"] != 0L;
            ButtonLabel = (string)_data["label"];
            // MiniJSON integers are boxed longs, so they are unboxed as long before being narrowed
            // to int.
            ShopItemId = (int)(long)_data["shop_item_id"];
            ShopDisplayId = (int)(long)_data["shop_display_id"];
            StageLabel = (string)_data["stage_label"];

            // 枠色(16進RGB)
            string _rgb = (string)_data["frame_rgb"];
            // For example, "FF8000" gives r "FF" = 255, g "80" = 128 and b "00" = 0. Substring(4)
            // takes the rest of the string, so extra digits go into the blue value and byte.Parse
            // throws OverflowException. A string shorter than four characters throws
            // ArgumentOutOfRangeException.
            string _rStr = _rgb.Substring(0, 2);
            string _gStr = _rgb.Substring(2, 2);
            string _bStr = _rgb.Substring(4);

            byte _r = byte.Parse(_rStr, NumberStyles.HexNumber);
            byte _g = byte.Parse(_gStr, NumberStyles.HexNumber);
            byte _b = byte.Parse(_bStr, NumberStyles.HexNumber);

            // Alpha is fixed at 255, so the color is opaque.
            FrameColor = new Color32(_r, _g, _b, 255);

            if (_itemInfo == null)
            {
                // This constructor does not run the parameterless one, so SKU, ConsumeType, both
                // prices and ApplyTypeList stay null here, and isSale stays false.
                return;
            }

            SKU = (string)_itemInfo["sku"];
            ConsumeType = (string)_itemInfo["consume_type"];
            // Any nonzero is_sale value marks the entry as on sale.
            isSale = (long)_itemInfo["is_sale"] != 0L;
            SalePrice = (string)_itemInfo["price_for_sale"];
            Price = (string)_itemInfo["price"];

            List<object> _applyTypes = (List<object>)_itemInfo["apply_type"];
            int _count = _applyTypes.Count;

            // The capacity is set to the number of apply types.
            ApplyTypeList = new List<string>(_count);

            for (int i = 0; i < _count; i++)
            {
                ApplyTypeList.Add((string)_applyTypes[i]);
            }
        }
    }

    /// <summary>
    /// ショップ定数
    /// </summary>
    public class ShopConstData
    {
        /// <summary>
        /// ステージアンロック
        /// </summary>
        public const string AT_UNLOCK_STAGE = "UnlockStage";

        /// <summary>
        /// 非表示(バナー)
        /// </summary>
        public const string AT_AD_KILLER_BANNER = "AdKillerBanner";

        /// <summary>
        /// 非表示(インタースティシャル)
        /// </summary>
        public const string AT_AD_KILLER_INTERSTITIAL = "AdKillerInterstitial";

        /// <summary>
        /// 非表示(ムービー)
        /// </summary>
        public const string AT_AD_KILLER_MOVIE = "AdKillerMovie";

        #region GoogleServiceErrResult
        /// <summary>
        /// 結果コードOK
        /// </summary>
        public const string ERROR_CODE_OK = "0";

        /// <summary>
        /// ユーザーがキャンセルしました
        /// </summary>
        public const string ERROR_CODE_USER_CANCELED = "1";

        /// <summary>
        /// 不明なエラーが発生しました
        /// </summary>
        public const string ERROR_CODE_UNKNOWN = "2";

        /// <summary>
        /// ビリング利用不可
        /// </summary>
        public const string ERROR_CODE_BILLING_UNAVAILABLE = "3";

        /// <summary>
        /// アイテム利用不可
        /// </summary>
        public const string ERROR_CODE_ITEM_UNAVAILABLE = "4";

        /// <summary>
        /// 開発用API利用エラー
        /// </summary>
        public const string ERROR_CODE_DEVELOPER_ERROR = "5";

        /// <summary>
        /// 汎用エラー
        /// </summary>
        public const string ERROR_CODE_ERROR = "6";

        /// <summary>
        /// 既に保有しているアイテム
        /// </summary>
        public const string ERROR_CODE_ITEM_ALREADY_OWNED = "7";

        /// <summary>
        /// 保有していないので消費できないアイテム
        /// </summary>
        public const string ERROR_CODE_ITEM_NOT_OWNED = "8";
        #endregion
    }
}
