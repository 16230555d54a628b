using jp.co.lanvivia.physics.data;
using UnityEngine;

public class ShopLayerScript : LayerBaseScript
{
	private jp.co.zenvelia.resman.res.GameAsset 	m_CanvasAsset;
	private GameObject 							m_CanvasObject;
	private Transform 							m_SelfTrans;	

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
	}

	/// <summary>
	/// Stages that newly appeared are added to the purchased UID list each time the shop closes.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();

		// 新出問題の情報を更新
		for( int i=0; i<GameData.NewAppearPageList.Count; i++ )
		{
            jp.co.lanvivia.physics.newui.shop.ShopPurchaseData.PurchasedStageUIDs.Add( GameData.NewAppearPageList[i] );
		}
		
		//アセットのアンロード
		jp.co.zenvelia.resman.res.AssetLoadManager _asm = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
		// ReleaseAssetRef's return value replaces the field, so the reference is not reused after
		// release.
		m_CanvasAsset 	= _asm.ReleaseAssetRef(m_CanvasAsset);
		
		//ゲーム用キャンバスを破棄
		Destroy(m_CanvasObject);
		m_CanvasObject = null;	
	}	
}
