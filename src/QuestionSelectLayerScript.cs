/*
 * Builds and runs the question-select screen. Initialize instantiates the canvas once, finds its
 * scroll view, content list, stage-name label scroll, background and arrow controller, wires them
 * to one another and fills the list for GameData.PlayStageIndex; later calls reuse that canvas
 * until Dispose destroys it and clears the references that gate the rebuild. Taps on list items
 * arrive through OnClick, which reads a stage index and question index, builds the question behind
 * the loading display and moves to the game layer. Touch input is blocked during the layer switch
 * and until the first background image has finished loading.
 */
using UnityEngine;
using System.Collections;
using jp.co.lanvivia.physics.data;

public class QuestionSelectLayerScript : LayerBaseScript
{
	private QuestionCustomScrollRect 				m_QSScrollRect;
	private QuestionSelectLabelScrollScript 		m_LabelScrollScript;
	private InfiniteScroll							m_InfiniteScroll;
	private	BackGroundControllerScript				m_BackGroundScript;
	private ArrowColorController 					m_ArrorControllerScript;
	private Transform								m_SelfTrans;

	private jp.co.zenvelia.resman.res.GameAsset		m_CanvasAsset;
	private GameObject								m_CanvasObject;

	private GameObject								m_ConnectViewObject;

	private RectTransform							m_TutorialArrowObject;

	private bool m_IsBottomAdInitialized;


	protected override void Awake()
	{
		base.Awake();
		m_SelfTrans = transform;
	}

	protected override void Start()
	{
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void Initialize()
	{
        jp.co.lanvivia.physics.newui.shop.ShopPurchaseData.PurchasedListClear();

		GameData.IsViewModeOn = false;

		// m_QSScrollRect doubles as the built-canvas flag; DestroyQuestionSelectCanvasObject sets
		// it back to null so the next Initialize rebuilds.
		if( m_QSScrollRect == null )
        {
			//=====================
			// QuestionSelect背景
			//=====================
			jp.co.zenvelia.resman.res.AssetLoadManager _asm = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
			m_CanvasAsset					= _asm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_Canvas));
        	m_CanvasObject					= (GameObject)Instantiate(m_CanvasAsset.Asset);

			RectTransform	_canvasRectTrans	= 
				m_CanvasObject.transform as RectTransform;
			m_BackGroundScript				= m_CanvasObject.transform.FindChild("Background").GetComponent<BackGroundControllerScript>();
			m_ArrorControllerScript			= m_CanvasObject.GetComponent<ArrowColorController>();
			QuestionSelectHeaderButtonScript _qshs = m_CanvasObject.GetComponent<QuestionSelectHeaderButtonScript>();
			_qshs.ShowHeaderButtonMask( false );
			_qshs.UpdateShopBadge();
			_canvasRectTrans.SetParent(m_SelfTrans,false);

			m_TutorialArrowObject			= m_CanvasObject.transform.FindChild("Root/TutorialArrow") as RectTransform;
			m_TutorialArrowObject.gameObject.SetActive(false);

			// スクロールビュー
			Transform _scroll	 			= m_CanvasObject.transform.FindChild("Root/HeaderBG/Root/Mask/ScrollView");
			m_QSScrollRect 					= _scroll.GetComponent<QuestionCustomScrollRect>();

			// スクロールコンテンツ
			Transform _content 				= m_CanvasObject.transform.FindChild("Root/HeaderBG/Root/Mask/ScrollView/Content");
			m_InfiniteScroll				= _content.GetComponent<InfiniteScroll>();

			//====================
			// 　ステージ名
			//====================
			Transform _labelScroll			= m_CanvasObject.transform.FindChild("Root/HeaderBG/ScrollStageName");
			m_LabelScrollScript				= _labelScroll.GetComponent<QuestionSelectLabelScrollScript>();

			//====================================
			//Canvas中からスクリプトを見つけていく
			//====================================

			//スクロールビューとステージ名を保持させる
			m_QSScrollRect.m_LabelScrollScript		= m_LabelScrollScript;
			// The scroll view and the label scroll hold references to each other, and the label
			// scroll also gets the infinite list.
			m_LabelScrollScript.m_CustomScrollRect	= m_QSScrollRect;

			m_LabelScrollScript.m_InifiniteScroll	= m_InfiniteScroll;

			//闘病中の背景
			m_ConnectViewObject				= m_CanvasObject.transform.FindChild("Root/ConnectViewText").gameObject;
			m_ConnectViewObject.SetActive(false);

			m_QSScrollRect.BGCS				= m_BackGroundScript;

			//スクロールコンテンツのリストを削除
			m_InfiniteScroll.ClearBGList();

			//スクロールビューにスクロールリストを生成
			m_InfiniteScroll.CreateQuestionSelectScrollList	(m_QSScrollRect);

			//アイテム更新
			OnScrollStopCallBack();

			// The list was filled once by hand above, before OnScrollStopCallBack is registered as
			// the scroll view's stop callback.
			m_QSScrollRect.SetSmooth				(15);
			m_QSScrollRect.DiffScrollIndex			= GameData.PlayStageIndex;
			m_QSScrollRect.OnScrollStopCallback		= OnScrollStopCallBack;
			m_LabelScrollScript.InitializeLabelScroll();
			}

		//=================
		// ヘルプ
		//=================
		if (GameData.IsTutorial)
		{
			// The lock stays on until StageSelectLayerScript's NewQuestionInfoClear lifts it;
			// while it holds, OnClick lets taps through regardless of scroll state.
			GameData.IsScrollLock = true;
			m_ArrorControllerScript.HideArrowObject();
		}
		else
		{
			m_ArrorControllerScript.ShowArrowObject();
		}

		//=================
		// 背景
		//=================
		StartCoroutine(BackGroundInitialize());

		// レイヤー切り替え終了後、再びタッチ操作有効化
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
		// Input is blocked now and released 0.1 seconds later; BackGroundInitialize, started just
		// before, makes its own block-and-release around the background wait.
		SingletonScript<UtilityManagerScript>.Instance.WaitFunctionCall(
			delegate{SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);},
			new WaitForSeconds(0.1f),true);
	}

	public override void Dispose()
	{
		base.Dispose();
		QuestionSelectDispose();
		// Unity's Destroy takes effect at the end of the frame, so the background component is
		// still reachable here after the canvas destroy call.
		m_BackGroundScript.BGDispose();
		AdDispose();
	}


	void OnGUI()
	{
	}

	//Tutorial.csで呼ばれる
	public void SetTutorialArrow(bool _isActive, Vector3 _pos)
	{
		// Shifts the arrow 100 units right of the given local position, e.g. a target at x 40 puts
		// the arrow at x 140.
		_pos.x += 100;
		m_TutorialArrowObject.localPosition = _pos;
		m_TutorialArrowObject.gameObject.SetActive(_isActive);
	}
	
	public void SetHeaderMaskBG( bool _visible )
	{
		QuestionSelectHeaderButtonScript _qshs = m_CanvasObject.GetComponent<QuestionSelectHeaderButtonScript>();
		_qshs.ShowHeaderButtonMask( _visible );
	}

	IEnumerator BackGroundInitialize()
	{
		//イベントハンドラで（何かボタンが押されても）クエスチョンセレクト画面に戻ってこれないようにするためにタッチ処理を無効化しておく
		//多分AppreciateSpriteController.csの所為でビューモードから問答画面に移ると、ボタンが押せなくなる
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

		//背景オブジェクトの確認
		while(m_InfiniteScroll.BackGroundImageDoc.Count <= 0) yield return null;

		//背景のエフェクトを読み込み終えるまで待機
		while(!m_InfiniteScroll.BackGroundImageDoc[0].Finished)
		{
			// Waits for the first background entry to report Finished; the loop before waits for
			// the list to have any entry at all, so index 0 is in range.
			yield return null;
		}

		//背景のイニシャライズ
		m_BackGroundScript.Initialize(m_InfiniteScroll,m_QSScrollRect,m_ArrorControllerScript);

		//イベントハンドラで（何かボタンが押されても）クエスチョンセレクト画面に戻ってこれないようにするためにタッチを無効化していたので有効化
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
	}

    //チュートリアルの要素間で移動するとき
	//指定した要素を画面中央にもっていく
	public void SetScrollTarget(int _targetStageUID)
	{
		//指定IDのステージの問題集のインデックスを調べる
		int _index = -1;
		// Stage UIDs are compared after subtracting one, so a target of 4 matches the entry whose
		// stageUID is 5.
		for(int _i = 0, _len = GameData.Composition.stageList.Count;_i < _len;_i++)
		{
			if(GameData.Composition.stageList[_i].stage.stageUID-1 == _targetStageUID)
			{
				_index = _i;
				break;
			}
		}

		//再構築
		foreach(QuestionManageItemScript _item in m_InfiniteScroll.m_ScriptList)
		{
			// Only the list item currently showing that page is refreshed; other items keep their
			// content.
			if(_index == _item.PageIndex)
			{
				//■個別に更新
				_item.UpdateItem(GameData.Composition.stageList[_index]);
			}
		}

		//いい感じの位置まで目的のステージを持ってくる○
		int _move = _index - GameData.PlayStageIndex;
		// The distance is counted from the current PlayStageIndex: index 7 with PlayStageIndex 3
		// gives a move of 4, and a target before it gives a negative value.
		m_QSScrollRect.StartTargetScroll(_index,_move);
	}


	void QuestionSelectDispose()
	{
		//アセットのアンロード
		jp.co.zenvelia.resman.res.AssetLoadManager _asm = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
		// The asset reference is released only if one was taken; the canvas is destroyed
		// afterwards either way.
		if(m_CanvasAsset!=null)
		{
			_asm.ReleaseAssetRef(m_CanvasAsset);
		}
			
		DestroyQuestionSelectCanvasObject();
	}

		
	void DestroyQuestionSelectCanvasObject()
	{
		if( m_CanvasObject != null )
        {
			Destroy(m_CanvasObject);
			m_CanvasObject		= null;
			m_QSScrollRect		= null;
			m_InfiniteScroll	= null;
		}
	}


	//スクロール停止時
	private void OnScrollStopCallBack()
	{
		// Always refreshes around GameData.PlayStageIndex, so that index must be set before the
		// scroll stops.
		StageComposition.Data _stage	= GameData.Composition.stageList[GameData.PlayStageIndex];
		m_InfiniteScroll.UpdateListItem(_stage,delegate {
		});
	}


	//ボタン押されたら呼ばれる
	public void OnClick(string _arg)
	{
		//■チュートリアル時、あるタイミングまでスクロール不可能
		bool _mode = GameData.IsTutorial && GameData.IsScrollLock == true;

		//スクロール中なら入らないようにする
		if (m_QSScrollRect.State != QuestionCustomScrollRect.ScrollState.INITIAL_DRAG && !_mode)
		{
			// Taps pass only while the scroll is in INITIAL_DRAG, unless the tutorial scroll lock
			// is on, in which case every tap passes.
			return;
		}

		//引数から問題集IDと問題IDを書き出し
		string[] _spl	= _arg.Split(',');
		// The argument is two comma-separated integers, e.g. 2,5 selects stageList[2] and its
		// question at index 5.
		int questionBasketIndex = int.Parse(_spl[0]); //問題集のインデックス
		int _questionIndex = int.Parse(_spl[1]); //何面目のやつか

		SingletonScript<SoundManagerScript>.Instance.SEPlay
			(SoundManagerScript.SE.BUTTON);


		//問題集を構音するのに必要なデータを引っ張りだす
		StageInformation _stage = GameData.Composition.stageList[questionBasketIndex].stage;

        // ローディング表示
        SingletonScript<LoadingDisplay>.Instance.ShowIcon();

        // フェードアウトしてループさせないと回るのが止まる
		SingletonScript<LoadingDisplay>.Instance.Show(delegate
            {
				//問題集の構成を開始するコルーチンを開始,終了時は非同期処理独自の作法でやってくる
				StartCoroutine(SingletonScript<QuestionManagerScript>.Instance.CreateQuestionAsync(_stage.questions[_questionIndex], delegate
					{
                        // ローディング非表示
                        SingletonScript<LoadingDisplay>.Instance.HideIcon();
                        // Hiding the loading display and switching to the game layer both wait
                        // until the question build coroutine calls back.
                        SingletonScript<LoadingDisplay>.Instance.Hide();

						//次のレイヤーをセット
						SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.GAME,
						                                                          true);
					}));
			},
			LoadingDisplay.Mode.Right);
	}


	public void QuestionConnectView(bool _isView)
	{
		// Showing the connecting text also blocks input, and hiding it releases the block, so the
		// two states go in show-then-hide pairs.
		if(_isView)
		{
			//闘病中のとき、シーンの状態が変わってもタッチを有効にするとスクロールなどしてしまうので無効化しておく
			SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
			
            //View闘病中のテキストを表示させるよう指示
			m_ConnectViewObject.SetActive(true);
		}
		else
		{	
			SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
            //View闘病中のテキストを表示させないよう指示
			m_ConnectViewObject.SetActive(false);
		}
	}



	//viewボタン
	public bool OnClickViewButton(bool _isOn)
	{
		//ビューのオネガイをするメソッドを置いた[QuestionManagItemScript]がみたいので取得する
		RectTransform _rectTransform = m_InfiniteScroll.CenterItem;
        // Returns false when there is no centered item, it lacks QuestionManageItemScript, or
        // ViewChange refuses; true only after ViewChange succeeds.
        if (_rectTransform == null){
            return false;
        }
		QuestionManageItemScript _qms = _rectTransform.GetComponent<QuestionManageItemScript>();
        if (_qms == null){
            return false;
        }
		
		//お願い内容
        //失敗したらfalseが返ってくる
        if (!_qms.ViewChange(_isOn))
        {
            return false;
        }

        return true;
	}

	private void AdShow()
	{
		
	}

	private void AdDispose()
	{

	}
}
