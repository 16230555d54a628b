/*
 * Connects the InfiniteScroll to stage data. After setup it registers OnUpdateItem as the scroll's
 * item-update listener and lets the parent ScrollRect move without limits. Each update fills the
 * item from the stage list. It also stores that stage's background asset and data under the number
 * in the item object's name, releasing any asset already held under that key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.resman.res;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{
	public void OnPostSetupItems()
	{
		// アイテムを更新する時の通知先を登録
		GetComponent<InfiniteScroll>().onUpdateItem.AddListener(OnUpdateItem);
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
	}

	public void OnUpdateItem(int _itemCount, RectTransform _obj, bool isFront)
	{
		// The scroll's item index is used directly as the stage list index; a null entry returns
		// before the item is touched.
		StageComposition.Data sd = GameData.Composition.stageList[_itemCount];
		if(sd==null) return;

		var item = _obj.GetComponent<QuestionManageItemScript>();
		item.SwitchItem(sd, _itemCount);

		InfiniteScroll infinite = GetComponent<InfiniteScroll>();
		AssetLoadManager assetLoadManager = AssetLoadManager.Instance;
		
		if(0 < infinite.m_itemList.Count && 0 < infinite.m_ScriptList.Count)
		{
			// The item object's name must parse as an integer, otherwise int.Parse throws; that
			// number keys both dictionaries.
			var ItemNo = int.Parse(_obj.name);
			var assetLoad = assetLoadManager.GetAsset(sd.stage.thumbnailViewBG);

			if(!infinite.BackGroundImageDoc.ContainsKey(ItemNo))
			{
				infinite.BackGroundImageDoc.Add (ItemNo, assetLoad);
				infinite.BackGroundStageDoc.Add(ItemNo, sd);
			}
			else
			{
				// Releasing the old asset before overwriting keeps only one held reference per
				// key.
				assetLoadManager.ReleaseAssetRef(infinite.BackGroundImageDoc[ItemNo]);
				infinite.BackGroundImageDoc[ItemNo] = assetLoad;
				infinite.BackGroundStageDoc[ItemNo] = sd;
			}
		}
	}
}
