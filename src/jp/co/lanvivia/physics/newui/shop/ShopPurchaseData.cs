/*
 * Static lookup tables shared by the shop: shop entries and selectable-question entries, each
 * keyed by a label, plus a list of purchased stage UIDs. The Add methods overwrite an existing key
 * instead of throwing. The Get methods return a new default instance for a missing key, so callers
 * never receive null from them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ショップ購入用データ
    /// </summary>
    public static class ShopPurchaseData
    {
        /// <summary>
        /// 選択式ショップ用ステージリスト
        /// </summary>
        public static Dictionary<string, QuestionSelectShopData> QuestionShopDataDoc = new Dictionary<string, QuestionSelectShopData>();

        /// <summary>
        /// ショップ表示用データリスト
        /// </summary>
        public static Dictionary<string, ShopData> ShopDataDoc = new Dictionary<string, ShopData>();

        /// <summary>
        /// 購入済みステージUIDリスト
        /// </summary>
        public static List<int> PurchasedStageUIDs = new List<int>();

        /// <summary>
        /// ショップ用ステージ追加
        /// </summary>
        /// <param name="_key">ステージラベル</param>
        /// <param name="_value">ステージデータ</param>
        public static void ShopDataAdd(string _key, ShopData _value)
        {
            // A second add for the same label replaces the first entry.
            if (ShopDataDoc.ContainsKey(_key))
            {
                ShopDataDoc[_key] = _value;
            }
            else
            {
                ShopDataDoc.Add(_key, _value);
            }
        }

        /// <summary>
        /// ショップ用ステージ取得
        /// </summary>
        /// <param name="_key">ステージラベル</param>
        /// <returns>ステージデータ</returns>
        public static ShopData GetShopData(string _key)
        {
            // For a missing label, the caller gets a fresh ShopData with empty strings and "0"
            // prices.
            ShopData _value = new ShopData();

            if (ShopDataDoc.ContainsKey(_key))
            {
                _value = ShopDataDoc[_key];
            }

            return _value;
        }

        /// <summary>
        /// 選択式ステージ追加
        /// </summary>
        /// <param name="_key">選択式ラベル名</param>
        /// <param name="_value">ステージデータ</param>
        public static void QuestionSelectShopDataAdd(string _key, QuestionSelectShopData _value)
        {
            if (QuestionShopDataDoc.ContainsKey(_key))
            {
                QuestionShopDataDoc[_key] = _value;
            }
            else
            {
                QuestionShopDataDoc.Add(_key, _value);
            }
        }

        /// <summary>
        /// 選択式ステージを取得
        /// </summary>
        /// <param name="_key">選択式ラベル名</param>
        /// <returns>ステージデータ</returns>
        public static QuestionSelectShopData GetQuestionSelectShopData(string _key)
        {
            // For a missing key, a newly constructed QuestionSelectShopData is returned.
            QuestionSelectShopData _value = new QuestionSelectShopData();

            if (QuestionShopDataDoc.ContainsKey(_key))
            {
                _value = QuestionShopDataDoc[_key];
            }

            return _value;
        }

        /// <summary>
        /// 購入済みリストをクリア
        /// </summary>
        public static void PurchasedListClear()
        {
            // Empties the shared list in place, so every holder of the list sees it emptied.
            PurchasedStageUIDs.Clear();
        }
    }
}
