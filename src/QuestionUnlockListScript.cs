/*
 * Builds one page of a stage's question-select grid and runs its reveal and unlock effects.
 * CreateItem lays out one tile per question: a clear or not-clear tile for opened questions and a
 * mask tile for locked ones. Opened tiles are kept in a script list that later calls index into.
 * The GameData.NewQuestionAppear state picks which overlay CreateItem raises and which fade
 * WaitAnimationEnd runs after the overlay's button is clicked. Each fade blocks input and clears
 * the scroll lock, and some fades feed the next entry of GameData.NewAppearPageList back into the
 * same overlay.
 */
using System.Collections;
using System.Collections.Generic;
using jp.co.zenvelia.resman;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestionUnlockListScript : MonoBehaviour
{
	// アイテムの列数
	private const int ROW_MAX = 5;

	/// <summary>
	/// Dark cover for the later questions, shown when they are still locked. It is also the object
	/// that CurtainFadeOut fades away.
	/// </summary>
	[SerializeField] private GameObject m_LatterText;

	[SerializeField] private GameObject m_LatterTextBG;

	[SerializeField] private GameObject m_NewQuestionAppearObject;

	// 文字下の背景
	[SerializeField] private Image m_ClipBG;

	// 前のブラックBG
	[SerializeField] private GameObject m_PrevBlackBG;

	// 記録を保持している変数
	private Transform m_SelfTrans;

	// 記録を保持している変数
	private GameAsset m_ClearItem;

	// 記録を保持している変数
	private GameAsset m_NotClearItem;

	// 記録を保持している変数
	private GameAsset m_TutorialMask;

	// 記録を保持している変数
	private List<QuestionItemBaseScript> m_ScriptList;

	// 記録を保持している変数
	private float m_Alpha;

	// 記録を保持している変数
	private float m_FadeSpeed;

	// 記録を保持している変数
	private string m_CurretStageLabel;

	// フラグ管理変数
	private bool m_IsSecondNewQuestionAppearButton;

	// よく使う座標
	private readonly Vector3 DEFAULT_POS = new Vector3(-322.0f, 136.0f, 0.0f);

	// よく使う座標
	private readonly Vector2 DIFF_ITEM = new Vector2(161.5f, 114.5f);

	// アニメーションしてるか
	public bool MenuItemAnimation { get; set; }

	// Awake関数
	private void Awake()
	{
		m_SelfTrans = transform;
		var _storage = AssetLoadManager.Instance;
		m_ClearItem = _storage.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_ListItem_Clear));
		m_NotClearItem = _storage.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_ListItem_NotClear));
		m_TutorialMask = _storage.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_ListItem_TutorialMask));
		m_ScriptList = new List<QuestionItemBaseScript>();
		m_FadeSpeed = 1.5f;
	}

	// OnDestroy関数
	private void OnDestroy()
	{
		var _storage = AssetLoadManager.Instance;
		// Each release is guarded because a fetch in Awake may have returned null.
		if (m_ClearItem != null) _storage.ReleaseAssetRef(m_ClearItem);
		if (m_NotClearItem != null) _storage.ReleaseAssetRef(m_NotClearItem);
		if (m_TutorialMask != null) _storage.ReleaseAssetRef(m_TutorialMask);
	}

	// Start関数
	private void Start()
	{
	}

	// Update関数
	private void Update()
	{
	}

	//カーテン生成
	public void CreateItem(StageComposition.Data _sd, UnityAction<string> _onClick, int _pageIndex, bool _isCenter, bool _isBackItem)
	{
		// Clears the previous page's tiles and resets the cover state before the grid is rebuilt.
		DestroyChildItem();
		m_IsSecondNewQuestionAppearButton = false;

		// _globalCount places every tile, locked or not, while _reviseIndex counts only opened
		// tiles.
		var _globalCount = 0;
		var _reviseIndex = 0;
        m_CurretStageLabel = _sd.stage.displayedStageName;
        var _list = _sd.stage.questions;
		var _len = _list.Count;
		for (var i = 0; i < _len; ++i)
		{
			var _qi = _list[i];

			var _row = _globalCount % ROW_MAX;
			var _col = _globalCount / ROW_MAX;
			var _isOpen = GameData.IsOpenQuestion(_qi.questionUID);
			var _isClear = GameData.IsClearQuestion(_qi.questionUID);

			// A locked question takes a grid slot but gets no button and no entry in m_ScriptList.
			if (!_isOpen)
			{
				// チュートリアル用マスク端末
				var _tMaskGO = Instantiate(m_TutorialMask.Asset as GameObject);
				var _tMaskRTrans = _tMaskGO.transform as RectTransform;
				_tMaskRTrans.SetParent(m_SelfTrans, false);

				var _maskPos = _tMaskRTrans.localPosition;
				_maskPos.x = DEFAULT_POS.x + ((float)_row * DIFF_ITEM.x);
				_maskPos.y = DEFAULT_POS.y - ((float)_col * DIFF_ITEM.y);
				_tMaskRTrans.localPosition = _maskPos;
				_globalCount++;

				continue;
			}

			RectTransform _thisTrans = null;
			GameObject _itemGO = null;
			QuestionItemBaseScript _qiScript = null;

			if (_isClear)
			{
				_itemGO = Instantiate(m_ClearItem.Asset as GameObject);
				_qiScript = _itemGO.GetComponent<QuestionClearItemScript>();
			}
			else
			{
				_itemGO = Instantiate(m_NotClearItem.Asset as GameObject);
				_qiScript = _itemGO.GetComponent<QuestionNotClearItemScript>();
			}

			_thisTrans = _qiScript.transform as RectTransform;
			_qiScript.SetQuestionNo(_qi.displayedQuestionId);
			_qiScript.QuestionButton.ClickEvent = _onClick;
			// The click argument is "page,opened-index". On page 3 the second opened tile sends
			// "3,1".
			_qiScript.QuestionButton.ButtonArgs = _pageIndex + "," + _reviseIndex;
			m_ScriptList.Add(_qiScript);

			// An id of -1 is shown as question 1, overriding the number set just above.
			if (_qi.displayedQuestionId == -1)
			{
				_qiScript.SetQuestionNo(1);
			}

			_thisTrans.SetParent(m_SelfTrans, false);
			var _pos = _thisTrans.localPosition;
			_pos.x = DEFAULT_POS.x + ((float)_row * DIFF_ITEM.x);
			_pos.y = DEFAULT_POS.y - ((float)_col * DIFF_ITEM.y);
			_thisTrans.localPosition = _pos;

			_globalCount++;
			_reviseIndex++;
		}

		// The tutorial arrow points at the last opened tile, using four fixed x positions for
		// indices 0 to 3. With no tile opened there is nothing to point at.
		if (GameData.IsTutorial && _reviseIndex > 0 && (_reviseIndex - 1) <= 3)
		{
			var _qslm = SingletonScript<LayerManagerScript>.Instance.MainLayerScript as QuestionSelectLayerScript;
			if (_qslm != null)
			{
				var _posArray = new float[]
				{
					-320.0f, -160.0f, 0.0f, 160.0f
				};

				_qslm.SetTutorialArrow(true, new Vector3(_posArray[_reviseIndex - 1], 0.0f, 0.0f));
			}
		}

		var isOpenText = true;
		// The cover stays up when the eleventh question (index 10) is locked and at least ten
		// tiles were opened.
		if (!GameData.IsOpenQuestion(_list[10].questionUID) && _reviseIndex >= 10)
		{
			// During the tutorial the method ends here, so the unlock overlay and ViewChange below
			// are skipped.
			if (GameData.IsTutorial)
			{
				m_LatterTextBG.SetActive(false);
				return;
			}
			else
			{
				m_LatterTextBG.SetActive(true);
				// Moving to the last sibling draws the cover above all tiles.
				m_LatterTextBG.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);

				m_LatterText.SetActive(true);

				isOpenText = false;
			}
		}
		else
		{
			m_LatterTextBG.SetActive(false);
		}

		// Only the centred page that is not a back item shows the unlock overlay. Every other page
		// hides it.
		if (_isCenter && !_isBackItem)
		{
			Debug.Log("!!!!! GameData.NewQuestionAppear : " + GameData.NewQuestionAppear);

			if (GameData.NewQuestionAppear != (int)NEW_QUESTION_APPEAR_STATE.NONE)
			{
				Debug.LogWarning("########### " + GameData.NewQuestionAppear);
				// New stage: the overlay is shown over the cover with its text hidden, and the
				// scroll is locked until the overlay is dismissed.
				if (GameData.NewQuestionAppear == (int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEW_STAGE)
				{
					m_NewQuestionAppearObject.SetActive(true);
					GameData.IsScrollLock = true;
					m_LatterTextBG.SetActive(true);
					m_LatterText.SetActive(false);
					// The cover is moved to the end first and the overlay after it, so the overlay
					// draws on top.
					m_LatterTextBG.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);
					m_NewQuestionAppearObject.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);
				}
				else if (GameData.NewQuestionAppear == (int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEXT_QUESTION)
				{
					m_NewQuestionAppearObject.SetActive(true);
					GameData.IsScrollLock = true;

					// The cover is hidden only if the earlier check left the later questions
					// uncovered.
					if (isOpenText)
					{
						m_LatterTextBG.SetActive(false);
					}

					m_NewQuestionAppearObject.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);
				}
				else if (GameData.NewQuestionAppear == (int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEXT_STAGE)
				{
					// Next stage: the black layer from the previous stage is shown on top, with
					// the overlay above it.
					GameData.IsScrollLock = true;
					m_PrevBlackBG.SetActive(true);
					m_PrevBlackBG.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);
					m_NewQuestionAppearObject.SetActive(true);
					m_NewQuestionAppearObject.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);
				}
				else
				{
					m_PrevBlackBG.SetActive(false);
					m_LatterTextBG.SetActive(false);
					m_NewQuestionAppearObject.SetActive(false);
				}
			}
		}
		else
		{
			m_NewQuestionAppearObject.SetActive(false);
		}

		// Applies the current view mode to the new tiles and the stage background.
		ViewChange(GameData.IsViewModeOn);
	}

	//クリアフラグのテキスト更新
	public void UpdateClearText(StageComposition.Data _sd)
	{
		var _len = m_ScriptList.Count;
		for (var i = 0; i < _len; ++i)
		{
			var _script = m_ScriptList[i];
			// The i-th opened tile is paired with the i-th question of the stage. The question's
			// UID minus one is the index passed to GetClearCnt.
			var _index = (int)_sd.stage.questions[i].questionUID - 1;
			_script.SetClearPeople(string.Empty);

			// クリア済みの場合、右にクリアした人の人数表示バーがつく
			if (_script is QuestionClearItemScript)
			{
				var _ctScript = _script as QuestionClearItemScript;
				_ctScript.SetClearNum(GameData.GetClearCnt(_index).ToString());
			}
		}
	}

	public void CheckNextUnlock()
	{
		// Only the next-question state raises the overlay here. Other states leave it unchanged.
		if (GameData.NewQuestionAppear == (int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEXT_QUESTION)
		{
			m_NewQuestionAppearObject.SetActive(true);
			GameData.IsScrollLock = true;
			m_NewQuestionAppearObject.transform.SetSiblingIndex(m_SelfTrans.childCount - 1);
		}
	}

	// 背景のセット
	public void SetBG(StageComposition.Data _sd, StageselectResource _sr, int _order)
	{
		Sprite _sprite = null;
		// Without a mask sprite the default background is used in both view modes.
		if (_sr.maskForDefaultViewBG == null)
		{
			_sprite = _sr.defaultViewBG.Asset as Sprite;
		}
		else
		{
            // With a mask sprite, view mode off shows the mask and view mode on shows the default
            // background.
            _sprite = !GameData.IsViewModeOn ? _sr.maskForDefaultViewBG.Asset as Sprite : _sr.defaultViewBG.Asset as Sprite;
		}

		m_ClipBG.sprite = _sprite;
		m_ClipBG.color = Color.white;
		m_ClipBG.gameObject.SetActive(true);
	}

	//テキスト背景の階層を設定
	public void SetBGOrder(int _order)
	{
	}

	// 背景の破棄
	public void DisposeBG()
	{
		m_ClipBG.sprite = null;
		// A clear colour keeps the image hidden until SetBG sets it back to white.
		m_ClipBG.color = Color.clear;
	}

	//クリアした人に人数を設定
	public void SetClearPeople(int _index, int _num)
	{
		// Indexes at or past the opened-tile count are ignored.
		if (_index >= m_ScriptList.Count) return;
		m_ScriptList[_index].SetClearPeople(_num.ToString());
	}

	//子供を破棄
	public void DestroyChildItem()
	{
		// Resets the cover to shown with its text hidden before CreateItem decides their final
		// state.
		m_LatterTextBG.SetActive(true);
		m_LatterText.SetActive(false);
		m_ScriptList.Clear();

		//4=各UI系とチュートリアルマスク削除	
		foreach (Transform _child in m_SelfTrans)
		{
			// Only children with these clone names are destroyed. The cover, overlay and other
			// fixed children under the same transform are kept.
			if (_child.name != "ui_000056_QuestionListItem_Clear(Clone)" &&
				_child.name != "ui_000057_QuestionListItem_NotClear(Clone)" &&
				_child.name != "ui_000058_QuestionListItem_TutorialMask(Clone)")
			{
				continue;
			}
			Destroy(_child.gameObject);
		}
	}

	//サムネイルの設定
	public void SetThumbnail(int _index, Sprite _sprite)
	{
		// The index counts opened tiles only, as in m_ScriptList.
		m_ScriptList[_index].SetThumbnail(_sprite);
		ViewChange(GameData.IsViewModeOn);
	}

	//サムネイルの破棄（背景のBGは破棄しない）
	public void DisposeThumbnail()
	{
		// Clears the thumbnails, clear-people text and clear counts but keeps the tiles, so
		// CreateItem is not needed again.
		foreach (var _script in m_ScriptList)
		{
			_script.DisposeThumbnail();
			_script.SetClearPeople(string.Empty);

			if (_script is QuestionClearItemScript)
			{
				var _ctScript = _script as QuestionClearItemScript;
				_ctScript.SetClearNum(string.Empty);
			}
		}
	}

	// 再チャレンジアニメーション
	public void OnClickNewQuestionAppear()
	{
		StartCoroutine(WaitAnimationEnd());
	}

	// 再チャレンジのアニメーションが終わるまで待つ
	private IEnumerator WaitAnimationEnd()
	{
		// Plays the overlay's exit animation from its start and waits 0.5 seconds before acting on
		// the state.
		m_NewQuestionAppearObject.GetComponent<Animator>().Play("Exit", 0, 0.0f);
		yield return new WaitForSeconds(0.5f);

		var _qsls = (QuestionSelectLayerScript)SingletonScript<LayerManagerScript>.Instance.MainLayerScript;
		_qsls.SetHeaderMaskBG(false);

		m_NewQuestionAppearObject.SetActive(false);
		GameData.IsScrollLock = false;

		// The state is read after the wait and reset to NONE in every branch, so one click is
		// handled once.
		if (GameData.NewQuestionAppear == (int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEW_STAGE)
		{
			GameData.NewQuestionAppear = (int)NEW_QUESTION_APPEAR_STATE.NONE;
			// These coroutines are started by name, so renaming their methods stops them from
			// starting.
			StartCoroutine("CurtainFadeOut");
		}
		else if (GameData.NewQuestionAppear == (int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEXT_STAGE)
		{
			GameData.NewQuestionAppear = (int)NEW_QUESTION_APPEAR_STATE.NONE;
			StartCoroutine("PrevBlackObjectFadeOut");
		}
		else
		{
			GameData.NewQuestionAppear = (int)NEW_QUESTION_APPEAR_STATE.NONE;
			// After CurtainFadeOut has already popped a page, the scroll goes to that page without
			// popping a second one.
			if (m_IsSecondNewQuestionAppearButton)
			{
				_qsls.SetScrollTarget(GameData.NewAppearPage);
			}
			else if (GameData.NewAppearPageList.Count > 0)
			{
				GameData.NewAppearPage = GameData.NewAppearPageList[0];
				GameData.NewAppearPageList.RemoveAt(0);
				_qsls.SetScrollTarget(GameData.NewAppearPage);
			}
		}

	}

	// 前回の黒背景から現在のBGBOXに移動する際の演出、
	private IEnumerator PrevBlackObjectFadeOut()
	{
		// 入力を受け付けないよう状態を変更
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

		// フェードアウトのアニメーション
		yield return StartCoroutine("PrevBlackObjectFadeOutAnimation");

		// 入力を受け付けるよう状態を戻す
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
	}

	// PrevBlackObjectFadeOut内のフェードアウトの部分
	private IEnumerator PrevBlackObjectFadeOutAnimation()
	{
		// At speed 1.5 and 60 frames per second, each frame takes off 0.025, so the fade lasts
		// about 40 frames, roughly 0.67 s.
		float _alpha = 1.0f;
		float _fadeSpeed = 1.5f;

		Image[] _images = m_PrevBlackBG.GetComponentsInChildren<Image>();
		int _length = _images.Length;


		// The loop runs until alpha drops below zero, so the last value may be negative. The loop
		// after it sets exactly zero before the layer is hidden.
		while (_alpha >= 0.0f)
		{
			// フェードスピード分アルファ値を減算
			float _dim = Mathf.Clamp01(Time.deltaTime * _fadeSpeed);
			_alpha -= _dim;

			// アルファ値を設定
			for (int i = 0; i < _length; ++i)
			{
				_images[i].color = new Color(0.0f, 0.0f, 0.0f, _alpha);
			}

			yield return null;
		}

		for (int i = 0; i < _length; ++i)
		{
			_images[i].color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		}
		m_PrevBlackBG.SetActive(false);
	}

	private IEnumerator CurtainFadeOut()
	{
		//入力を受け付けないよう状態を変更
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

		//フェードアウトのアニメーション
		yield return StartCoroutine("FaceoutLaterHideObjectAnimation");

		// If more unlocked pages remain, the overlay comes back in next-question mode and its next
		// click scrolls to the page popped here.
		if (GameData.NewAppearPageList.Count > 0)
		{
			GameData.NewAppearPage = GameData.NewAppearPageList[0];
			GameData.NewAppearPageList.RemoveAt(0);

			GameData.NewQuestionAppear = (int) NEW_QUESTION_APPEAR_STATE.GO_TO_NEXT_QUESTION;
			m_IsSecondNewQuestionAppearButton = true;

			m_NewQuestionAppearObject.SetActive(true);
			// Restarts the overlay's entry animation from its first frame.
			m_NewQuestionAppearObject.GetComponent<Animator>().Play("Entry", 0, 0.0f);
		}

		//入力を受け付けるよう状態を戻す
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

	}

	private IEnumerator FaceoutLaterHideObjectAnimation()
	{
		float _alpha = 1.0f;
		float _fadeSpeed = 1.5f;

		Image _image = m_LatterTextBG.GetComponent<Image>();
		// The cover's text is hidden at once, and only the cover image is faded.
		m_LatterText.SetActive(false);

		while (_alpha >= 0.0f)
		{
			//フェードスピード分アルファ値を減算
			float _dim = Mathf.Clamp01(Time.deltaTime * _fadeSpeed);
			_alpha -= _dim;

			//アルファ値を設定
			_image.color = new Color(0.0f, 0.0f, 0.0f, _alpha);

			yield return null;
		}
		_image.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		m_LatterTextBG.SetActive(false);

	}

	// 問題プレートとボタンを隠す
	public void HideMenuItem()
	{
		Debug.Log("!!!!! HideMenuItem ");
		// The default GetComponentsInChildren skips inactive objects, so only the shown images and
		// texts are cleared. The cover and default-mode images keep their colour.
		Image[] _image = gameObject.GetComponentsInChildren<Image>();
		foreach (var _tmp in _image)
		{
			if (_tmp.name == "LatterTextBG" || _tmp.name == "DefaultMode")
			{
				continue;
			}
			_tmp.color = Color.clear;
		}

		Text[] _text = gameObject.GetComponentsInChildren<Text>();
		foreach (var _tmp in _text)
		{
			_tmp.color = Color.clear;
		}
	}

	//問題プレートとボタンを表示
	public void StartMenuItemAnimation(StageComposition.Data _sd)
	{
		// StartCoroutine runs the coroutine up to its first yield, so the flag is true again
		// before this method returns.
		MenuItemAnimation = false;
		StartCoroutine(ShowMenuItemAnimation(_sd));
	}

	// 一ステージのボタン達の表示
	private IEnumerator ShowMenuItemAnimation(StageComposition.Data _sd)
	{
		MenuItemAnimation = true;
		// The stage background stays hidden until the tiles have fully faded in.
		m_ClipBG.color = Color.clear;

		Image[] _image = gameObject.GetComponentsInChildren<Image>();
		Text[] _text = gameObject.GetComponentsInChildren<Text>();

		m_Alpha = 0.0f;

		while (true)
		{
			float _dim = Mathf.Clamp01(Time.deltaTime * m_FadeSpeed);
			m_Alpha += _dim;

			foreach (var _tmp in _image)
			{
				// The background images named here keep their own colour during the tile fade.
				if (_tmp.name == "LatterTextBG" || _tmp.name == "QuestionBG" ||
					_tmp.name == "BigBG" || _tmp.name == "DefaultMode")
				{
					continue;
				}

				if (_tmp.name == "NotClearBG")
				{
					// Not-cleared backgrounds fade in dark grey rather than white.
					_tmp.color = new Color(0.3f, 0.3f, 0.3f, m_Alpha);
				}
				else
				{
					_tmp.color = new Color(1.0f, 1.0f, 1.0f, m_Alpha);
				}
			}

			foreach (var _tmp in _text)
			{
				_tmp.color = new Color(1.0f, 1.0f, 1.0f, m_Alpha);
			}

			// The check comes after the colours are set, so the last frame applies alpha at or
			// just above 1 before the loop stops.
			if (m_Alpha >= 1.0f) break;
			yield return null;
		}

		m_Alpha = 0.0f;
		// The second phase fades the stage background in at the same speed, then sets it to solid
		// white.
		while (true)
		{
			float _dim = Mathf.Clamp01(Time.deltaTime * m_FadeSpeed);
			m_Alpha += _dim;

			m_ClipBG.color = new Color(1.0f, 1.0f, 1.0f, m_Alpha);
			if (m_Alpha >= 1.0f) break;
			yield return null;
		}
		m_ClipBG.color = Color.white;

		MenuItemAnimation = false;
	}

	public void ViewChange(bool _isOn)
	{
		foreach (var _script in m_ScriptList)
		{
			_script.ChangeViewMode(_isOn);
		}

		// The stage's background resource is looked up by the label stored in CreateItem. If none
		// is cached, only the tiles change mode.
		var _sr = GameData.GameAssetCacheList.GetData(m_CurretStageLabel);
		if (_sr == null) return;

		Sprite _sprite = null;
		if (_sr.maskForDefaultViewBG == null)
		{
			_sprite = _sr.defaultViewBG.Asset as Sprite;
		}
		else
		{
			// The opposite pairing to SetBG: here view mode on picks the mask sprite.
			_sprite = GameData.IsViewModeOn ? _sr.maskForDefaultViewBG.Asset as Sprite : _sr.defaultViewBG.Asset as Sprite;
		}
		m_ClipBG.sprite = _sprite;
	}
}
