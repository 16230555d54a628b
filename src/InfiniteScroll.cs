/*
 * Builds one page per stage under a scroll Content and keeps the pages laid out around a moving
 * centre slot, so scrolling never runs out. Setting ListCenterIdx re-places the pages through
 * ArrangeItems, which fires onUpdateItem only for pages whose slot changed. The event passes the
 * stage index, the page and whether the page sits in the centre. CreateQuestionSelectScrollList
 * must run first: it fills both lists, lets IInfiniteScrollSetup components finish setup and fixes
 * the stage offset. Background assets and the page asset are released on destroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.resman.res;

/// <summary>
/// 問題選択画面の道のページリスト（スクロールのContentに付ける）
/// 道ごとに1ページを作り、中央のページの前後にページを並べ直して終わりなく回す
/// スクロール位置(スロット)sにはページ(s mod ページ数)を置き、道(s + 開始時の道) mod 道数を表示する
/// </summary>
public class InfiniteScroll : UIBehaviour
{
	[System.Serializable]
	public class OnItemPositionChange : UnityEvent<int, RectTransform, bool> { }

	/// <summary>ページの内容を更新する時の通知（道のIndex、ページ、中央かどうか）</summary>
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	/// <summary>
	/// Holds the page RectTransforms in creation order; the list index is the page number.
	/// </summary>
	public IList m_itemList = new List<RectTransform>();
	public List<QuestionManageItemScript> m_ScriptList = new List<QuestionManageItemScript>();

	// ページ番号ごとの背景
	public Dictionary<int, GameAsset> BackGroundImageDoc = new Dictionary<int, GameAsset>();
	public Dictionary<int, StageComposition.Data> BackGroundStageDoc = new Dictionary<int, StageComposition.Data>();

	private GameAsset m_ItemAsset;
	private int m_CenterIdx;
	private int m_StageOffset;		// スロット0に表示する道（開いた時の道）
	private Dictionary<RectTransform, int> m_ItemSlot = new Dictionary<RectTransform, int>();

	/// <summary>ページの数</summary>
	public int InstanceItemCount
	{
		get { return m_itemList.Count; }
	}

	/// <summary>中央のスクロール位置（ページ数で折り返さない値）</summary>
	public int ListCenterIdx
	{
		set
		{
			m_CenterIdx = value;
			ArrangeItems();
		}
	}

	public RectTransform CenterItem
	{
		get
		{
			if (m_itemList.Count == 0) return null;
			return (RectTransform)m_itemList[UtilityManagerScript.WrapAround(m_CenterIdx, 0, m_itemList.Count)];
		}
	}

	public void ClearBGList()
	{
		foreach (GameAsset _asset in BackGroundImageDoc.Values)
		{
			// Each background reference is returned to the loader before both dictionaries are
			// emptied.
			AssetLoadManager.Instance.ReleaseAssetRef(_asset);
		}
		BackGroundImageDoc.Clear();
		BackGroundStageDoc.Clear();
	}

	/// <summary>
	/// 道の数だけページを作り、スクロールと結びつける
	/// </summary>
	public void CreateQuestionSelectScrollList(QuestionCustomScrollRect _scrollRect)
	{
		int _count = GameData.Composition.stageList.Count;
		_scrollRect.ScrollScript = this;
		_scrollRect.ViewRect = transform as RectTransform;
		// One vertical page per stage, matching the pages created below.
		_scrollRect.VerticalPage = _count;

		m_ItemAsset = AssetLoadManager.Instance.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_ItemManager));
		GameObject _prefab = m_ItemAsset.Asset as GameObject;
		for (int i = 0; i < _count; i++)
		{
			GameObject _item = Instantiate(_prefab);
			_item.name = i.ToString();
			RectTransform _rect = _item.transform as RectTransform;
			_rect.SetParent(transform, false);
			m_itemList.Add(_rect);
			m_ScriptList.Add(_item.GetComponent<QuestionManageItemScript>());
		}

		foreach (IInfiniteScrollSetup _setup in GetComponents<IInfiniteScrollSetup>())
		{
			_setup.OnPostSetupItems();
		}

		// スクロールはスロット0から始まり、そこに今の道を表示する（QuestionCustomScrollRect.DiffScrollIndexと同じずれ）
		m_StageOffset = GameData.PlayStageIndex;
		// Starting at slot 0 means the centre page shows stage m_StageOffset, the stage being
		// played.
		m_CenterIdx = 0;
		ArrangeItems();
	}

	/// <summary>
	/// 指定の道のページを更新する
	/// </summary>
	public void UpdateListItem(StageComposition.Data _stage, System.Action _callback)
	{
		// The page number is the stage's list index; the callback runs whether or not a page
		// matched.
		int _page = GameData.Composition.stageList.IndexOf(_stage);
		foreach (QuestionManageItemScript _item in m_ScriptList)
		{
			if (_item.PageIndex == _page)
			{
				_item.UpdateItem(_stage);
			}
		}
		if (_callback != null)
		{
			_callback();
		}
	}

	/// <summary>
	/// 中央の前後にページを並べ、場所が変わったページの内容を更新する
	/// </summary>
	private void ArrangeItems()
	{
		int _count = m_itemList.Count;
		for (int k = 0; k < _count; k++)
		{
			// Centres the run of slots on m_CenterIdx: with 5 pages and centre 7, k = 0..4 gives
			// slots 5..9, two on each side of the centre.
			int _slot = m_CenterIdx - _count / 2 + k;
			RectTransform _rect = (RectTransform)m_itemList[UtilityManagerScript.WrapAround(_slot, 0, _count)];
			int _prevSlot;
			// Pages already in this slot are neither moved nor refreshed; on the first arrangement
			// no page has a slot yet, so every page is placed.
			if (m_ItemSlot.TryGetValue(_rect, out _prevSlot) && _prevSlot == _slot)
			{
				continue;
			}
			m_ItemSlot[_rect] = _slot;
			// Slots grow downward: slot s sits at y = -s × PAGE_HEIGHT.
			_rect.localPosition = new Vector3(_rect.localPosition.x, -_slot * QuestionCustomScrollRect.PAGE_HEIGHT, _rect.localPosition.z);
			onUpdateItem.Invoke(UtilityManagerScript.WrapAround(_slot + m_StageOffset, 0, _count), _rect, _slot == m_CenterIdx);
		}
	}

	protected override void OnDestroy()
	{
		ClearBGList();
		if (m_ItemAsset != null)
		{
			m_ItemAsset = AssetLoadManager.Instance.ReleaseAssetRef(m_ItemAsset);
		}
	}
}
