/*
 * Builds and animates the vertical stage-selection list. CreateScrollList, run as a coroutine,
 * instantiates group prefabs under this transform and fills each SelectItemN slot from
 * GameData.Composition.stageList. It records slot animators, button scripts and group y positions,
 * which the click handler and later refreshes read by stage or group index.
 * ReCreateStageSelectList either rebuilds everything or calls UpdateStageIconButton to refresh
 * icons and queue newly purchased stages. Queued stages are revealed one at a time, with
 * SearchScrollIndex and SetCenterItem tweening the ScrollRect to bring each into view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;

/// <summary>
/// ステージ選択のスクロールリストスクリプト
/// </summary>
public class StageSelectScrollListScript : MonoBehaviour 
{
		[SerializeField]
		private ScrollRect m_ScrollRect;
		/// <summary>
		/// スクロールコンテンツ
		/// </summary>
		[SerializeField]
		private RectTransform m_ScrollContent;
		/// <summary>
		/// Its onClick is replaced with a single fresh listener whenever stages are queued for the
		/// appear animation.
		/// </summary>
		[SerializeField]
		private Button m_NewQuestionAppearButton;
		/// <summary>
		/// Button scripts of hooked-up slots in stage order; outside the tutorial index i matches
		/// stage i, which UpdateStageIconButton and the click handler rely on.
		/// </summary>
		private List<CustomParamButtonScript> m_ButtonScripts;
		private List<string> m_ButtonArgs;
		/// <summary>
		/// Local y of each instantiated group, indexed by the group number carried as the fourth
		/// field of a button's argument string.
		/// </summary>
		private List<float> m_ItemPositionYList;
		
		/// <summary>
		/// 自分自身の参照
		/// </summary>
		private Transform m_SelfTrans;

		/// <summary>
		/// 最初のグループ
		/// </summary>
		private GameAsset m_FirstGroup;
		/// <summary>
		/// 次のグループ
		/// </summary>
		private GameAsset m_NextGroup;
		
		/// <summary>
		/// 次アイコンを取得するためのパス
		/// </summary>
		private const string SHADE_PATH = "02_StageSelect_{{__INDEX__}}_stage_shade{{__ID__}}.png"; 
		/// <summary>
		/// クラフトボタンのパラメータ
		/// </summary>
		private const string CRAFT_BUTTON_PARAM = "craft";
		
		/// <summary>
		/// 最初のアイテム数
		/// </summary>
		private const int FIRST_GROUP_ITEM_NUM = 6;
		/// <summary>
		/// 次のアイテムの差分
		/// </summary>
		private const float DIFF_X = 70.0f;
		/// <summary>
		/// シェードインデックスの始まり
		/// </summary>
		private const int SHADE_INDEX_START = 5;
		/// <summary>
		/// シェード数
		/// </summary>
		private const int SHADE_NUM = 15;
		
		/// <summary>
		/// Per-stage cache of icon scripts, reallocated to the stage count on each build and filled
		/// lazily for unlocked stages.
		/// </summary>
		private StageSelectIconScript[] m_StageIconScript;

		/// <summary>
		/// Tutorial flag at the last build; CreateScrollList compares it with the current flag to
		/// detect that the tutorial has just ended.
		/// </summary>
		private bool m_TutorialList = false;
		
		/// <summary>
		/// Animator state names are hashed once so Play calls can pass ints.
		/// </summary>
		private readonly int hashCbIdle = Animator.StringToHash("cb@idle");
		private readonly int hashCbWait = Animator.StringToHash("cb@wait");
		private readonly int hashCbAppear = Animator.StringToHash("cb@appear");
		private readonly int hashIconIdle = Animator.StringToHash("icon@idle");
		private readonly int hashIconWait = Animator.StringToHash("icon@wait");
		private readonly int hashIconAppear = Animator.StringToHash("icon@appear");
		
		/// <summary>
		/// Animator of every visible slot in the order slots are filled.
		/// </summary>
		private List<Animator> m_AnimatorsList = null;

		/// <summary>
		/// Parallel to m_AnimationPageIndex: entry i is the animator to reveal and
		/// m_AnimationPageIndex[i] the stage index to scroll to for it.
		/// </summary>
		private List<Animator> m_IconAppearAnimator = null;
		/// <summary>
		/// アイコン出現開始位置のリスト
		/// </summary>
		private List<int> m_AnimationPageIndex = null;

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
				m_SelfTrans = this.transform;
				// Seeds the previous flag so the first build sees no tutorial transition.
				m_TutorialList = GameData.IsTutorial;
				m_ButtonScripts = new List<CustomParamButtonScript>();
				m_ButtonArgs = new List<string>();
				m_ItemPositionYList = new List<float>();
				m_IconAppearAnimator = new List<Animator>();
				m_AnimationPageIndex = new List<int>();
				m_AnimatorsList = new List<Animator>();
		}

		/// <summary>
		/// 開始処理
		/// </summary>
		private void Start()
		{

		}

		private void Update()
		{

		}

		/// <summary>
		/// スクロールリストを生成する
		/// </summary>
		/// <returns></returns>
		public IEnumerator CreateScrollList()
		{
			// 前の掲載状態のチュートリアルフラグの取得
			bool _prevTutorialFlag = m_TutorialList;
			// 掲載更新状態のチュートリアルフラグの取得
			m_TutorialList = GameData.IsTutorial;
			// 現在の処理が累計進捗画面からの遷移かどうか
			bool _isEndTutorial = _prevTutorialFlag != m_TutorialList;
      
			// 入力禁止モードに変更
			SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
      
			// スクロールリストを確実に初期化する為の対応。
			yield return null;
      
			// Every build starts from empty lists, since slot and group numbers are recounted from
			// zero below.
			m_ItemPositionYList.Clear();
			m_ButtonArgs.Clear();
			m_ButtonScripts.Clear();
			m_IconAppearAnimator.Clear();
			m_AnimationPageIndex.Clear();
			m_AnimatorsList.Clear();
			
			// ステージの数を取得する
			int _stageNum = GameData.Composition.stageList.Count;

			m_StageIconScript = new StageSelectIconScript[_stageNum];

			// グループ化したステージのインスタンシエイト
			int _instantiateCnt = 0;
			// _listCnt is the next stage index to place, _itemCnt the 1-based slot name within the
			// current group, _instantiateCnt the number of groups built so far.
			int _listCnt = 0;
			int _itemCnt = 1;
			
			// ローダーの参照を取得
			AssetLoadManager _loader = AssetLoadManager.Instance;
			
			// 最初のグループの取得
			m_FirstGroup = _loader.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.StageSelect_FirstGroup));
			// 次のグループの取得
			m_NextGroup = _loader.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.StageSelect_NextGroup));
			
			// アセットが取得できていない場合は、処理を終了する
			if (m_FirstGroup == null || m_NextGroup == null)
			{
				// 入力禁止モードを解除
				SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
				yield break;
			}
		
			// Each pass either builds one group that consumes one stage index per slot, or, during
			// the tutorial, just skips one index.
			while (_listCnt < _stageNum)
			{
				// ゲームオブジェクトを初期化する
				GameObject _item = null;
				// Outside the tutorial a group is built for every pass; during it only while
				// _listCnt is 0 or 1.
				if(_listCnt <= 1 || !GameData.IsTutorial) {
				// ゲームオブジェクトをインスタンシエイトする( 重いので、毎回行います!! )
				_item = GameObject.Instantiate(m_NextGroup.Asset) as GameObject;
					_instantiateCnt++;
					// The shift is decided once per group from its starting index: at 3 every slot
					// in the group moves 70 right, at 6 none do.
					bool _isSlid = IsScrollItemRightSlid(_listCnt);
	
					RectTransform _itemRect = _item.transform as RectTransform;
	
					// アイテムの位置を設定する
					while(true)
					{
	 					// Slots are looked up as SelectItem1, SelectItem2 and so on; the first
	 					// missing name ends the group and resets the counter, so a group holds as
	 					// many stages as it has such children.
	 					Transform _trans = _item.transform.FindChild("SelectItem" + _itemCnt);
	
						if (_trans == null)
						{
							_itemCnt = 1;
							break;
						}
	
						// 最初のステージのみ入れる場合は挿入しない
						if(_listCnt > 1 || _itemCnt > 1) {
							if(GameData.IsTutorial) {
								_itemCnt++;
								_listCnt++;
								_trans.gameObject.SetActive(false);
								continue;
							}
						}
	
						// 空のどん栗の場合は、非表示にする
						if (_listCnt >= _stageNum)
						{
							_trans.gameObject.SetActive(false);
						}
						else
						{
							if(_isSlid) {
								// ずらす
								Vector3 _tmp = _trans.localPosition;
								_tmp.x = _tmp.x + DIFF_X;
								_trans.localPosition = _tmp;
							}
	
							// Added for each visible slot, so in a non-tutorial build index i is
							// stage i.
							m_AnimatorsList.Add(_trans.GetComponent<Animator>());
	
							Transform _text = _trans.FindChild("Icon/bg/text");
							_text.GetComponent<Text>().text = GameData.Composition.stageList[_listCnt].stage.displayedStageShortName;
							Transform _bg = _trans.FindChild("Icon/bg");
							CustomParamButtonScript _cpbs = _bg.GetComponent<CustomParamButtonScript>();
							// Only these slots get a click handler; during the tutorial only stage
							// 0 is clickable.
							if(_listCnt == 0 || !GameData.IsTutorial) {
								// Packs stage index, slot x, slot y and group number, e.g.
								// "7,70,-120,1", which CalcScrollItemPos parses back; x already
								// includes any DIFF_X shift.
								_cpbs.ButtonArgs = _listCnt + "," + _trans.GetComponent<RectTransform>().localPosition.x + ","
								+ _trans.GetComponent<RectTransform>().localPosition.y + "," + (_instantiateCnt - 1);
								_cpbs.ClickEvent = OnClickStageSelectButton;
								m_ButtonArgs.Add(_cpbs.ButtonArgs);
								m_ButtonScripts.Add(_cpbs);
							}
							Transform _mask = _trans.FindChild("Icon/mask");
							Image _image = _mask.GetComponent<Image>();
							int _imageIndex = _listCnt % SHADE_NUM + 1;
							string _i = string.Format("{0:D2}", SHADE_INDEX_START + _imageIndex);
							string _path = SHADE_PATH.Replace("{{__ID__}}", string.Format("{0}", _imageIndex)).Replace("{{__INDEX__}}", _i);
							// Unlocked stages show their icon through the cached
							// StageSelectIconScript; locked ones get a lock sprite instead, the
							// gold one when IsLockYearImageGold is set.
							if (GameData.CheckUnlockQuestion(GameData.Composition.stageList[_listCnt].stage.displayedStageName))
							{
								if (m_StageIconScript[_listCnt] == null)
								{
									m_StageIconScript[_listCnt] = _bg.GetComponent<StageSelectIconScript>();
								}
									m_StageIconScript[_listCnt].SetIconImage(GameData.Composition.stageList[_listCnt]);
									_image.gameObject.SetActive(false);
							}
							else
							{
								_image.gameObject.SetActive(false);
							
								Image _stageBG = _bg.GetComponent<Image>();
								if(GameData.Composition.stageList[_listCnt].stage.IsLockYearImageGold) {
									_stageBG.sprite = System.Array.Find(SingletonScript<UtilityManagerScript>.Instance.SystemSprites, _tmp => _tmp.name == "02_StageSelect_03_stage_stagebutton_lock_g.png");
								} else {
									_stageBG.sprite = System.Array.Find(SingletonScript<UtilityManagerScript>.Instance.SystemSprites, _tmp => _tmp.name == "02_StageSelect_03_stage_stagebutton_lock.png");
								}
							}
	
							// Right after the tutorial ends, every visible slot is parked in the
							// wait state with its New badge on and queued for the reveal after the
							// loop.
							if(_isEndTutorial) {
								Transform _new = _trans.FindChild("Icon/New");
								_new.gameObject.SetActive(true);
								Animator _animator = _trans.GetComponent<Animator>();
								_animator.Play(hashIconWait);
								m_IconAppearAnimator.Add(_animator);
								m_AnimationPageIndex.Add(_listCnt);
							} else {
								// ＂はじめから＂時
								StageComposition.Data _sd = GameData.Composition.stageList[_listCnt];

								// Otherwise the New badge appears on locked stages flagged
								// showNewIcon, except while RestoreFlag is set.
								if(!GameData.CheckUnlockQuestion(_sd.stage.displayedStageName) && _sd.stage.showNewIcon) {
									Transform _new = _trans.FindChild("Icon/New");
									_new.gameObject.SetActive(true);
									if(GameData.RestoreFlag) {
										_new.gameObject.SetActive(false);
									}
								}
	                        }
	
						}
						_itemCnt++;
						_listCnt++;
					}
					RectTransform _rect = _item.transform as RectTransform;
					// worldPositionStays false keeps the prefab's local layout under the list; y
					// is read a frame later and stored at index _instantiateCnt - 1, matching the
					// group number in the buttons' arguments.
					_rect.SetParent(m_SelfTrans, false);
					yield return null;
					m_ItemPositionYList.Add(_rect.localPosition.y);
				} else {
					// Skipped tutorial indices get no group, icon or button.
					_listCnt++;
				}
			}

			yield return null;
			if(m_IconAppearAnimator.Count > 0) {
				// After the tutorial, queued icons are revealed one by one, then after 0.4 s the
				// list scrolls to the first queued stage and waits for that scroll to finish.
				if(_isEndTutorial) {
					yield return StartCoroutine(IconAppearAnimation(true));
					yield return new WaitForSeconds(0.4f);
					yield return StartCoroutine(SearchScrollIndex(m_AnimationPageIndex[0], 0.4f, true));
				} else {
					// クラフトの問題を遊ぶには　ポイントボタン
					m_NewQuestionAppearButton.gameObject.SetActive(true);
					// A new event object drops listeners from earlier builds, so one tap starts
					// one animation.
					Button.ButtonClickedEvent _e = new Button.ButtonClickedEvent();
					_e.AddListener(() => OnNewQuestionAppear());
					m_NewQuestionAppearButton.onClick = _e;
				}
			}
			
			// 入力禁止モードを解除
			SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
		}
		
		// 新規問題が出現するボタンタップ時
		public void OnNewQuestionAppear()
		{
			// The button is hidden first so it cannot start a second run mid-animation.
			m_NewQuestionAppearButton.gameObject.SetActive(false);
			// Started by name, so the coroutine must keep the name ExecNewStageOpenAnimation.
			StartCoroutine("ExecNewStageOpenAnimation");
		}

		// 新規問題が出現するアニメーション実行部分
		IEnumerator ExecNewStageOpenAnimation()
		{
			SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
			
			// Reads entry 0, so the queue must be non-empty; the list scrolls to the first queued
			// stage before the reveals begin.
			yield return StartCoroutine(SearchScrollIndex(m_AnimationPageIndex[0], ICON_APPEAR_ANIM_TIME));
			yield return StartCoroutine(IconAppearAnimation(false));

			SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
		}
		
		/// <summary>
		/// Default scroll tween duration in seconds.
		/// </summary>
		const float ICON_APPEAR_ANIM_TIME = 0.2f;

		/// <summary>
		/// アイコン出現アニメーション
		/// </summary>
		/// <param name="_craftAnime"></param>
		/// <returns></returns>
		public IEnumerator IconAppearAnimation(bool _craftAnime) {
			yield return null;
			int _length = m_IconAppearAnimator.Count;
         
			// The count is captured once; each icon plays its appear state, then after one frame
			// and 0.15 s the list starts scrolling to that stage without waiting for the tween.
			for(int i = 0; i < _length; i++) {
						m_IconAppearAnimator[i].Play(hashIconAppear);
						yield return null;
						int layerNo = 0;
						AnimatorStateInfo state = m_IconAppearAnimator[i].GetCurrentAnimatorStateInfo(layerNo);
						int lastNameHash = state.fullPathHash;
						yield return new WaitForSeconds(0.15f);
						yield return StartCoroutine(SearchScrollIndex(m_AnimationPageIndex[i], ICON_APPEAR_ANIM_TIME)); // スクロール
			}
		}
		
		/// <summary>
		/// True while layer _layerNo is still in the state whose full path hash is _lastHash and
		/// normalizedTime is below 1; leaving the state or finishing it gives false.
		/// </summary>
		private bool IsAnimationWait(int _layerNo, int _lastHash, Animator _animator)
		{
			AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(_layerNo);

			if(state.fullPathHash == _lastHash) {
				if(state.normalizedTime < 1.0f) {
					return true;
				}
			}
			return false;
		}

		public IEnumerator ReCreateStageSelectList()
		{
			// After a tutorial build the list is destroyed and rebuilt, letting CreateScrollList
			// see the flag change; otherwise existing slots are refreshed in place.
			if(m_TutorialList) {
				ScrollListDispose();
				yield return StartCoroutine("CreateScrollList");
			} else {
				UpdateStageIconButton();
			}
		}
		// ニュースタイル以降
		public void UpdateStageIconButton()
		{
			// The reveal queue is rebuilt from this refresh's purchases only.
			m_IconAppearAnimator.Clear();
			m_AnimationPageIndex.Clear();
			int _buttonCnt = m_ButtonScripts.Count;
			int _purchaseCnt = ShopPurchaseData.PurchasedStageUIDs.Count;
			// i serves as both button index and stage index, which lines up only for a list built
			// outside the tutorial.
			for(int i = 0; i < _buttonCnt; i++) {
      	StageComposition.Data _sd = GameData.Composition.stageList[i];
				if(GameData.CheckUnlockQuestion(_sd.stage.displayedStageName)) {
				
					if(m_StageIconScript[i] == null) {
						m_StageIconScript[i] = m_ButtonScripts[i].GetComponent<StageSelectIconScript>();
					}
					m_StageIconScript[i].SetIconImage(_sd);

					// Compared one lower than stageUID: a stage with stageUID 12 matches a
					// purchased entry of 11; a UID listed twice queues the stage twice.
					int _stageUID = _sd.stage.stageUID - 1;

					for(int j = 0; j < _purchaseCnt; j++) {
						if(_stageUID == ShopPurchaseData.PurchasedStageUIDs[j]) {
							if(GameData.RestoreFlag) {
								Transform _new = m_AnimatorsList[i].transform.FindChild("Icon/New");
								_new.gameObject.SetActive(false);
							}
							m_AnimatorsList[i].Play(hashIconWait);
							m_IconAppearAnimator.Add(m_AnimatorsList[i]);
							m_AnimationPageIndex.Add(i);
						}
					}
				}
			}
			// Hides the New badge of the last played stage, found as the New sibling of its button
			// under Icon.
			int _playindex = GameData.PlayStageIndex;
			if(GameData.CheckUnlockQuestion(GameData.Composition.stageList[GameData.PlayStageIndex].stage.displayedStageName)) {
				Transform _new = m_ButtonScripts[_playindex].transform.parent.FindChild("New");
				if(_new.gameObject.activeInHierarchy) {
					_new.gameObject.SetActive(false);
				}
			}

			if(m_IconAppearAnimator.Count > 0) {
				// クラフトの問題を遊ぶには　ポイントボタン
				m_NewQuestionAppearButton.gameObject.SetActive(true);
				Button.ButtonClickedEvent _e = new Button.ButtonClickedEvent();
				_e.AddListener(() => OnNewQuestionAppear());
				m_NewQuestionAppearButton.onClick = _e;
			}
			
			// Purchases are cleared after queuing so the next refresh does not queue them again.
			ShopPurchaseData.PurchasedListClear();
		}

		/// コルーチン内でScrollInexを調べる
		public IEnumerator SearchScrollIndex( int _page, float _animeTime = ICON_APPEAR_ANIM_TIME, bool _waitScroll = false ) {
			// Maps a stage index to a group index with 5 stages in the first group and 5 in each
			// after: for 12, _diff goes 7, 2, -3, giving index 2; stages 0 to 4 give 0.
			int[] _itemNum = { 5, 5 };
			int _index = 0;
			int _diff = _page - _itemNum[0];
			while(_diff >= 0) {
				_diff -= _itemNum[1];
				_index++;
			}
			yield return StartCoroutine(SetCenterItem(_index, _animeTime, _waitScroll));
		}

	private IEnumerator SetCenterItem(int _index, float _animeTime, bool _waitScroll = false)
	{
		// Viewport height comes from this transform's parent; when the content is no taller there
		// is nothing to scroll.
		RectTransform _scrollViewTfm = m_SelfTrans.parent as RectTransform;
		float _height = _scrollViewTfm.sizeDelta.y;
		float _contentHeight = m_ScrollContent.sizeDelta.y;
			if(_contentHeight <= _height) {
				yield break;
			}

		// Each child is treated as an equal share of the content height.
		int _n = m_SelfTrans.childCount;

		// スクロール時の差分から ビューの上下の位置
		float _y = ((float)_index + 0.5f) / (float)_n;
		float _scrollY = _y - 0.5f * _height / _contentHeight;

		// 正規化
		float _ny = _scrollY / (1.0f - _height / _contentHeight);

		// 反転
		float _targetNormalizedPosition = Mathf.Clamp(1.0f - _ny, 0.0f, 1.0f);
		
		bool _isMoveAnime = true;
		Debug.Log ("SetCenterItem : " + Mathf.Abs (m_ScrollRect.verticalNormalizedPosition - _targetNormalizedPosition));
		// Differences of 0.08 or less are left alone; with _waitScroll the caller waits for the
		// tween, otherwise this returns while it runs.
		if (Mathf.Abs(m_ScrollRect.verticalNormalizedPosition - _targetNormalizedPosition) > 0.08f) {
			UnityAction<float> _update = (_updateVector3) => {
				m_ScrollRect.verticalNormalizedPosition = _updateVector3;
			};
			UnityAction _end = () => {  
				_isMoveAnime = false;
			};
			if(_waitScroll) {
				yield return StartCoroutine(FloatAnimation(m_ScrollRect.verticalNormalizedPosition,
			                                             _targetNormalizedPosition, _animeTime, _update, _end));
			} else {
				StartCoroutine(FloatAnimation(m_ScrollRect.verticalNormalizedPosition,
				                              _targetNormalizedPosition, _animeTime, _update, _end));
			}
		}
	}
	
	/// <summary>
	/// スクロールアニメーション
	/// </summary>
	/// <param name="_start"></param>
	/// <param name="_end"></param>
	/// <param name="_time"></param>
	/// <param name="_update"></param>
	/// <param name="_ecb"></param>
	/// <returns></returns>
	private IEnumerator FloatAnimation(float _start, float _end, float _time,UnityAction<float> _update, UnityAction _ecb) {
		// タイム加算用変数
		float timeCounter = 0.0f ;
		// Linear interpolation by elapsed over total time; Vector3.Lerp clamps the ratio at 1, and
		// a zero or negative _time skips the loop and jumps straight to _end.
		while( timeCounter < _time ) {
			// 時間加算
			timeCounter += Time.deltaTime ;

			Vector3 _s = new Vector3(_start, 0.0f, 0.0f);
			Vector3 _e = new Vector3(_end, 0.0f, 0.0f);

			Vector3 _result = Vector3.Lerp(_s, _e, timeCounter / _time);

			_update(_result.x);
			yield return 0 ;
		}
		// Applying _end exactly after the loop removes any last-frame overshoot before the end
		// callback runs.
		_update(_end);
		_ecb();
	}

		/// <summary>
		/// スクロールリスト内でdisposeする
		/// </summary>
		public void ScrollListDispose()
		{
				// アセットローダーから参照を削除する
				AssetLoadManager _loader = AssetLoadManager.Instance;
				// Both group assets are released here; CreateScrollList loads them again on
				// rebuild.
				if (m_FirstGroup != null)
				{
						_loader.ReleaseAssetRef(m_FirstGroup);
				}
				
				if (m_NextGroup != null)
				{
						_loader.ReleaseAssetRef(m_NextGroup);
				}
				
				// スクロールリストに配置している子オブジェクトを強制的に破棄する
				foreach (Transform _tmp in m_SelfTrans)
				{
						// Destroy takes effect at the end of the frame, so the children still
						// exist until then.
						Destroy(_tmp.gameObject);
				}
		}
	
	    /// <summary>
	    /// スクロールするアイテムが右にスライスしているかどうか
	    /// </summary>
	    /// <param name="_listCnt"></param>
	    /// <returns></returns>
	    private bool IsScrollItemRightSlid(int _listCnt)
	    {
	        int _divValue = _listCnt;
	        
	        if (_divValue < 0)
	        {
	            return false;
	        }
	
	        // Odd indices give true and even ones false: 3 gives true, 4 gives false.
	        return ((_divValue & 1) == 0 ? false : true);
	    }
	    
	    /// <summary>
	    /// ステージ選択のボタン
	    /// </summary>
	    private void OnClickStageSelectButton(string _args)
	    {
            // SE再生
            SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
            
	        //作るボタンが押された場合はクラフト画面へ遷移する
	        if (_args == CRAFT_BUTTON_PARAM)
	        {
	            // With an update notice pending, a dialog offers to open the store page instead of
	            // entering craft mode.
	            if (GameData.IsUpdateAnnouce)
	            {
	                // アップデートを促す
	                SingletonScript<UtilityManagerScript>.Instance.CreateCommonDialogCanvas("[Q craft]の問題を遊ぶには\nアプリを最新バージョンにしてからプレイして下さい", "Update", 
	                                                                                            () => 
	                                                                                            {
	                                                                                                Application.OpenURL("https://play.google.com/store/apps/details?id=jp.co.lanvivia.physics");
	                                                                                            }, 
	                                                                                        "Close", () => { }, 26, true);   
	            }
	            else
	            {
	                // クラフト画面を遷移する
	                SingletonScript<LayerManagerScript>.Instance.DisableLayerManager();
	                // The layer manager is disabled, then the craft initialisation scene is loaded
	                // by name, replacing the current scene.
	                UnityEngine.SceneManagement.SceneManager.LoadScene( "00_CraftInitialize" );        
	            }
	            return;
	        }
	
			// CalcScrollItemPos also sets GameData.PlayStageIndex, so it must run before the badge
			// lookup below; a malformed argument keeps the previous index.
			GameData.AnimationStartPos = CalcScrollItemPos(_args);
			if(GameData.CheckUnlockQuestion(GameData.Composition.stageList[GameData.PlayStageIndex].stage.displayedStageName)) {
				Transform _new = m_ButtonScripts[GameData.PlayStageIndex].transform.parent.FindChild("New");
				if(_new.gameObject.activeInHierarchy) {
					_new.gameObject.SetActive(false);
				}
			}
			Debug.Log("!!!!! OnClickStageSelectButton");
	        SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.QUESTION_SELECT, true);
	    }

		/// <summary>
		/// スクロール中のアイテムの配置位置を計算する
		/// </summary>
		/// <param name="_args"></param>
		private Vector3 CalcScrollItemPos(string _args)
		{
			//[index],x,y,num
			string[] _strs = _args.Split(',');
			// Fewer than four fields returns zero without touching PlayStageIndex; int.Parse and
			// float.Parse throw on non-numeric fields.
			if(_strs.Length < 4) {
				return Vector3.zero;
			}

			GameData.PlayStageIndex = int.Parse( _strs[0] );
			float _x = float.Parse(_strs[1]);
			float _y = float.Parse(_strs[2]);
			int _i = int.Parse(_strs[3]);

			// With content y 300, group y -500 and slot y -60: 126 - 300 - (-560) = 386, negated
			// to -386, so the result is (x, -426, 0).
			float _tmp = 126f - m_ScrollContent.localPosition.y - ( m_ItemPositionYList[_i] + _y );
			
			
			// スクロールリストのオフセットを計算する
			_tmp *= -1;
			Vector3 _offset = new Vector3(_x, _tmp - 40.0f, 0.0f);
			return _offset;
		}
}
