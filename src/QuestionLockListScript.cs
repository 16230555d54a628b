/*
 * Lock panel for a stage in the question list. CreateItem either opens an unlock window from a
 * loaded UI asset or shows a lock icon whose sprite depends on the stage, replacing any window
 * from an earlier call. For the centered item a new-question overlay can appear and lock scrolling
 * until it is clicked, which then moves on to the next queued page. Asset references it holds are
 * released on destroy, and the key-break animation disables input while it plays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.resman.res;

public class QuestionLockListScript : MonoBehaviour
{
	[SerializeField]
	private GameObject m_LockKeyIcon;
	private Transform m_SelfTrans;

	// 汎用リソース ロック解除
	private GameAsset m_ExUnlockWindowAsset;

	// 汎用リソース ショップ情報
	private GameAsset m_ShopInfoWindowAsset;

	// メニューウィンドウ
	private GameObject m_MenuWindow;

	// ステージ情報
	private StageComposition.Data m_StageData;

    /// <summary>
    /// True while the KeyBreakAnimation coroutine is running.
    /// </summary>
    public bool KeyAnimation { get; set; }
	
	[SerializeField]
	private GameObject m_NewQuestionAppearObject;
	/// <summary>
	/// Uses activeInHierarchy, so this is false whenever the overlay or any parent is inactive.
	/// </summary>
	public bool IsShowNewQuestionAppearObject{get{ return m_NewQuestionAppearObject.activeInHierarchy;}}

	void Awake()
	{
		m_SelfTrans = this.transform;
	}

	void OnDestroy()
	{
		AssetLoadManager assetLoadManager = AssetLoadManager.Instance;


		// Each held reference is released only if present, and the field is set to whatever
		// ReleaseAssetRef returns.
		if(m_ExUnlockWindowAsset != null)
		{
			m_ExUnlockWindowAsset = assetLoadManager.ReleaseAssetRef(m_ExUnlockWindowAsset);
		}


		if(m_ShopInfoWindowAsset != null)
		{
			m_ShopInfoWindowAsset = assetLoadManager.ReleaseAssetRef(m_ShopInfoWindowAsset);
		}

		m_StageData = null;
	}

	public void CreateItem (StageComposition.Data _sd,bool _isCenter) {
		// Removes the window from a previous call so repeated CreateItem calls don't stack
		// windows.
		if(m_MenuWindow != null)
		{
			Destroy(m_MenuWindow);
			m_MenuWindow = null;
		}

		m_StageData = _sd;
		m_LockKeyIcon.SetActive(false);
	
		// purchaseItem is checked first, so a stage with both conditions takes the shop path.
		if(_sd.unlockCondition.purchaseItem != null)
		{
			CreateShopMenuWindow(_sd);
		}
		else if(_sd.unlockCondition.extUnlockCondition != null)
		{
			CreateExUnlockMenuWindow(_sd);

		}else{

			if(m_MenuWindow != null)
			{
				Destroy(m_MenuWindow);
				m_MenuWindow = null;
			}

			m_LockKeyIcon.SetActive(true);
			Image lockImage = m_LockKeyIcon.GetComponent<Image>();

			//年代で変える
			if( _sd.stage.IsLockYearImageGold ){
				// Array.Find returns null when no sprite has this name, leaving the lock image
				// without a sprite.
				lockImage.sprite = System.Array.Find(SingletonScript<UtilityManagerScript>.Instance.SystemSprites, (Sprite _tmp) => _tmp.name == "questionselect_gold_lock.png");
			}
			else{
				lockImage.sprite = System.Array.Find(SingletonScript<UtilityManagerScript>.Instance.SystemSprites, (Sprite _tmp) => _tmp.name == "stageselect_Lock.png");
			}
		}
	
		// Non-center items always hide the overlay; a center item with NewQuestionAppear other
		// than 2 leaves it unchanged.
		if(_isCenter){
			if( GameData.NewQuestionAppear == 2){
				m_NewQuestionAppearObject.SetActive(true);
				GameData.IsScrollLock = true;
				
				//新登場
				m_NewQuestionAppearObject.transform.SetSiblingIndex(m_SelfTrans.childCount-1);
			}
		}else{
			m_NewQuestionAppearObject.SetActive(false);
		}
	}

	
	public void OnClickNewQuestionAppear()
	{
		m_NewQuestionAppearObject.SetActive(false);
		
		// Clears the state set in CreateItem so the overlay isn't shown again and scrolling
		// resumes.
		GameData.NewQuestionAppear = 0;
		GameData.IsScrollLock = false;
		
		//次も開け
		if( GameData.NewAppearPageList.Count > 0){
			// The list is used first-in first-out: the front page is taken, removed, then scrolled
			// to; the as cast yields null if the main layer is another type.
			GameData.NewAppearPage = GameData.NewAppearPageList[0];
			
			GameData.NewAppearPageList.RemoveAt(0);
			
			QuestionSelectLayerScript script = SingletonScript<LayerManagerScript>.Instance.MainLayerScript as QuestionSelectLayerScript;
			script.SetScrollTarget(GameData.NewAppearPage);
		}
	}
	
	void CreateExUnlockMenuWindow(StageComposition.Data _sd)
	{
		AssetLoadManager assetLoadManager = AssetLoadManager.Instance;

		// This reference is held until the next rebuild or OnDestroy releases it.
		GameAsset prevAsset = m_ExUnlockWindowAsset;
		m_ExUnlockWindowAsset = assetLoadManager.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.ExUnlockWindow));
		// The new reference is taken before the old one is released, so the same UI asset is never
		// left with no reference in between.
		if(prevAsset != null)
		{
			assetLoadManager.ReleaseAssetRef(prevAsset);
		}
		m_MenuWindow = Instantiate(m_ExUnlockWindowAsset.Asset as GameObject) as GameObject;		

		RectTransform menuTrns = m_MenuWindow.transform as RectTransform;
		// Passing false keeps the prefab's local layout instead of preserving its world position.
		menuTrns.SetParent(m_SelfTrans, false);

		ExUnlockInfoScript exUnlockInfoScript = m_MenuWindow.GetComponent<ExUnlockInfoScript>();

		exUnlockInfoScript.CreateExUnlockMenuWindow(_sd.unlockCondition.extUnlockCondition);

	}

	void CreateShopMenuWindow(StageComposition.Data _sd)
	{
	}

	public IEnumerator StartShopWindowAnimation() 
	{
		if(m_MenuWindow == null) {
			yield break;
		}
	}
	
	public void StartKeyBreakAnimation(){
        KeyAnimation = false;
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("KeyBreakAnimation");
	}
	
	private IEnumerator KeyBreakAnimation() {
        KeyAnimation = true;
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

		GetComponent<Animator>().Play("Open");
		// Input stays disabled for this fixed wait after the Open state starts.
		yield return new WaitForSeconds(0.833f);

        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

        KeyAnimation = false;
	}

}
