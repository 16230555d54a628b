/*
 * Sets up the stage-select screen. The first Initialize instantiates the canvas, refreshes its
 * shop badge and starts building the scroll list; later calls reuse the canvas and run
 * SetScrollIndex, which refreshes the badge and rebuilds the list. Each call clears the
 * new-question state in GameData and shows either the tutorial arrow or the scrollbar.
 */
using UnityEngine;
using System.Collections;

public class StageSelectLayerScript : LayerBaseScript
{
	private Transform m_SelfTrans;
	private StageSelectScrollListScript m_ScrollListScript;
	private jp.co.zenvelia.resman.res.GameAsset m_CanvasAsset;
	private GameObject m_CanvasObject;
	private GameObject m_TutorialArrow;
	private GameObject m_ScrollBar;
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{

	}

	/// <summary>
	/// Does not call base.Update, so the base stamina recovery does not run for this layer.
	/// </summary>
	protected override void Update()
	{

	}

	private void NewQuestionInfoClear()
	{
		// Also lifts the scroll lock that QuestionSelectLayerScript sets during the tutorial.
		GameData.NewAppearPageList.Clear();
		GameData.NewQuestionAppear = 0;
		GameData.NewAppearPage = -1;
		GameData.IsScrollLock = false;
	}

	public override void Initialize()
	{
		NewQuestionInfoClear();
		GameData.AnimationStartPos = Vector3.zero;

		// m_ScrollListScript serves as the built flag; DestroyStageSelectCanvasObject clears it so
		// the canvas is built again.
		if(m_ScrollListScript == null)
		{
			m_SelfTrans = transform;
			
			jp.co.zenvelia.resman.res.AssetLoadManager _asm = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;
			
			//ステージ選択画面キャンバスの読み込み＆生成
			m_CanvasAsset = _asm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.StageSelect_Canvas));	
			m_CanvasObject = (GameObject)Instantiate(m_CanvasAsset.Asset);
			RectTransform _canvasRectTrans = ((RectTransform)m_CanvasObject.transform);
			
			//キャンバスにSSリストスクリプトを持たせる
			StageSelectHeaderButtonScript _sshbs =
				m_CanvasObject.GetComponent<StageSelectHeaderButtonScript>();
			_sshbs.UpdateShopBadge();

			Transform _content = m_CanvasObject.transform.FindChild("HeaderBG/Mask/ScrollView/Content");
			m_ScrollListScript = _content.GetComponent<StageSelectScrollListScript>();
			
			_canvasRectTrans.SetParent(m_SelfTrans,false);
			
			//はじまりのステージをクリックしたらアニメーションさせたいので、元の座標を取得する
			StartCoroutine(m_ScrollListScript.CreateScrollList());
		}
		else
		{
			StartCoroutine(SetScrollIndex());
		}
			
		// Both lookups run after either branch and rely on m_CanvasObject from the first build.
		m_TutorialArrow = m_CanvasObject.transform.FindChild("TutorialArrow").gameObject;
		m_ScrollBar = m_CanvasObject.transform.FindChild ("HeaderBG/Mask/Scrollbar").gameObject;
		if( GameData.IsTutorial )
		{
			m_TutorialArrow.SetActive(true);
			m_ScrollBar.SetActive(false);
		}
		else
		{
			m_TutorialArrow.SetActive(false);
			m_ScrollBar.SetActive(true);
		}
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public IEnumerator SetScrollIndex()
	{
		// Without a built list the coroutine ends at once; otherwise it finishes only after
		// ReCreateStageSelectList completes.
		if( m_ScrollListScript == null ) yield break;
		//いったんステージ選択に戻ったあと、またクリアして戻ったときに呼ばれる
		//デバッグパネルを開くためのボタンのUIが変わらないからShopのバッジが更新されない
		//ステージ選択に戻ったときにもバッジを更新する
		StageSelectHeaderButtonScript _sshbs =
			m_CanvasObject.GetComponent<StageSelectHeaderButtonScript>();
		_sshbs.UpdateShopBadge();

		NewQuestionInfoClear();
		GameData.AnimationStartPos = Vector3.zero;
		
		yield return StartCoroutine(m_ScrollListScript.ReCreateStageSelectList());

	}


	void DestroyStageSelectCanvasObject()
	{
		//ステージセレクト画面のCanvasを破棄
		if( m_CanvasObject != null )
		{
			Destroy(m_CanvasObject);
			m_CanvasObject=null;
			m_ScrollListScript = null;
		}
	}

	void OnDisable()
	{
		m_TutorialArrow.SetActive(false);
	}
	void OnEnable()
	{

	}
}
