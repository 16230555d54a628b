using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


namespace jp.co.lanvivia.physics.newui.shop
{
    /// <summary>
    /// ショップ詳細リスト管理スクリプト
    /// </summary>
    public class ShopDetailListScript : MonoBehaviour
    {
        /// <summary>
        /// 全体リスト参照
        /// </summary>
        [SerializeField]
        private Transform m_SelfTrans = null;

        /// <summary>
        /// スクロール制御
        /// </summary>
        [SerializeField]
        private ScrollRect m_ScrollRect = null;

        [SerializeField]
        private GameObject m_PurchaseButton = null;

        private Coroutine m_CreateCoroutine = null;

        /// <summary>
        /// 詳細文字列リストを生成(管理)
        /// </summary>
        /// <param name="_data">表示するデータ</param>
        public void CreateListItem(DetailStringManager.DetailData _data)
        {
            // Old items are cleared and the scroll is reset even when _data is null, so a missing
            // detail shows an empty list.
            ResetItemList();

            if (_data == null) return;

            m_CreateCoroutine = StartCoroutine(Craete(_data));
        }

        /// <summary>
        /// リストアイテム作成中断
        /// </summary>
        public void InterruptCreateListItem()
        {
            // If no list was ever started, m_CreateCoroutine is still null and there is nothing
            // to stop. A coroutine that was replaced keeps running, because only the latest handle
            // is kept.
            if (m_CreateCoroutine != null)
            {
                StopCoroutine(m_CreateCoroutine);
            }
        }

        /// <summary>
        /// 詳細文字列リストを生成(実行)
        /// </summary>
        /// <param name="_dd">詳細セットデータ</param>
        private IEnumerator Craete(DetailStringManager.DetailData _dd)
        {
            int _length = _dd.DetailListLength;

            for (int i = 0; i < _length; i++)
            {
                // The header picks the item prefab and the body is passed to its own coroutine.
                // Each item finishes creating before the next one starts, so the items appear in
                // order.
                ListItemBase _lib = ListItemFactory.createShopLayerItem(_dd.GetDetailHeader(i));
                RectTransform _rt = (RectTransform)_lib.transform;
                _rt.SetParent(m_SelfTrans, false);

                yield return StartCoroutine(_lib.Create(_dd.GetDetailMainText(i)));
            }
        }

        /// <summary>
        /// リストアイテムを削除する
        /// </summary>
        private void ResetItemList()
        {
            m_ScrollRect.verticalNormalizedPosition = 1f;

            foreach (Transform _chiled in m_SelfTrans)
            {
                // Destroy is deferred to the end of the frame, so the old children still exist
                // until then; changing the list while iterating is avoided this way.
                Destroy(_chiled.gameObject);
            }
        }
    }
}
