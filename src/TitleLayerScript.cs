/*
 * Controls the title layer. A static counter makes the very first Initialize in the process skip
 * the title view and request the question-select layer at once; each later call instantiates the
 * TitleView prefab under this layer and, on a screen press, shows the loading display and then
 * requests the question-select layer. Dispose destroys the view and releases whichever dialog
 * assets were loaded.
 */
using System;
using UnityEngine;

public class TitleLayerScript : LayerBaseScript
{
    #region editor
    public GameObject m_InputTextObject;
    #endregion

	 const float NUMBER_OFS = 0.7f;
	 private Transform m_SelfTrans;
	 private GameObject m_DialogObject;
	 private bool m_InfomationPopupDraw = false;
	 private bool m_NextLayer = false;
	 private jp.co.zenvelia.resman.res.AssetLoadManager loadManager;
	 private jp.co.zenvelia.resman.res.GameAsset m_InputUnlockKeyResultDialogAsset;
	 private jp.co.zenvelia.resman.res.GameAsset m_FacebookConnectAsset;
	 private GameObject m_TitleViewInstance;
	 /// <summary>
	 /// Static, so the count survives across layer instances; 0 means no title layer has been
	 /// initialized yet.
	 /// </summary>
	 private static int LayerShowCount = 0;
	 TouchScreenKeyboard m_KeyBoard;

    #region compelem
    const string INPUT_TEXT_1 = "invite_tap_here_text";
    private Vector3 INPUT_STRING_CENTER = new Vector3(-1.35f,3.8f,0);
    #endregion

	protected override void Awake()
	{
		base.Awake();
		loadManager = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
	}

	public override void Dispose()
	{
		base.Dispose();

		Destroy(m_TitleViewInstance);
		m_TitleViewInstance = null;

		if(m_InputUnlockKeyResultDialogAsset!=null)
		{
			m_InputUnlockKeyResultDialogAsset =	loadManager.ReleaseAssetRef(m_InputUnlockKeyResultDialogAsset);
		}
		if(m_FacebookConnectAsset!=null)
		{
			m_FacebookConnectAsset = loadManager.ReleaseAssetRef(m_FacebookConnectAsset);
		}
	}

	protected override void Start()
	{
		base.Start();

		m_SelfTrans = transform;
	}

	public override void Initialize()
	{
		base.Initialize();

        // 入力の無効化を強制解除
        SingletonScript<InputManagerScript>.Instance.InvalidModeForceClear();

		if(LayerShowCount == 0)
		{
			SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.QUESTION_SELECT,true);
		}
		else
		{
			m_TitleViewInstance = Instantiate(Resources.Load<GameObject>("Prefab/TitleView"));
			// Assigning parent directly keeps the world position, unlike the SetParent(..., false)
			// used by the other layers.
			m_TitleViewInstance.transform.parent = transform;

			m_TitleViewInstance.GetComponent<TitleView>().onPressScreenAction +=
				delegate {
					NextLayer();//ボタンを押したら次のlayerに行く処理
				};
		}
		
		LayerShowCount++;
	}
	 
	 protected override void Update()
	 {
	 	base.Update();
	 }

	public void ButtonFunction(ButtonScript.ButtonLabel _label)
	{
	}

	private void CreateResultDialogPrefab(string _pngName)
	{
		m_InputUnlockKeyResultDialogAsset = loadManager.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.InputUnlockKeyResultDialog));
		
		//UIの背景を生成して
		m_DialogObject = (GameObject)Instantiate(m_InputUnlockKeyResultDialogAsset.Asset as GameObject);
		
		//リザルトの看板のスプライト画像を読み込みます
		SpriteRenderer _sr = m_DialogObject.GetComponent<SpriteRenderer>();
		// Picks the first system sprite whose name equals _pngName; with no match Array.Find
		// returns null and the renderer gets no sprite.
		Sprite _spr = Array.Find(SingletonScript<UtilityManagerScript>.Instance.SystemSprites, delegate(Sprite _sprite) {
			return _sprite.name.Equals (_pngName);
		});
		//pngを差し替えます
		_sr.sprite = _spr;	
		
		// The dark background is parented to the dialog, so destroying the dialog removes it too.
		Transform _bg = SingletonScript<UtilityManagerScript>.Instance.CreateBlackBG(50,0.9f);
		_bg.parent = m_DialogObject.transform;
	}

	private void NextLayer()
	{
		LoadingDisplay _ld = SingletonScript<LoadingDisplay>.Instance;
		// The layer switch runs inside the Show callback, and the display is hidden first.
		_ld.Show(()=>{
			// シーンをまたぐので非破棄オブジェクトに
			SingletonScript<LoadingDisplay>.Instance.Hide();
			SingletonScript<LayerManagerScript>.Instance.SetNextLayer
				(LayerManagerScript.MainLayer.QUESTION_SELECT,true);
		},LoadingDisplay.Mode.Right);
	}

}
