/*
 * Shows the shop: Initialize instantiates the shop canvas and requests the product list,
 * OnGetShopList asks for details of the entries DetailStringManager flags, and OnGetShopDetail
 * saves any answer, loads the stored details and hands the list to the canvas's shop manager. A
 * null list response ends the chain, so no buttons are built. Dispose records the newly appeared
 * pages as purchased, releases the asset and destroys the canvas.
 */
using System.Collections.Generic;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using UnityEngine;

public class ShopLayerScript : LayerBaseScript
{
	// 商品情報APIの戻り値で商品リストが入っているキー
	private const string SHOP_LIST_KEY = "shop_button_list";

	private jp.co.zenvelia.resman.res.GameAsset 	m_CanvasAsset;
	private GameObject 							m_CanvasObject;
	private Transform 							m_SelfTrans;	
	private List<object>						m_ShopList;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{	
		base.Update();
	}	

	public override void Initialize()
	{
		base.Initialize();

		m_SelfTrans = transform;

		//ショップ画面キャンバスの読み込み＆生成
		jp.co.zenvelia.resman.res.AssetLoadManager _asm = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
		m_CanvasAsset = _asm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.Shop_Canvas));
		m_CanvasObject = (GameObject)Instantiate(m_CanvasAsset.Asset);
		m_CanvasObject.transform.SetParent(m_SelfTrans, false);

		//商品リストを取得してからボタンを作る
		SingletonScript<NetworkManagerScript>.Instance.GetShopList(OnGetShopList);
	}

	/// <summary>
	/// 商品情報の応答. Only the descriptions not yet cached (or changed) are asked for.
	/// </summary>
	private void OnGetShopList(Dictionary<string, object> _result)
	{
		// 応答なし
		if (_result == null) return;

		// The value under SHOP_LIST_KEY is cast straight to List<object>; the same list is later
		// passed to save, load and the shop manager.
		m_ShopList = (List<object>)_result[SHOP_LIST_KEY];
		SingletonScript<NetworkManagerScript>.Instance.GetShopDetail(DetailStringManager.CheckNeedUpdateDetailStringList(m_ShopList), OnGetShopDetail);
	}

	/// <summary>
	/// 商品詳細の応答. Without an answer the cached descriptions are shown.
	/// </summary>
	private void OnGetShopDetail(Dictionary<string, object> _result)
	{
		if (_result != null)
		{
			DetailStringManager.SaveDetailStringData(m_ShopList, _result);
		}
		DetailStringManager.LoadDetailStringData(m_ShopList);

		m_CanvasObject.GetComponent<ShopLayerManagerScript>().Initialize(m_ShopList);
	}

	public override void Dispose()
	{
		base.Dispose();

		// 新出問題の情報を更新
		for( int i=0; i<GameData.NewAppearPageList.Count; i++ )
		{
            // Each entry of GameData.NewAppearPageList is appended; the list itself is not cleared
            // here, StageSelectLayerScript clears it.
            jp.co.lanvivia.physics.newui.shop.ShopPurchaseData.PurchasedStageUIDs.Add( GameData.NewAppearPageList[i] );
		}
		
		//アセットのアンロード
		jp.co.zenvelia.resman.res.AssetLoadManager _asm = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
		m_CanvasAsset 	= _asm.ReleaseAssetRef(m_CanvasAsset);
		
		//ゲーム用キャンバスを破棄
		Destroy(m_CanvasObject);
		m_CanvasObject = null;	
	}	
}
