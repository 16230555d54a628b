/*
 * Runs one puzzle play session as a Unity layer. Initialize sets up the result UI, stage
 * background, BGM, SNS events and ad listeners, and Update then drives a State machine from play
 * through clear, result screen, interstitial ad and exit. A separate MovieRewardEventState value
 * carries reward-ad outcomes from the ad callbacks into Update, which handles them before anything
 * else and pauses the state machine while a reward movie is playing. At most one reward dialog,
 * either hint or stamina recovery, is open at a time, tracked through m_CurrentMovieController.
 * Leaving goes through ExitGame, which undoes the subscriptions made in Initialize, destroys the
 * ad listeners and returns to the previous layer behind a loading display.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.bakabonq.sns;
using jp.co.lanvivia.bakabonq.ad;
using jp.co.zenvelia.resman.res;



internal class GameLayerScript : LayerBaseScript
{

	/// <summary>
	/// Phases of the session. The main path in Update is IDLE to TAP_SCREEN to WAIT_DEFEAT to
	/// WAIT_RESULT_DIALOG; ad callbacks then set REVIEW_DIALOG, which becomes CLOSE_DIALOG and then
	/// CLOSE_WAIT, and ExitGame sets EXIT.
	/// </summary>
	public enum State
	{
		IDLE,
		WAIT_DEFEAT,		// 敗北まちー
		WAIT_RESULT_DIALOG,	// ポップアップ表示まちー
		CLOSE_DIALOG,		// ポップアップ閉じるまち
		REVIEW_DIALOG,		// レビューをおねがいするポップアップ表示待ち
		HINT_MOVIE,			// ヒント動画再生中
		CLOSE_WAIT,			// ポップアップ閉じたのち少しまち
		TAP_SCREEN,			// タップ待ち
		EXIT,				// おしまい
		SNS_OAUTH_WAIT,		// SNS認証待ち
		SNS_OAUTH_FAILED,	// SNS認証失敗
		SNS_OAUTH_SUCCESS,	// SNS認証成功
		SNS_SHARE_WAIT,		// SNSシェア中・・・
		UNKNOWN,
	}

	/// <summary>
	/// True for the four SNS_* states. OnPressTwitterButton uses it so that a second tap while a
	/// login or share is running is ignored.
	/// </summary>
	private bool IsSnsState( State _state )
	{
		switch( _state )
		{
			case State.SNS_OAUTH_WAIT:
			case State.SNS_OAUTH_FAILED:
			case State.SNS_OAUTH_SUCCESS:
			case State.SNS_SHARE_WAIT:
			return true;
			default:
			return false;
		}
	}


	//  広告呼び出すタイプ設定
	private enum AdfuriCallbackType
	{
		/// <summary>
		/// CreateAdCallbackInstance maps each value to one listener class whose success and failure
		/// events are wired to this layer.
		/// </summary>
		MOVIE_REWARD,
		MOVIE_INTERSTITIAL
	}



	/// <summary>
	/// Hand-off from the reward-ad callbacks to Update. SUCCESS and FAILED are acted on once and
	/// reset to NONE; WATCH makes Update return early every frame.
	/// </summary>
	private enum MovieRewardEventState
	{
		NONE,
		WATCH,
		SUCCESS,
		FAILED
	}




	private const int WAIT_CNT = 80;		// 答えあわせのディレイ
	public ResultDisplay		m_ResultObject;		// リザルト画面
	public GameObject			m_MaskObject;		// マスクオブジェクト
	/// <summary>
	/// Initialize and Reset set each block to white; Color(r,g,b) leaves alpha at 1.
	/// </summary>
	public SpriteRenderer[]		m_FieldBlocks;
	public GameObject			m_ResultUI;         // 結果UI

	[SerializeField] private GameObject m_FingerUI;	// 指UI
    [SerializeField] private Text m_Stamina;          // スタミナ数
    [SerializeField] private Text m_RecoverRemainTime;//回復残り時間
	[SerializeField] private RewardMovieDialogController	m_HitMovieDialog;
	[SerializeField] private RewardMovieDialogController	m_RecoverMovieDialog;

	/// <summary>
	/// One ad listener is created per entry, in the same order, the first time Initialize runs.
	/// </summary>
	[SerializeField] private AdfuriCallbackType[] m_CreateAdCallbackType;

    [SerializeField] private GameObject m_RecoverButton;

    /// <summary>
    /// Seconds WAIT_DEFEAT accumulates in m_Time before saving the clear and moving on to the
    /// result.
    /// </summary>
    [SerializeField] private float m_SETime;
    
    private State				m_State = State.IDLE;	// 今のしちゅえーしょん
	private int					m_WaitCnt;				// まちーまちー

	/// <summary>
	/// Sprite object made by CreateTapScreenObject; every place that destroys it also sets it to
	/// null, so Destroy is not called on it twice.
	/// </summary>
	private GameObject			m_TapScreen;
    
	// ローディング
	private GameAsset			m_HintDialogCanvas;

	// 広告実施するクラス
	private IRegisterAdCallback[]	m_AdCallbacks;		// コレは使わないMonobehaviour

	/// <summary>
	/// Background instance for the current stage, replaced by each CreateGameBg call.
	/// </summary>
	GameObject					m_GameBg;

	public GameObject FingerUI { get { return m_FingerUI; } }
    
	public State CurrentState { get { return m_State; } }
    
	private float				m_Time;	// 経過時間

	private bool		isMovieRewardClosed = true;
    
    private RewardMovieDialogController		m_CurrentMovieController;	// 現在オープンしているMovieコントローラー

	private MovieRewardEventState			m_MovieRewardState = MovieRewardEventState.NONE;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}

	//============================
	//============================
	public override void Initialize()
	{
		// The base layer setup runs before any of this layer's objects are touched.
		base.Initialize();
        
		m_ResultObject.Init();

		m_MaskObject.SetActive(false);

		m_ResultUI.SetActive(false);
        
		m_RecoverMovieDialog.Init();
		m_HitMovieDialog.Init();

		m_MovieRewardState = MovieRewardEventState.NONE;

		int draw_max = m_FieldBlocks.Length;
		for( int i=0; i<draw_max; ++i )
		{
			m_FieldBlocks[i].color = new Color(1, 1, 1);
		}

		// The same four handlers are removed in ExitGame; SNSManager is a shared instance, so an
		// Initialize without a matching ExitGame would leave handlers attached twice.
		SNSManager.Instance.EventLoginSuccess	+= OnTwitterLoginSuccess;
		SNSManager.Instance.EventLoginFailed	+= OnTwitterLoginFailed;
		SNSManager.Instance.EventTweetSuccess	+= OnTweetSuccess;
		SNSManager.Instance.EventTweetFailed	+= OnTweetFailed;

		// BGMの開始
		SingletonScript<SoundManagerScript>.Instance.BGMStop();

		// The stage's cached assets are looked up by its displayed name; the second BGMPlay
		// argument is false.
		var stage_cache = GameData.GameAssetCacheList.GetData( GameData.CurrentStage.stage.displayedStageName );
		SingletonScript<SoundManagerScript>.Instance.BGMPlay( (stage_cache != null) ? stage_cache.gameBgm.Asset as AudioClip : stage_cache.gameBgm.Asset as AudioClip, false );

		SingletonScript<PhysicsDrawManagerScript>.Instance.Reset();
		
		CreateGameBg();
        
		m_State = State.IDLE;
		m_WaitCnt = 0;

		var utility = AssetLoadManager.Instance;
		m_HintDialogCanvas	= utility.GetAsset( SystemAssets.GetUIInfo( SystemAssetsEnum.UI.HintDialogCanvas ) );		

		// Removed again in ExitGame. When the draw manager raises it, the recovery dialog opens
		// with its empty flag set.
		SingletonScript<PhysicsDrawManagerScript>.Instance.EventExpireStamian	+= OnExpireStamianOnDraw;

		// 広告リスナー初期化
		if( m_AdCallbacks == null )
		{
			// First run builds the listener array; on later runs the array is kept, because
			// ExitGame only calls Destroy on each listener, and each one is initialized again.
			int max = m_CreateAdCallbackType.Length;
			m_AdCallbacks = new IRegisterAdCallback[ max ];
			for( int i=0; i<max;++i )
			{
				m_AdCallbacks[i] = CreateAdCallbackInstance( m_CreateAdCallbackType[i] );
				m_AdCallbacks[i].Initialize();
			}
		}
		else
		{
			int max = m_AdCallbacks.Length;
			for( int i=0; i<max;++i )
			{
				m_AdCallbacks[i].Initialize();
			}
		}
		m_RecoverButton.SetActive( true );
	}

	//============================
	//============================
	protected override void Update()
	{
		base.Update();

        // Stamina text is refreshed every frame, before the reward hand-off and the state
        // switches.
        this.UpdateText();

		// Reward-ad results are only flagged by OnSuccessMovieReward and OnFailedMovieReward; the
		// actual handling runs here in the frame loop, and resetting to NONE makes it happen
		// exactly once.
		if( m_MovieRewardState != MovieRewardEventState.NONE && m_MovieRewardState != MovieRewardEventState.WATCH )
		{
			if( m_MovieRewardState == MovieRewardEventState.SUCCESS )
			{
				Debug.Log( "MovieRewardEventState.SUCCESS" );
				this.SuccessMovieRewardMainThread();
			}
			else if( m_MovieRewardState == MovieRewardEventState.FAILED )
			{
				Debug.Log( "MovieRewardEventState.FAILED" );
				this.FailedMovieRewardMainThread();
			}
			m_MovieRewardState = MovieRewardEventState.NONE;
		}
		// While a reward movie plays, neither Escape handling nor state progress runs.
		if( m_MovieRewardState == MovieRewardEventState.WATCH ) return;

		
		// Escape is also the Android back button. This first switch handles it; the second switch
		// below advances the state.
		switch( m_State )
		{
		case State.IDLE:
		case State.CLOSE_DIALOG:
			// Ignored while a common dialog is already showing. If a reward dialog is open, Escape
			// closes it; otherwise a confirmation dialog asks whether to quit, with drawing
			// disabled until it is answered.
			if( Input.GetKeyUp( KeyCode.Escape ) && !SingletonScript<DialogManager>.Instance.HasActiveDialog )
			{
				if( m_CurrentMovieController != null )
				{
					this.CloseCurrentDialog();
				}
				else
				{
					SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
					SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = false;

					CommonDialog.Param param = new CommonDialog.Param();
					param.text = "問題を終了しますか？";
					param.yesLabel = "はい";
					param.noLabel = "いいえ";

					CommonDialog dialog = SingletonScript<DialogManager>.Instance.ShowCommonDialog( param );
					// Yes quits: the tap screen is removed first, then ExitGame runs, and drawing
					// is enabled again.
					dialog.OnPressYes += delegate
					{
						if( m_TapScreen != null )
						{
                            Destroy( m_TapScreen );
							m_TapScreen = null;
						}
						this.ExitGame();
						SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
					};
					dialog.OnPressNo += delegate
					{
						SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
					};
				}
				// Returning here skips the second switch for this frame, so no clear check runs
				// while the quit dialog is being opened.
				return;
			}
			break;

		case State.WAIT_RESULT_DIALOG:
			// On the result screen Escape acts like the close button; the input invalid mode is
			// lifted first.
			if( Input.GetKeyUp( KeyCode.Escape ) )
			{
				SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode( false );
				this.OnPressCloseButton();
			}
			break;

		default:
			break;
		}
        
		switch( m_State )
		{
		case State.IDLE:
			// クリア
			if( SingletonScript<QuestionManagerScript>.Instance.IsQuestClear() )
			{
                // Any open hint or recovery dialog is closed before the result appears.
                this.CloseCurrentDialog();
				if( !m_ResultObject.IsActive )
				{
					SingletonScript<InputManagerScript>.Instance.ButtonStateClear();
					SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.CLEAR );
					SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 0.0f );
					// The argument is true when the question was solved with at most one drawing,
					// e.g. DrawCnt 1 gives true and 2 gives false.
					m_ResultObject.Show( SingletonScript<PhysicsDrawManagerScript>.Instance.DrawCnt <= 1 );			
				}
				m_Time = 0.0f;
				// Leaving IDLE here means the clear is detected and recorded only once.
				m_State = State.TAP_SCREEN;

				// クリアした問題を記録する

				QuestionInformation clear_question = GameData.CurrentStage.stage.questions[ GameData.PlayMenuItemIdx ];
				
				// Stores the draw count against the cleared question's UID, the question at
				// PlayMenuItemIdx in the current stage.
				GameData.SetQuestionClearNum(
					clear_question.questionUID
					, SingletonScript<PhysicsDrawManagerScript>.Instance.DrawCnt);
			}
			break;

		case State.TAP_SCREEN:
			if( Input.GetMouseButtonDown ( 0 ) )
			{
				// Setting m_Time to 999 makes WAIT_DEFEAT pass its m_SETime check on the next
				// frame for any m_SETime up to 999, e.g. 1.5 seconds is skipped at once.
				m_State = State.WAIT_DEFEAT;
				m_Time = 999;
			}
			break;

		case State.WAIT_DEFEAT:
			m_Time += Time.deltaTime;
			if( m_Time >= m_SETime )
			{
				// Counters are cleared before the clear is saved.
				m_WaitCnt = 0;
				m_Time = 0.0f;
				GameData.EventUpdateFlag = true;

				// チュートリアルでは、表示をしない
				if( IsTutorial() == false )
				{
					// The review counter only grows outside the tutorial, and only while
					// ReviewPopupFlag is set.
					if( GameData.ReviewPopupFlag )
					{
						GameData.ReviewCheckCount++;
					}
				}

				// クリア情報の保存
				GameData.SetClearQuestion( GameData.CurrentStage.stage.questions[GameData.PlayMenuItemIdx].questionUID );
				// Clear and unlock checks are recorded before Save so that one save writes both.
				GameData.CheckMenuUnlock( GameData.PlayStageIndex );
				GameData.Save();

				// チュートリアルではリザルトはださないので
				// ここで広告を流す
				if( IsTutorial() )
				{
					// The tutorial has no result screen, so the clear SE is stopped, BGM restored
					// and the interstitial shown directly; its close callbacks set REVIEW_DIALOG.
					SingletonScript<SoundManagerScript>.Instance.SEStop( SoundManagerScript.SE.CLEAR );
					SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 1.0f );
					
					m_State = State.WAIT_RESULT_DIALOG;
					SingletonScript<UtilityManagerScript>.Instance.adInstanceAccessor.adfurikunInterstitialUtility.showIntersAd( this.gameObject, 0 );
				}
				else
				{
					// リザルトタップ入力受付
					SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "DialogButton" );
					// Input checks switch to the result's button layer; the close button later
					// plays the exit animation and shows the interstitial.
					m_ResultUI.SetActive( true );

					m_State = State.WAIT_RESULT_DIALOG;
				}		
			}

			break;

		// タップを受け付けるだけなのでUpdateは空でおｋ
		case State.WAIT_RESULT_DIALOG:
			break;

		case State.REVIEW_DIALOG:
			// REVIEW_DIALOG passes on to CLOSE_DIALOG on the next frame.
			m_State = State.CLOSE_DIALOG;
			break;

		case State.CLOSE_DIALOG:

			if( m_TapScreen != null )
			{
				Destroy( m_TapScreen );
				m_TapScreen = null;
			}
			// Moving to CLOSE_WAIT in the same frame keeps CloseWait from being started again on
			// later frames.
			StartCoroutine( "CloseWait" );
			m_State = State.CLOSE_WAIT;
			break;

		case State.SNS_SHARE_WAIT:
			break;

		case State.HINT_MOVIE:
			// Polled every frame while HINT_MOVIE.
			this.HintMovieExec();
			break;

		default:
			break;
		}

	}

    private void UpdateText()
	{
        // Stamina count plus its suffix and the recovery time text; the recover button is set
        // active again on every frame.
        m_Stamina.text = SaveDataManaged.systemData.stamina + "回";
        m_RecoverRemainTime.text = SaveDataManaged.recoverManager.GetRemainText;
        m_RecoverButton.SetActive( true );
    }

	//============================
	//============================
	IEnumerator CloseWait()
	{
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode( true );
		for( int i=0; i<10; ++i )
		{
			yield return null;
		}

		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode( false );
		ExitGame();
	}


	//============================
	// ヒント動画をとりあえずもう見たことにする処理
	//============================
	private void DebugHintMovieOpen()
	{
		StageComposition.Data compo = GameData.CurrentStage;
		// ヒント動画見たフラグ更新
		GameData.SetHintMovieWatch( compo.stage.questions[ GameData.PlayMenuItemIdx ].questionUID );
	}

	//============================
	//============================
	private void StartHintMovieExec()
	{
		// The hint is marked watched before a YouTube view opens with the question's hintMovieID.
		StageComposition.Data compo = GameData.CurrentStage;
		
		// ヒント動画見たフラグ更新
		GameData.SetHintMovieWatch( compo.stage.questions[ GameData.PlayMenuItemIdx ].questionUID );
		jp.co.lanvivia.youtube.YoutubeViewBridge.CreateInstance().CreateView( compo.stage.questions[ GameData.PlayMenuItemIdx ].hintMovieID );
	}

	//============================
	// ヒント動画
	//============================
	private void HintMovieExec()
	{	
		// Hintちゅー
		if( SingletonScript<HintMovieManagerScript>.Instance.GetState() == HintMovieManagerScript.HINT_MOVE_STATE.LOADING )
		{
			return;
		}

		SingletonScript<LoadingDisplay>.Instance.HideIcon();

		// エラー
		if( SingletonScript<HintMovieManagerScript>.Instance.GetState() == HintMovieManagerScript.HINT_MOVE_STATE.ERROR )
		{
			m_State = State.IDLE;
			SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 1.0f );
			Debug.Log("Hint Movie Load Error... " );
			CommonDialog.Param param = new CommonDialog.Param();
			param.text = "ヒント動画の読み込みに失敗したのだ";
			param.yesLabel = "はい";
			param.singleButton = true;

			CommonDialog dialog = SingletonScript<DialogManager>.Instance.ShowCommonDialog( param );
			dialog.OnPressYes += delegate {
				SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
			};
			return;
		}

		if( SingletonScript<HintMovieManagerScript>.Instance.GetState() == HintMovieManagerScript.HINT_MOVE_STATE.END )
		{
			StageComposition.Data compo = GameData.CurrentStage;

			// ヒント動画見たフラグ更新
			GameData.SetHintMovieWatch( compo.stage.questions[ GameData.PlayMenuItemIdx ].questionUID );

			InputValidator.Instance.Value = true;
			SingletonScript<HintMovieManagerScript>.Instance.Reset();
			m_State = State.IDLE;
			SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 1.0f );

		}
	}


	//============================
	//============================
	private void CommonDialogMode( bool _isOn )
	{
		// The input check layer and InputValidator change together, so the rest of the screen is
		// blocked while a common dialog is active.
		if( _isOn )
		{
			// 共通ポップアップ用のレイヤーチェックに切り替え
			SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "COMMON_DIALOG_LAYER" );
			InputValidator.Instance.Value = false;
		}
		else
		{
			SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "Button" );
			InputValidator.Instance.Value = true;
		}
	}

	//============================
	//============================
	private void CreateTapScreenObject()
	{
		// Looks the sprite up by name in the shared system sprites; Array.Find returns null when
		// no name matches, leaving the renderer with no sprite.
		string PATH = "tapscreen.png";
		m_TapScreen = new GameObject( "TAP_SCREEN" );
        var renderer = m_TapScreen.AddComponent<SpriteRenderer >();

        renderer.sprite = System.Array.Find(
            SingletonScript<UtilityManagerScript>.Instance.SystemSprites,
            (Sprite _sprite ) => _sprite.name.Equals( PATH ) );

        // Sorting order 40 draws it above renderers with lower orders.
        renderer.sortingOrder = 40;

		m_TapScreen.transform.position = new Vector3(0.0f, -3, 0.0f );
    }

	//============================
	//============================
	public void Reset( bool _anime = true )
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );

		Debug.Log( "!!! QuestionManagerScript.Instance.IsQuestClear() : " + SingletonScript<QuestionManagerScript>.Instance.IsQuestClear() );
		Debug.Log( "!!! ClearCountListener.IsEnableReset : " + ClearCountListener.IsEnableReset );

		if( SingletonScript<QuestionManagerScript>.Instance.IsQuestClear() || ClearCountListener.IsEnableReset == false ) return;
		{
			int draw_max = m_FieldBlocks.Length;
			for( int i=0; i<draw_max; ++i )
			{
				m_FieldBlocks[i].color = new Color(1, 1, 1);
			}

			SingletonScript<QuestionManagerScript>.Instance.Reset();
			SingletonScript<PhysicsDrawManagerScript>.Instance.Reset();

			CreateGameBg();
		}		
	}

	//============================
	//============================
	public void ExitGame()
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
        
		// 質量のスケールを１に戻す
		PhysicsDrawManagerScript.massScale = 1.0f;

        if (m_FingerUI != null)
        {
            m_FingerUI.SetActive(false);
        }

		var utility = AssetLoadManager.Instance;
		if( m_HintDialogCanvas != null )
		{
			// The release result is assigned back, so the field holds whatever ReleaseAssetRef
			// returns.
			m_HintDialogCanvas = utility.ReleaseAssetRef( m_HintDialogCanvas );
		}		

		// がめんしょっとの削除
		SingletonScript<UtilityManagerScript>.Instance.DeleteCaptureScreenshot();

        // 終了時これやらないといけないのだ
		SingletonScript<QuestionManagerScript>.Instance.ClearQuestion();
		// Question data and gravity are global, so they are restored here on every exit.
		SingletonScript<GravityManagerScript>.Instance.SetGravity( GravityManagerScript.Gravity.DEFAULT );

		SingletonScript<PhysicsDrawManagerScript>.Instance.EventExpireStamian	-= OnExpireStamianOnDraw;
		SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;

		// m_AdCallbacks is only created in Initialize, so ExitGame relies on Initialize having
		// run.
		int max = m_AdCallbacks.Length;
		for( int i=0; i<max;++i )
		{
			m_AdCallbacks[i].Destroy();
		}

		// EXIT matches no case in either switch, so Update stops acting once it is set.
		m_State = State.EXIT;

		// SNSイベント解除
		SNSManager.Instance.EventLoginSuccess	-= OnTwitterLoginSuccess;
		SNSManager.Instance.EventLoginFailed	-= OnTwitterLoginFailed;
		SNSManager.Instance.EventTweetSuccess	-= OnTweetSuccess;
		SNSManager.Instance.EventTweetFailed	-= OnTweetFailed;

		// After the loading display's callback fires it is hidden and the layer manager goes back
		// to the previous layer.
		SingletonScript<LoadingDisplay>.Instance.Show( delegate
		{
			SingletonScript<LoadingDisplay>.Instance.Hide();
			SingletonScript<LayerManagerScript>.Instance.ChangePrevLayer();
		}, LoadingDisplay.Mode.Left );
	}

	//============================
	// チュートリアルステージだったら　かえよう
	//============================
	private bool IsTutorial()
	{
		// True for the tutorial stage when PlayMenuItemIdx is at most tutorial.count, e.g. a count
		// of 3 covers indexes 0 to 3.
		var tutorial =StageCompositionManager.Instance.compositionData.tutorial;
		return GameData.CurrentStage.stage.stageUID	== tutorial.stage.stageUID 
			&& ( GameData.PlayMenuItemIdx <= tutorial.count );
	}

	//============================
	//============================
	public void OpenRecoverDialog()
	{
		// Opened by the player, so the recovery dialog's empty flag is not set, unlike
		// OnExpireStamianOnDraw.
		this.OnExpireStamian();
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
	}

	//============================
	//============================
	public void CloseCurrentDialog()
	{
		Debug.LogWarning( "CloseCurrentDialog()" );

		// Does nothing when no reward dialog is open. The controller is only cleared in Close's
		// callback, so OnPressHint and OnExpireStamian stay blocked until that callback runs.
		if( m_CurrentMovieController == null ) return;
		(m_RecoverMovieDialog as RecoverRewardMovieDialogController).isEmptyFlag = false;
		m_CurrentMovieController.Close( delegate
		{
			m_CurrentMovieController = null;
		}
		);
		SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
	}

	//============================
	//============================
	private void OnExpireStamianOnDraw()
	{
		(m_RecoverMovieDialog as RecoverRewardMovieDialogController).isEmptyFlag = true;
		// Raised by the draw manager when stamina runs out during drawing; the empty flag is set
		// before the dialog opens.
		this.OnExpireStamian();
	}

	//============================
	//============================
	private void OnExpireStamian()
	{
		Debug.Log( "!!!! OnExpireStamian : " );

		// Only one reward dialog at a time: if one is open, this call does nothing.
		if( m_CurrentMovieController != null ) return;

		m_CurrentMovieController = m_RecoverMovieDialog;
		m_CurrentMovieController.Init();
		m_CurrentMovieController.Show();
		// Input checks move to the dialog layer and drawing is disabled while the dialog is up.
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "COMMON_DIALOG_LAYER" );
		SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = false;
    }

	//============================
	//============================
	public void OnPressHint()
	{
		// 一応対策
		if( m_CurrentMovieController != null ) return;

		// The hint dialog opens the same way as the recovery dialog in OnExpireStamian.
		m_CurrentMovieController = m_HitMovieDialog;
		m_CurrentMovieController.Init();
		m_CurrentMovieController.Show();
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "COMMON_DIALOG_LAYER" );
		SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = false;
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
	}

	//============================
	//============================
	public void OnPressTwitterButton()
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );

		// A share already running is not started again.
		if( this.IsSnsState( m_State ) ) return;

		m_State = State.SNS_OAUTH_WAIT;

		StartCoroutine( this.TweetWithScreenshot() );
	}

	//============================
	//============================
	public void OnPressLineButton()
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
		
		string text = CreateSNSMessage();
		// Posts at once without login or screenshot and runs the share unlock check right away.
		jp.co.lanvivia.bakabonq.sns.SNSManager.Instance.PostLine( text );

		GameData.SNSShareUnlockCheck();
	}

	//============================
	//============================
	public void OnPressMoreButton()
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
		
		string text = CreateSNSMessage();
		// Same as the LINE button but through PostMoreApp.
		jp.co.lanvivia.bakabonq.sns.SNSManager.Instance.PostMoreApp( text );

		GameData.SNSShareUnlockCheck();
	}

	//============================
	//============================
	public void OnPressCloseButton()
	{
		Debug.LogWarning( "OnPressCloseButton" );
		
			// 通常
			SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer("Button");

			StartCoroutine( PlayResultCloseAnimation() );

			SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
	}

	//============================
	//============================
	private IEnumerator PlayResultCloseAnimation()
	{
		// Plays the result's Exit animation and waits 0.25 seconds before hiding it, then shows
		// the interstitial, whose callbacks set REVIEW_DIALOG and so lead on to exit.
		m_ResultUI.GetComponent<Animator>().Play("Exit");

		// 終わってねー場合がある・・・
		yield return new WaitForSeconds( 0.25f );
		SingletonScript<SoundManagerScript>.Instance.SEStop( SoundManagerScript.SE.CLEAR );
		SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 1.0f );
		
		m_ResultUI.SetActive( false );

		AdfurikunUtility _au = SingletonScript<UtilityManagerScript>.Instance.adInstanceAccessor.adfurikunInterstitialUtility;
		_au.showIntersAd( gameObject, 0 );
	}

	//============================
	//============================
	public void OnPressCloseMovieRewardDialog()
	{
		// Restores normal input and drawing when a reward dialog is closed.
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "Button" );
		SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
	}

	//============================
	// ムービー報酬広告を表示する
	//============================
	public void OnPressShowMovieReward()
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );
		// BGM is muted for the movie; WATCH pauses Update until a reward callback sets SUCCESS or
		// FAILED.
		SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 0.0f );

		AdfurikunMovieRewardUtility util = SingletonScript<UtilityManagerScript>.Instance.adInstanceAccessor.adfurikunMovieRewardUtility;
		util.playMovieReward();
		m_MovieRewardState = MovieRewardEventState.WATCH;
	}

	//============================
	//============================
	public void OnSuccessMovieReward()
	{
		Debug.Log( "!!!!!!! OnSuccessMovieReward"  );
		// Only flags the result; SuccessMovieRewardMainThread does the work from Update.
		m_MovieRewardState = MovieRewardEventState.SUCCESS;
	}
	// メインスレッドで呼ぶ処理
	private void SuccessMovieRewardMainThread()
	{
		SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 1.0f );
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "Button" );
		// Needs an open reward dialog: the reward goes to the dialog that is open, and then the
		// dialog is closed.
		m_CurrentMovieController.OnSuccessMovieReward();
		CloseCurrentDialog();
		SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
	}

	//============================
	//============================
	public void OnFailedMovieReward()
	{
		Debug.Log( "!!!!!!! OnFailedMovieReward"  );
		m_MovieRewardState = MovieRewardEventState.FAILED;
	}

	private void FailedMovieRewardMainThread()
	{
		SingletonScript<SoundManagerScript>.Instance.SetBGMVolume( 1.0f );
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer( "Button" );
		// The dialog is told of the failure and stays open while an error dialog is shown on top
		// of it.
		m_CurrentMovieController.OnFailedMovieReward();

		CommonDialog.Param param = new CommonDialog.Param();
		param.text = "動画広告の取得に失敗したのだ。";
		param.yesLabel = "とじる";
		param.singleButton = true;

		SingletonScript<DialogManager>.Instance.ShowCommonDialog( param );

	}

	//============================
	//============================
	public void OnSuccessMovieInterstitial()
	{
		// Either interstitial outcome leads to REVIEW_DIALOG, so the session moves on to exit
		// whether or not the ad played.
		m_State = State.REVIEW_DIALOG;
	}

	//============================
	//============================
	public void OnFailedMovieInterstitial()
	{
		m_State = State.REVIEW_DIALOG;
	}

	//============================
	//============================
	void AdfurikunIntersAdClose( int _index )
	{
		// Closed or not shown, the interstitial leads to REVIEW_DIALOG the same way as the
		// listener callbacks.
		Debug.Log( string.Format( "!!!!! AdfurikunIntersAdClose" ) ); m_State = State.REVIEW_DIALOG;
	}

	//============================
	//============================
	void AdfurikunIntersAdNotDisplayed( int _index )
	{
		Debug.Log( string.Format( "!!!!! AdfurikunIntersAdNotDisplayed" ) ); m_State = State.REVIEW_DIALOG;
	}

	//============================
	//============================
	private IRegisterAdCallback CreateAdCallbackInstance( AdfuriCallbackType _type )
	{
		// Each listener's success and failure events are bound to this layer before it is
		// returned.
		IRegisterAdCallback ret = null;
		switch( _type )
		{
		case AdfuriCallbackType.MOVIE_REWARD:
			ret = new RegisterAdfuriMovieRewardCallback();
			ret.EventSuccess	+= OnSuccessMovieReward;
			ret.EventFailed		+= OnFailedMovieReward;
			return ret;

			case AdfuriCallbackType.MOVIE_INTERSTITIAL:
			ret = new RegisterAdfuriInterstitialCallback();
			ret.EventSuccess	+= OnSuccessMovieInterstitial;
			ret.EventFailed		+= OnFailedMovieInterstitial;
			return ret;
		}
		return ret;
	}

	//============================
	//============================
	private void CreateGameBg()
	{
		// Any earlier background instance is destroyed before the new one is made.
		if( m_GameBg != null )
		{
			Destroy( m_GameBg );
		}

		var stage_cache = GameData.GameAssetCacheList.GetData( GameData.CurrentStage.stage.displayedStageName );
		m_GameBg = GameObject.Instantiate( stage_cache.gameBg.Asset as GameObject );
		m_GameBg.transform.parent = transform;
		// The background is placed at (1000, 1000, 1000), away from the play field.
		m_GameBg.transform.position = new Vector3( 1000f, 1000, 1000f );
	}

	//============================
	// スクショとってつぶやく
	//============================ 
	protected IEnumerator TweetWithScreenshot()
	{
		// With no network the share fails at once, which returns the state to WAIT_RESULT_DIALOG.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			this.OnTweetFailed();
			yield break;
		}


		m_State = State.SNS_OAUTH_WAIT;
		SNSManager.Instance.OAuthRequest();

		// The login callbacks end this wait by setting SNS_OAUTH_SUCCESS or SNS_OAUTH_FAILED.
		while( m_State == State.SNS_OAUTH_WAIT )
		{
			yield return null;
		}

		// 任意のタイミングで最前面ポップアップが出た場合の終了処理
		if( m_State == State.REVIEW_DIALOG || m_State == State.CLOSE_DIALOG )
		{
			yield break;
		}

		if( m_State == State.SNS_OAUTH_FAILED )
		{
			this.OnTweetFailed();
			yield break;
		}

		// ファイルが保存され終わるのをまつ
		int counter = 0;
		bool timeout = false;
		string path = SingletonScript<UtilityManagerScript>.Instance.GetScreenShotPath;
		// The screenshot is polled for at most 60 frames, about one second at 60 fps. On timeout
		// the share fails and the result takes input again.
		while( !System.IO.File.Exists( path ) )
		{
			yield return null;
			counter++;
			if( counter >= 60 )
			{
				timeout = true;
				break;
			}
		}

		if( timeout )
		{
			this.OnTweetFailed();
			yield break;
		}
		Debug.Log( "!!!!! PATH : " + path );

		string text = CreateSNSMessage();
		// OnTweetSuccess or OnTweetFailed later returns the state to WAIT_RESULT_DIALOG.
		SNSManager.Instance.PostTweet( text, path );
	}

	//============================
	//============================
	public string CreateSNSMessage()
	{
		var compo = GameData.CurrentStage;
		// Builds the share text from a template by replacing {KIND} with the stage alias and {IDX}
		// with the displayed question id, e.g. alias A and id 12 give the line A-12.
		string question_number = compo.stage.questions[ GameData.PlayMenuItemIdx ].displayedQuestionId.ToString();

		string text =
			"これでいいのだ！\n" +
			"深夜！天才バカボンのＱ！\n" +
			"{KIND}-{IDX}\n\n" +
			"http://app.game-share.example/bakabon\n";

		text = text.Replace( "{KIND}", compo.stage.aliasStageName );
		text = text.Replace( "{IDX}", question_number );

		return text;
	}

	//============================
	//============================
	private void OnTwitterLoginSuccess()
	{
		// Ends the login wait in TweetWithScreenshot with success.
		m_State = State.SNS_OAUTH_SUCCESS;
	}

	//============================
	//============================
	private void OnTwitterLoginFailed()
	{
		// Ends the login wait; the coroutine then reports a failed share.
		m_State = State.SNS_OAUTH_FAILED;
	}

	//============================
	//============================
	private void OnTweetSuccess()
	{
		// Returns to the result state so that Escape is handled again, and runs the share unlock
		// check.
		m_State = State.WAIT_RESULT_DIALOG;
		GameData.SNSShareUnlockCheck();
		Debug.Log( "!!!!! OnTweetSuccess" );
	}

	//============================
	//============================
	private void OnTweetFailed()
	{
		Debug.Log( "!!!!! OnTweetFailed" );
		// A failed share only returns to the result state; nothing is unlocked.
		m_State = State.WAIT_RESULT_DIALOG;
	}
}
