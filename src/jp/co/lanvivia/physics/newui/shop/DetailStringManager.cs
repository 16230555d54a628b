/*
 * Caches each shop item's description texts by display id, both in the static DetailDoc dictionary
 * and in PlayerPrefs as JSON. CheckNeedUpdateDetailStringList compares each listed item's
 * updated_at value with its stored record and returns the ids that have no record or a different
 * value. SaveDetailStringData builds records from a web API response, merges them into DetailDoc,
 * writes every entry to PlayerPrefs and then calls GameData.Save. LoadDetailStringData rebuilds
 * DetailDoc from PlayerPrefs, and GetDetailData reads from it. Each record holds a timestamp
 * string and an ordered list of texts, and each text splits into a header and a main text at its
 * first '>'.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ショップ詳細文字列管理
    /// </summary>
    public static class DetailStringManager
    {
        /// <summary>
        /// Keyed by BUTTON_ID_PREFIX plus the display id, and the same key names the PlayerPrefs
        /// entry. SaveDetailStringData merges into this dictionary, while LoadDetailStringData
        /// clears and refills it.
        /// </summary>
        private static Dictionary<string, DetailData> DetailDoc = new Dictionary<string, DetailData>();

        /// <summary>
        /// 詳細文字列データ
        /// </summary>
        public class DetailData
        {
            /// <summary>
            /// These two keys are the only fields ToJson writes, and FromJson requires both of them
            /// to be present.
            /// </summary>
            private const string UPDATE_AT_KEY = "__update_at__";
            private const string DETAIL_LIST_KEY = "__detail_list__";

            /// <summary>
            /// 最終更新日
            /// </summary>
            public string UpdateAt;

            /// <summary>
            /// 詳細リスト
            /// </summary>
            public List<string> DetailStringList;

            /// <summary>
            /// Starts with an empty list, so SetDetailData and FromJson can add entries without a
            /// null check.
            /// </summary>
            public DetailData()
            {
                UpdateAt = string.Empty;
                DetailStringList = new List<string>();
            }

            /// <summary>
            /// データ数
            /// </summary>
            public int DetailListLength
            {
                // Callers loop from 0 to this count minus one and pass each index to
                // GetDetailHeader and GetDetailMainText.
                get { return DetailStringList.Count; }
            }

            /// <summary>
            /// 詳細表示データを書き込む
            /// </summary>
            /// <param name="_updateAt">最終更新日</param>
            /// <param name="_list">詳細文字列リスト</param>
            public void SetDetailData(string _updateAt, List<object> _list)
            {
                // This method appends to the list and does not clear it. On the fresh instance
                // that SaveDetailStringData creates, the list ends up holding exactly the given
                // entries, in the given order.
                UpdateAt = _updateAt;

                for (int i = 0, cnt = _list.Count; i < cnt; i++)
                {
                    // Each element must be a dictionary with a string under "desctiption". A
                    // missing key throws KeyNotFoundException, and a value of another type throws
                    // InvalidCastException.
                    Dictionary<string, object> _body = (Dictionary<string, object>)_list[i];

                    DetailStringList.Add((string)_body["desctiption"]);
                }
            }

            /// <summary>
            /// The index must be within 0 to DetailListLength minus one. For example,
            /// "&lt;d&gt;Extra stages" returns "&lt;d&gt;".
            /// </summary>
            public string GetDetailHeader(int _index)
            {
                string _detail = DetailStringList[_index];

                // 文字列の先頭から目的文字を検索
                int _spIndex = _detail.IndexOf(">");

                // The header runs up to and including the first '>', so a '>' in the body (a
                // rich-text tag) stays in the main text. A text with no '>' gives an empty header
                // and its whole content as the main text.
                string _header = _detail.Substring(0, _spIndex + 1);

                return _header;
            }

            /// <summary>
            /// Takes everything after the first '&gt;'. For example, "&lt;d&gt;Extra stages" gives
            /// "Extra stages". With no '&gt;', IndexOf returns -1, so Substring(0) returns the
            /// whole string.
            /// </summary>
            public string GetDetailMainText(int _index)
            {
                string _detail = DetailStringList[_index];

                // 文字列の先頭から目的文字を検索
                int _spIndex = _detail.IndexOf(">");

                string _body = _detail.Substring(_spIndex + 1);

                return _body;
            }

            /// <summary>
            /// シリアライズ
            /// </summary>
            /// <returns>シリアライズ済み文字列</returns>
            public string ToJson()
            {
                // The list is serialized as a JSON array of strings next to the timestamp string.
                // FromJson reads back exactly this shape.
                var _dic = new Dictionary<string, object>();

                _dic.Add(UPDATE_AT_KEY, UpdateAt);
                _dic.Add(DETAIL_LIST_KEY, DetailStringList);

                return Json.Serialize(_dic);
            }

            /// <summary>
            /// デシリアライズ
            /// </summary>
            /// <param name="_json">デシリアライズ対象文字列</param>
            public void FromJson(string _json)
            {
                // MiniJSON turns JSON objects into Dictionary<string, object> and arrays into
                // List<object>, which is why the casts below are used. Input without both keys
                // throws.
                Dictionary<string, object> _dic = (Dictionary<string, object>)Json.Deserialize(_json);

                UpdateAt = (string)_dic[UPDATE_AT_KEY];

                // Unlike SetDetailData, loading replaces the existing entries instead of appending
                // to them.
                DetailStringList.Clear();

                List<object> _list = (List<object>)_dic[DETAIL_LIST_KEY];

                for (int i = 0, cnt = _list.Count; i < cnt; i++)
                {
                    DetailStringList.Add((string)_list[i]);
                }
            }
        }

        /// <summary>
        /// ボタン詳細IDプレフィックス
        /// </summary>
        private const string BUTTON_ID_PREFIX = "__shop_display_id_";

        /// <summary>
        /// 詳細文字列データを取得する
        /// </summary>
        /// <param name="_shopDisplayId">詳細用ショップID</param>
        /// <returns>詳細文字列データ</returns>
        public static DetailData GetDetailData(int _shopDisplayId)
        {
            // For example, display id 12 gives the key "__shop_display_id_12". The save and load
            // methods use the same string as the PlayerPrefs key.
            string _key = BUTTON_ID_PREFIX + _shopDisplayId;

            if (DetailDoc.ContainsKey(_key))
            {
                return DetailDoc[_key];
            }
            else
            {
                // Returns null for an id that has not been saved or loaded.
                // ShopDetailListScript.CreateListItem then clears the list and builds nothing.
                return null;
            }
        }

        /// <summary>
        /// 詳細データ更新チェック
        /// </summary>
        /// <param name="_list">比較対象リスト</param>
        /// <returns>更新が必要なリスト</returns>
        public static List<int> CheckNeedUpdateDetailStringList(List<object> _list)
        {
            // Each element of _list must be a dictionary with integer values under shop_display_id
            // and updated_at. An id that appears twice in the input can appear twice in the
            // result.
            List<int> _retList = new List<int>();

            for (int i = 0, cnt = _list.Count; i < cnt; ++i)
            {
                Dictionary<string, object> _compData = (Dictionary<string, object>)_list[i];

                // MiniJSON parses integers as long, so the boxed value is unboxed as long first
                // and then narrowed. Unboxing it directly as int would throw InvalidCastException.
                int _shopDisplayId = (int)(long)_compData["shop_display_id"];

                string _key = BUTTON_ID_PREFIX + _shopDisplayId;

                string _detailText = PlayerPrefs.GetString(_key, string.Empty);

                // With no stored record there is nothing to compare, so the id is marked for
                // update straight away.
                if (string.IsNullOrEmpty(_detailText))
                {
                    _retList.Add(_shopDisplayId);
                    continue;
                }

                DetailData _dd = new DetailData();
                _dd.FromJson(_detailText);

                // The timestamp becomes a decimal string, for example 1500 becomes "1500". It is
                // compared by string equality with UpdateAt, which SaveDetailStringData stores in
                // the same format.
                string _updateAt = ((long)_compData["updated_at"]).ToString();

                if (_dd.UpdateAt != _updateAt)
                {
                    _retList.Add(_shopDisplayId);
                }
            }

            return _retList;
        }

        /// <summary>
        /// 詳細文字列データをセーブする
        /// </summary>
        /// <param name="_list">リスト</param>
        /// <param name="_retWebApiValue">Web APIからの戻り値</param>
        public static void SaveDetailStringData(List<object> _list, Dictionary<string, object> _retWebApiValue)
        {
            // This list holds description entries for many ids mixed together. Each entry carries
            // shop_display_id and display_order.
            List<object> _descriptionList = (List<object>)_retWebApiValue["shop_button_description_list"];

            for (int i = 0, cnt = _list.Count; i < cnt; ++i)
            {
                Dictionary<string, object> _compData = (Dictionary<string, object>)_list[i];

                int _shopDisplayId = (int)(long)_compData["shop_display_id"];

                string _key = BUTTON_ID_PREFIX + _shopDisplayId;

                // A lazy filter that keeps only this id's entries. It is evaluated once, by the
                // ToList call below.
                IEnumerable<object> _query = _descriptionList.Where((tmp) =>
                {
                    Dictionary<string, object> _data = (Dictionary<string, object>)tmp;
                    int _id = (int)(long)_data["shop_display_id"];
                    return _id == _shopDisplayId;
                });

                // Sorting by display_order sets the order of DetailStringList. OrderBy is stable,
                // so entries with equal order values keep their order from the response.
                List<object> _retList = _query.OrderBy((_tmp) => {
                    Dictionary<string, object> _data = (Dictionary<string, object>)_tmp;
                    return (int)(long)_data["display_order"];
                }).ToList();

                // An id with no description entries keeps its earlier DetailDoc record, and its
                // PlayerPrefs value is rewritten unchanged.
                if (_retList.Count <= 0) continue;

                string _updateAt = ((long)_compData["updated_at"]).ToString();

                DetailData _dd = new DetailData();
                _dd.SetDetailData(_updateAt, _retList);

                // A new record replaces the old one whole; the old texts are not merged into it.
                if (DetailDoc.ContainsKey(_key))
                {
                    DetailDoc[_key] = _dd;
                }
                else
                {
                    DetailDoc.Add(_key, _dd);
                }
            }

            // Writes every entry in DetailDoc, including records loaded earlier for ids that are
            // not in _list.
            foreach (KeyValuePair<string, DetailData> kv in DetailDoc)
            {
                PlayerPrefs.SetString(kv.Key, kv.Value.ToJson());
            }

            // Called once, after all PlayerPrefs values have been set.
            GameData.Save();
        }

        /// <summary>
        /// 詳細文字列データをロードする
        /// </summary>
        /// <param name="_list">リスト</param>
        public static void LoadDetailStringData(List<object> _list)
        {
            // Clearing first means only the ids in _list that have a stored record remain
            // afterwards.
            DetailDoc.Clear();

            for (int i = 0, cnt = _list.Count; i < cnt; ++i)
            {
                Dictionary<string, object> _body = (Dictionary<string, object>)_list[i];

                int _shopDisplayId = (int)(long)_body["shop_display_id"];

                string _key = BUTTON_ID_PREFIX + _shopDisplayId;

                string _detailText = PlayerPrefs.GetString(_key, string.Empty);

                // JSON情報なしはスキップ(ありえないです。。)
                if (string.IsNullOrEmpty(_detailText))
                {
                    continue;
                }

                DetailData _dd = new DetailData();
                _dd.FromJson(_detailText);

                // If _list contains the same id twice, Add throws ArgumentException on the second
                // occurrence.
                DetailDoc.Add(_key, _dd);
            }
        }

    }
}
