/*
 * Holds game-wide constants and flags, the cached stage composition, and the rules that open
 * stages and questions. Per-question progress lives in SaveDataManaged.questionOpenData at index
 * questionUID - 1, and the Set methods here only raise IsSaveDataFlush through RequestFlush, so
 * nothing is written until Flush runs. CheckMenuUnlock turns a stage's clear counts into newly
 * opened questions, its second half and the stages that follow it. UnlockQuestion opens a stage by
 * its displayed name and then runs CheckSpecifyStageUnlock, which can call UnlockQuestion again.
 * Both leave NewQuestionAppear and NewAppearPageList set for the unlock animation. Android storage
 * paths and an HMAC-MD5 hex helper complete the class.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using System;
using System.Text;
using System.Security.Cryptography;
using jp.co.lanvivia.bakabonq.save;


/// <summary>
/// 各データを一元管理するクラス
/// </summary>
public static class GameData
{
	public static bool IsRegisterFacebook = false;						    	//ゲーム起動でfacebook User ID取得に成功しているか
	public static string StageCompositionPath = string.Empty;					//issue#313対応.道ごとにコンポジションを再構成しているので、初期化するために使用.

    public const int DEFAULT_STAMINA = 50;                                      //スタミナの初期値
	/// <summary>
	/// At this rate, refilling from 0 to DEFAULT_STAMINA takes 50 × 90 = 4500 seconds.
	/// </summary>
	public const int ONE_RECOVER_STAMINA_SEC = 90;                              //スタミナが１回復するのにかかる秒数

	public static int ReviewCheckCount = 0;										//レビュー促進ポップアップのためのチェ
	
	/// <summary>
	/// This is a position in Composition.stageList and is read by CurrentStage; it is not a
	/// stageUID.
	/// </summary>
	public static int PlayStageIndex = 0;										//現在プレイ中の問題の道のIndex
	/// <summary>
	/// It stays -1 until a question is chosen. QuestionConsecutiveNumbers indexes the current
	/// stage's questions with it, so it must be a valid position there before that property is
	/// read.
	/// </summary>
	public static int PlayMenuItemIdx = -1;										//現在プレイ中の問題のItemIndex(override用)
	/// <summary>
	/// Turns the current question's 1-based questionUID into the zero-based slot used by the
	/// save-data accessors below; for example, questionUID 21 gives 20.
	/// </summary>
	public static int QuestionConsecutiveNumbers
	{
		get
		{
			jp.co.lanvivia.physics.data.StageComposition.Data _data = CurrentStage;
			return ((int)_data.stage.questions[PlayMenuItemIdx].questionUID - 1);
		}
	}
	
	
	public const string FONT_PREFAB_PATH = "Prefab/Common/ui_000020_NumberRoot"; 	//フォントのPATH
    public const string QUEST_MAIN_TAG = "quest_main";								//メイン問題タグ
	public const string CLEAR_TARGET_TAG = "clear_target";							//目的達成のタグ
	public const string CHECK_TARGET_TAG = "check_target";							//目的存在チェック用タグ
	public const string QUEST_ROOT_TAG = "question_root";							//問題の親を指すタグ
	public const string CHECK_AREA_TAG = "check_area";								//チェック対象エリア
	public const string QUEST_ITEM = "quest_item";									//問題に表示するアイテム
	
	private const int BFDN = 1;														//BitFlagDefscriptionNumber

	public const string TWITTER_HASHTAG = "#lanviviaQ";								//Twitter投稿用ハッシュタグ

	/// <summary>
	/// フラグ設定用のビットフラグ
	/// <para>ビット数 : 24bit.</para>
	/// </summary>	
	private enum BitFlag
	{
		FLAG_1	=	(1 << 0),
		FLAG_2	=	(1 << 1),
		FLAG_3	=	(1 << 2),
		FLAG_4	=	(1 << 3),
		FLAG_5	=	(1 << 4),
		FLAG_6	=	(1 << 5),
		FLAG_7	=	(1 << 6),
		FLAG_8	=	(1 << 7),
		FLAG_9	=	(1 << 8),
		FLAG_10	=	(1 << 9),
		FLAG_11	=	(1 << 10),
		FLAG_12	=	(1 << 11),
		FLAG_13	=	(1 << 12),
		FLAG_14	=	(1 << 13),
		FLAG_15	=	(1 << 14),
		FLAG_16	=	(1 << 15),
		FLAG_17	=	(1 << 16),
		FLAG_18	=	(1 << 17),
		FLAG_19	=	(1 << 18),
		FLAG_20	=	(1 << 19),
		FLAG_21	=	(1 << 20),
		FLAG_22	=	(1 << 21),
		FLAG_23	=	(1 << 22),
		FLAG_24	=	(1 << 23)
	}
	
	/// <summary>
	/// Filled on the first read of Composition and returned as is afterwards. Nothing in this class
	/// clears it, so the manager is consulted only once.
	/// </summary>
	private static jp.co.lanvivia.physics.data.StageComposition composition = null;	// コンポジションデータのキャッシュ
	
	public static jp.co.lanvivia.physics.data.StageComposition Composition
	{
		get
		{
			if ( composition == null ) {
				composition = StageCompositionManager.Instance.compositionData;
			}
			
			return composition;
		}
	}
	
	public static jp.co.lanvivia.physics.data.StageComposition.Data CurrentStage
	{
		get
		{
			// There is no range check, so PlayStageIndex must be a valid position in stageList.
			return Composition.stageList [ PlayStageIndex ];
		}
	}
	
	/// <summary>
	/// レビュー促進ポップアップ表示数
	/// </summary>
	public const int REVIEW_VIEW_COUNT = 5;
	
	private const string GAME_CLEAR_KEY = "GameClearInfo";         	//セーブデータキーストリング
	
	public static bool EventUpdateFlag = false;
	public static bool GameInitialActivation = false;					//初回起動フラグ
	/// <summary>
	/// Set by the unlock methods to 1 when a stage's second half opens, to 2 when a new stage
	/// opens, and to 3 when first-half questions open in bulk or the stage with stageUID 1 is
	/// unlocked. UnlockQuestion keeps a pending 1 instead of replacing it with 2.
	/// </summary>
	public static int NewQuestionAppear = 0;							//問題解禁演出の種類
	public static int NewAppearPage = -1;
	/// <summary>
	/// Receives stageUID - 1 values from CheckMenuUnlock and UnlockQuestion; entries are appended
	/// without a duplicate check.
	/// </summary>
	public static List<int> NewAppearPageList = new List<int>();		//解禁演出を行う道のIndexリスト
	public static CacheListScript GameAssetCacheList = new CacheListScript();
	
	public static bool IsViewModeOn = false;

	public static bool GameInitialize = false;							//データ初期化フラグ	
	public static Vector3 AnimationStartPos = new Vector3();			//アニメーションのスタート座標
	public static Vector3 AnimationClosePos = new Vector3();			//アニメーションの終了座標(クリアした問題から順位前の座標)
	public static bool ShowCraftPlayFlag = false;					//CraftPlaty取得画面表示フラグ
	public static bool ReviewPopupFlag = false;									//レビューを促進するポップアップ表示フラグ
	public static bool RestoreFlag = false;										//アプリ再起動フラグ
	public static bool ShowMirrativFlag = false;									//ミラティブ表示フラグ
	
	// ラベルINDEX ビットフラグのフラグ管理をset,getする
	// index = ラベルリストのｶｳﾝﾄ、将来的に作られるラベルの増加に対応していられるように
	// リストでやってみる
	private static List<bool> m_HintWatchFlags = new List<bool>();				//ヒント動画を見たかどうかのフラグ.Index=GameDataStaticDataの問題Index
	
	private static List<bool> m_NewAnimationFlags = new List<bool>();			//新しい問題アニメーションを実行したかどうか.
	
	/// <summary>
	/// Counts the SNSShareUnlockCheck calls that reached the counting step. The counter is a plain
	/// static, so it restarts at 0 in each run of the app.
	/// </summary>
	public static int SNSPostedNum
	{
		get
		{
			return SnsCheckNum;
		}
	}
	
	public static bool IsSpecifyStageUnlock = false;							//特定の道の解禁条件判定で解除されたか。そのコンポのページIndexにSpecifyの設定が入っているかもしれないからその効果を入れ込むかどうかのチェック
	public static bool IsTutorial = false;										//チュートリアル
	public static bool IsReviewMode = false;									//最終問題クリア後
	public static bool IsSubmitedKey = true;										//キーの送信完了状況
	public static bool IsViewAd = false;											//広告の表示状況

	public static bool IsUpdateAnnouce = false;									//お知らせ画面への遷移
	
	
	/// <summary>
	/// メニューに表示される問題の数(最大数）
	/// </summary>
	public const int MENU_ITEM_MAX = 20;
	
	/// <summary>
	/// メニューに表示される後半ブロック開始位置
	/// 100円以上の問題のこと
	/// </summary>
	public const int MENU_ITEM_LATER = 10;
	
	
	private const string MENU_LOCK_KEY = "MenuLockInfo"; // メニューの解放状態を保存するキー
	
	public enum ConsumeType : int
	{
		NULL = -1,
		CONSUMABLE = 0,
		NON_CONSUMABLE = 1,
	}
	
	private enum PlayerPrefsType : int
	{
		INT = 0,
		FLOAT = 1,
		STRING = 2,
		UNKNOWN = 3,
	}

	public static string[] FBFriendList = null;
	/// <summary>
	/// Dirty flag: Save and RequestFlush raise it, and Flush clears it when it writes.
	/// </summary>
	public static bool IsSaveDataFlush;
	/// <summary>
	/// 問題を解禁するのに必要な問題のクリア数
	/// </summary>
	public const int MENU_UNLOCK_NUM = 10;
	/// <summary>
	/// 問題を解禁するのに必要な問題のクリア数
	/// </summary>
	private const int UNLOCK_LATTER_PART = 7;
	
	/// <summary>
	/// Compared with SnsCheckNum: the fifth counted share check is the first one that unlocks SNS
	/// stages.
	/// </summary>
	public const int SNS_UNLOCK_CHECK_NUM = 5;
	
	/// <summary>
	/// ゲーム中の画面サイズ
	/// </summary>
	public const float SCREEN_WIDTH = 960f;
	public const float SCREEN_HEIGHT = 640f;
	
	public const string APP_PAGE = "https://play.google.com/store/apps/details?id=jp.co.lanvivia.physics";
	
	/// <summary>
	/// 初期化シーン名
	/// </summary>
	public const string INITIALIZE_SCENE_NAME = "00_Q_Initialize";
		
	/// <summary>
	/// メインシーン名
	/// </summary>
	public const string MAIN_SCENE_NAME = "01_Q_Main";
	
	/// <summary>
	/// バナー幅
	/// </summary>
	public const float STAGESELECT_BANNER_SPACE = 156f;
	public const float QUESTIONSELECT_BANNER_SPACE = 156f;
	
	/// <summary>
	/// アドモブバナーの高さ
	/// </summary>
	public const float BANNER_HEIGHT = 60f;
	
	/// <summary>
	/// ピクセルからユニットへの変換値（64ピクセル＝１ユニット）
	/// </summary>
	public const int PIXCEL_TO_UNIT = 64;
    
    /// <summary>
    /// 問題解禁の演出表示数をリセットさせない為ののフラグ.
    /// </summary>
    public static bool IsScrollLock = false;
    
    /// <summary>
	/// QuestionKind
	/// </summary>
	/// ここの列挙型はQuestionKindのindex番号と完全一致しなければ絶対にいけない。順序を入れ替えたりするときは、StageCompositionのQuestionKindItemと一致させる必要がある.
	public enum QuestionKind : int {
		
		/// <summary>
		/// 超まんなか
		/// </summary>
	    PRIMARY1 = 0,
	
	    /// <summary>
	    /// 超おもしろ
		/// </summary>
	    PRIMARY2,
		
		/// <summary>
	    /// 超かんたん
		/// </summary>
	    PRIMARY3,
	
	    /// <summary>
	    /// 特別問題1-a
		/// </summary>
	    SPECIAL1,
		
		/// <summary>
	    /// 特別問題1-b
		/// </summary>
	    SPECIAL2,
		
		/// <summary>
	    /// 特別問題2-a
		/// </summary>
	    SECRET1,
		
		/// <summary>
	    /// 特別問題2-b
		/// </summary>
	    SECRET2,
		
		/// <summary>
	    /// お詫び画面
		/// </summary>
	    APOLOGY,
		
		/// <summary>
	    /// 新面白セカンド１
		/// </summary>
	    SECONDARY1,
		
		/// <summary>
	    /// 新面白セカンド２
		/// </summary>
	    SECONDARY2,
		
		/// <summary>
	    /// セカンダリ３
		/// </summary>
	    SECONDARY3,
	
		/// <summary>
	    /// スマートパス
		/// </summary>
	    SMARTPASS,
		
		/// <summary>
	    /// コラボ問題２
		/// </summary>
	    COLLABO1,
		
		/// <summary>
	    /// ターシャリ１
		/// </summary>
	    TERTIARY1,
		
		/// <summary>
	    /// ターシャリ２
		/// </summary>
	    TERTIARY2,
		
		/// <summary>
	    /// ターシャリ３
		/// </summary>
	    TERTIARY3,
		
		/// <summary>
	    /// AAAA
		/// </summary>
	    AAAA1,
		
		/// <summary>
	    /// AMAZON
		/// </summary>
	    AMAZON,
		
		/// <summary>
	    /// コラボ問題３
		/// </summary>
	    COLLABO3,
		
		/// <summary>
	    /// クウォタナリ1
		/// </summary>
	    QUATERNARY1,
		
		/// <summary>
	    /// クウォタナリ2
		/// </summary>
	    QUATERNARY2,
		
		/// <summary>
	    /// クウォタナリ3
		/// </summary>
	    QUATERNARY3,
		
		/// <summary>
	    /// コラボ問題２('16.02.08追加
		/// </summary>
	    COLLABO2DISH,
		
		/// <summary>
	    /// ユーザーQ1
		/// </summary>
	    USERQ1,
		
		/// <summary>
	    /// ユーザーQ2
		/// </summary>
	    USERQ2,
		
		/// <summary>
	    /// ユーザーQ3
		/// </summary>
	    USERQ3,
		
		/// <summary>
	    /// コラボ３追加
		/// </summary>
	    COLLABO3TK,

		/// <summary>
	    /// ターシャリ楽天
		/// </summary>
	    RAKUTEN,

		/// <summary>
	    /// 訳あり
		/// </summary>
		PRIMARY0,
		
		/// <summary>
	    /// 番外編
		/// </summary>
		COLLABO4TJ,
		
		/// <summary>
	    /// 番外編
		/// </summary>
		COLLABO5TSDX,
		
		/// <summary>
	    /// User問題追加テンポラリ4
		/// </summary>
		USERQ4,
		
		/// <summary>
	    /// User問題追加テンポラリ5
		/// </summary>
		USERQ5,
		
		/// <summary>
	    /// User問題追加テンポラリ6
		/// </summary>
		USERQ6,
		
		/// <summary>
		/// コラボ７
		/// </summary>
		COLLABO7SY1,

		/// <summary>
		/// コラボ７
		/// </summary>
		COLLABO7SY2,
		
		/// <summary>
		/// AppPass
		/// </summary>
		APPPASS,
		
		/// <summary>
		/// Every member after PRIMARY1 takes the next implicit value, so UNKNOWN is 37; inserting
		/// or removing any member shifts the value of every member after it.
		/// </summary>
		UNKNOWN
	}
	

    /// <summary>
    ///  祝問題フラグ再設定
    /// </summary>

    private static void CheckSpecifyStageUnlock () {
        // Collects every stage that carries an extended unlock condition; only those with
        // Specify_Stage_Unlock are acted on below.
        List<jp.co.lanvivia.physics.data.StageComposition.Data> dataList =
            GameData.Composition.stageList.Where (
                _sd => _sd.unlockCondition.extUnlockCondition != null
            ).ToList ();

        // If no stage has an extended condition, there is nothing to check.
        if (dataList.Count <= 0)
            return;

        int count = dataList.Count;

        for (int index = 0; index < count; index++) {
            jp.co.lanvivia.physics.data.StageComposition.Data data = dataList [index];

            // 特定のステージを解禁したら
            if (data.unlockCondition.extUnlockCondition.condition
                != jp.co.lanvivia.physics.data.ExtUnlockCondition.Condition.Specify_Stage_Unlock) {
                continue;
            }
            // Every stage named here must already be unlocked, as judged by CheckUnlockQuestion;
            // an empty list counts as met.
            List<jp.co.lanvivia.physics.data.StageInformation> list =
                data.unlockCondition.extUnlockCondition.specifyStages;

            // 最初に条件を満たしているか.
            bool specifyCondition = true;
            int specifyListCount = list.Count;
            // The loop stops at the first locked stage, so one missing prerequisite blocks the
            // whole rule.
            for (int i = 0; i < specifyListCount; i++) {
                string stageName = list [i].displayedStageName;
                bool isUnlock = GameData.CheckUnlockQuestion (stageName);

                if (!isUnlock) {
                    specifyCondition = false;
                    break;
                }
            }

            // 条件を満たした場合に実行
            if (specifyCondition) {
                // Each target stage that is still locked is opened through UnlockQuestion and
                // already-open targets are skipped, so running the check again changes nothing.
                List<jp.co.lanvivia.physics.data.StageInformation> satisfyStages =
                    data.unlockCondition.extUnlockCondition.satisfyStages;

                int satisfyStageCount = satisfyStages.Count;

                for (int i = 0; i < satisfyStageCount; i++) {
                    string label = satisfyStages [i].displayedStageName;
                    bool isUnlock = GameData.CheckUnlockQuestion (label);

                    if (isUnlock)
                        continue;
                    // Raised when a target was still locked at the moment of the check.
                    IsSpecifyStageUnlock = true;

                    // UnlockQuestion calls back into this method. The nesting ends because a
                    // nested call returns early unless it opened a question that was closed
                    // before.
                    GameData.UnlockQuestion (label);
                }
            }
        }
    } // end method

    /// <summary>
    /// SNSでのアンロック判定を行う
    /// </summary>
    public static void SNSShareUnlockCheck () {
        // Null marks a cache built earlier that found no SNS stage, so later calls return at once
        // without counting.
        if (CacheSnsStageList == null)
            return;

        // An empty cache means it has not been built yet. It is filled once from every stage whose
        // extended condition is SNS_5Posts.
        if (CacheSnsStageList.Count == 0) {
            List<jp.co.lanvivia.physics.data.StageComposition.Data> dataList =
                GameData.Composition.stageList.Where (
                    _sd => _sd.unlockCondition.extUnlockCondition != null
                ).ToList ();

            // With no extended conditions at all, the check is switched off for the rest of the
            // run.
            if (dataList.Count <= 0) {
                CacheSnsStageList = null;
                return;
            }

            int count = dataList.Count;

            for (int index = 0; index < count; index++) {
                jp.co.lanvivia.physics.data.StageComposition.Data data = dataList [index];

                // SNSでアンロック系
                if (data.unlockCondition.extUnlockCondition.condition
                    != jp.co.lanvivia.physics.data.ExtUnlockCondition.Condition.SNS_5Posts) {

                    continue;
                }

                CacheSnsStageList.Add (data);
            }

            // Extended conditions exist but none of them is SNS_5Posts; this is handled like the
            // case above.
            if (CacheSnsStageList.Count == 0) {
                CacheSnsStageList = null;
                return;
            }
        }

        // SNSFlag Clear Check End
		SnsCheckNum++;

        // SnsCheckNum has just been incremented. Example: the first four calls count 1 to 4 and
        // unlock nothing. The fifth call reaches SNS_UNLOCK_CHECK_NUM and unlocks every cached
        // stage that is still locked, and each later call does the same for any stage that remains
        // locked.
        int snsDataCount = CacheSnsStageList.Count;

        for (int index = 0; index < snsDataCount; index++) {
            jp.co.lanvivia.physics.data.StageComposition.Data data = CacheSnsStageList [index];

            bool isUnlock = GameData.CheckUnlockQuestion (data.stage.displayedStageName);

            if (isUnlock) {
                continue;
            }

            if (SnsCheckNum >= SNS_UNLOCK_CHECK_NUM) {
                GameData.UnlockQuestion (data.stage.displayedStageName);
                // Save only raises the dirty flag; the write happens at the next Flush.
                GameData.Save ();
            }
        }
    } // end method

    /// <summary>
    /// 単独のステージのオープンチェック
    /// </summary>
    /// <param name="_label">Displayedstagename.</param>
    public static bool CheckUnlockQuestion (string _label) {
        // 引数のラベル名を普通に見ていてもわからないので、とりあえずデータを引っ張る
        jp.co.lanvivia.physics.data.StageComposition.Data data = GameData.Composition.stageList
            .Where (_sd => _sd.stage.displayedStageName == _label)
            .FirstOrDefault ();

        // A label that matches no stage is reported as locked.
        if (data == null) {
            return false;
        }

        int flagIndex = data.stage.stageUID - 1;

        // A stage counts as unlocked when its first question is open, whether it is only opened or
        // already cleared.
        return IsOpenQuestion (data.stage.questions[0].questionUID);

    } // end method

    /// <summary>
    /// indexが指定した道のクリアした数を取得する.
    /// </summary>
    public static int GetClearQuestionNum (int _page) {

        // _page is a position in stageList, not a stageUID.
        jp.co.lanvivia.physics.data.StageComposition.Data data = GameData.Composition.stageList [ _page ];

        int flagIndex = data.stage.stageUID - 1;
        int clearNum = 0;

        List<jp.co.lanvivia.physics.data.QuestionInformation> qlist = data.stage.questions;

        // Reads exactly MENU_ITEM_MAX (20) entries, so every stage's questions list needs at least
        // 20 items.
        for (int i = 0; i < GameData.MENU_ITEM_MAX; i++) {
            bool isClear = GameData.IsClearQuestion (qlist [i].questionUID);

            if (isClear) {
                clearNum++;
            }
        }

        return clearNum;
    }

    /// <summary>
    /// 指定した問題の解放状態をON（アンロック）にセットする
    /// </summary>
    public static void SetOpenQuestion (uint _questionId) {
        // questionUIDs are 1-based, so UID 1 maps to slot 0 of the save list. Like the other
        // setters, this only marks the data dirty.
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        qOpenData.SetQuestionOpen ();
        RequestFlush ();
    }

    public static void SetClearQuestion (uint _questionId) {
        // Replaces OPEN with CLEAR. IsOpenQuestion still returns true afterwards, because any
        // state other than CLOSE counts as open.
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        qOpenData.SetQuestionClear ();
        RequestFlush ();
    }

    public static void SetQuestionClearNum (uint _questionId, int _clearNum) {
        // QuestionOpenData.SetClearNum keeps the smallest value: a stored 5 followed by 7 stays 5,
        // while a stored 5 followed by 3 becomes 3.
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        qOpenData.SetClearNum (_clearNum);
        RequestFlush ();
    }

    public static void SetHintMovieWatch (uint _questionId) {
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        qOpenData.SetWatchHintMovie ();
        RequestFlush ();
    }

    /// <summary>
    /// 時限爆弾の実装に伴い、20問出揃った時のフラグ処理は削除してすべて1問ごとに制御するようにする.
    /// </summary>
    public static void LowerFlagInitialActivation () {
        // 問題解禁の演出その他初回起動時に１回だけ実行する処理で必要なフラグ.

        if (SaveDataManaged.systemData.initialActivation == false) return;

        // This happens only once; later calls find the save flag already false and return before
        // changing anything.
        SaveDataManaged.systemData.initialActivation = false;
        GameInitialActivation = false;
        RequestFlush ();

    } // end method

    /// <summary>
    /// 指定した問題が解放されているかどうか
    /// true : 解放済み／false：未解放
    /// </summary>
    public static bool IsOpenQuestion (uint _questionId) {
        // Returns true for both the OPEN and CLEAR states.
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        return qOpenData.QuestionOpen ();
    }

    public static bool IsClearQuestion (uint _questionId) {
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        return qOpenData.QuestionClear ();
    }

    public static int GetQuestionClearNum (uint _questionId) {
        var qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        return qOpenData.ClearNum ();
    }

    public static bool IsWatchHintMovie (uint _questionId) {
        QuestionOpenData qOpenData = SaveDataManaged.questionOpenData [ ( int ) _questionId - 1 ];
        return qOpenData.HintMovieWatch ();
    }
    
    /// <summary>
    /// セーブデータに保存
    /// </summary>
    public static void Save () {
        // Same effect as RequestFlush: it marks the data dirty for the next Flush.
        IsSaveDataFlush = true;
    }

	/// <summary>
    /// Options画面上のRestoreボタンで呼ばれる処理
    /// </summary>
    public static void SaveOptionData()
	{
		Save();													// データ保存して流れを例Restoreと同じにする.
	}

    /// <summary>
    /// セーブデータからゲームデータに読み込み
    /// </summary>
    public static void Load () {
        int emptyData = Composition.allPlatformStageCount;
    }

    public static int GetClearCnt (int _questIdx) {
        // Unlike the methods above, this takes the zero-based slot directly, with no - 1.
        return SaveDataManaged.questionOpenData [ _questIdx ].ClearNum ();
    }

    public static void RequestFlush () {

        IsSaveDataFlush = true;
    }

    /// <summary>
    /// Several requests before one Flush produce a single write, and with no request pending the
    /// call does nothing. The flag is cleared before the game save and then the PlayerPrefs save
    /// run.
    /// </summary>
    public static void Flush () {
        if (IsSaveDataFlush) {
            IsSaveDataFlush = false;

            SaveDataManaged.Save ();
            PlayerPrefs.Save ();
        }
    }
	
	/// <summary>
	/// Computes an HMAC-MD5 of pData keyed with pKey and returns it as lowercase hex, two
	/// characters per byte, so the 16-byte digest becomes 32 characters.
	/// </summary>
	public static string GetMD5Hash(byte[] pKey, byte[] pData)
	{
		using (HMACMD5 hMACMD5 = new HMACMD5(pKey))
		{
			hMACMD5.Initialize();
			byte[] array = hMACMD5.ComputeHash(pData);
			string text = string.Empty;
			for (int i = 0; i < array.Length; i++)
			{
				text += array[i].ToString("x2");
			}
			return text;
		}
	}
	
	public static string GetMD5Hash(string _pKey, byte[] _pData)
	{
		UTF8Encoding uTF8Encoding = new UTF8Encoding();
		// The string key is encoded as UTF-8 bytes before hashing.
		return GameData.GetMD5Hash(uTF8Encoding.GetBytes(_pKey), _pData);
	}
	
	/// <summary>
	/// ファイルを保存するパスを取得する.
	/// </summary>
	/// <returns> ファイルパス </returns>
	public static string GetSavePath ()
	{
		// This is the canonical path of the current activity's internal files directory, obtained
		// through the Android Java bridge in GetInternalStorage.
		return GameData.GetInternalStorage ();
	}
	public static string GetSaveExternalPath ()
	{
		// Uses Unity's persistentDataPath directly instead of asking Android for external storage.
		return Application.persistentDataPath;
	}
    public static string GetCachePath ()
    {
        return GameData.GetInternalStorageCache ();
    }
    public static string GetCacheExternalPath ()
    {
        return GameData.GetExternalStorageCache ();
    }

	private static string GetInternalStorage ()
	{
		// Each using block releases its Java reference once the path string has been read.
		using ( AndroidJavaClass ajc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" ) ) {
			using ( AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject> ( "currentActivity" ) ) {
				using ( AndroidJavaObject file = activity.Call<AndroidJavaObject> ( "getFilesDir" ) ) {
					
					return file.Call<string> ( "getCanonicalPath" );
				}
			}
		}
	}
	private static string GetInternalStorageCache ()
	{
		using ( AndroidJavaClass ajc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" ) ) {
			using ( AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject> ( "currentActivity" ) ) {
				using ( AndroidJavaObject file = activity.Call<AndroidJavaObject> ( "getCacheDir" ) ) {
					
					return file.Call<string> ( "getCanonicalPath" );
				}
			}
		}
	}
	private static string GetExternalStorage ()
	{
		using ( AndroidJavaClass ajc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" ) ) {
			using ( AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject> ( "currentActivity" ) ) {
				
				using ( AndroidJavaClass _environment = new AndroidJavaClass ( "android.os.Environment" ) ) {
					// getExternalFilesDir is used only when the storage state is exactly
					// "mounted"; any other state falls through to persistentDataPath.
					string _out = _environment.CallStatic<string> ( "getExternalStorageState" );
					
					if ( string.Compare ( _out, "mounted" ) == 0 ) {
						using ( AndroidJavaObject file = activity.Call<AndroidJavaObject> ( "getExternalFilesDir", null ) ) {
							
							return file.Call<string> ( "getCanonicalPath" );
						}
					}
					
				}
				
			}
			
			return Application.persistentDataPath;
		}
		
	}
    private static string GetExternalStorageCache ()
    {
        using ( AndroidJavaClass ajc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" ) ) {
            using ( AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject> ( "currentActivity" ) ) {
                // getExternalCacheDir returns null when external storage is not available; Unity's
                // cache path is used then.
                using ( AndroidJavaObject file = activity.Call<AndroidJavaObject> ( "getExternalCacheDir" ) ) {
                    if ( file == null ) {
                        return Application.temporaryCachePath;
                    }
                    return file.Call<string> ( "getCanonicalPath" );
                }
            }
        }
    }
	/// <summary>
	/// Counts shop entries whose stage exists in the composition, is not unlocked by SNS posting,
	/// and is still locked.
	/// </summary>
	public static int GetRemainPurchaseStage()
	{
		int remainCount = 0;
		foreach ( KeyValuePair<string,QuestionSelectShopData> item in ShopPurchaseData.QuestionShopDataDoc ) {
			Debug.Log(item.Value.StageLabel);
			StageComposition.Data data = GetStageCompositionDataFromStageLabel(item.Value.StageLabel);
			
			// Shop labels with no matching stage are not counted.
			if ( data == null ) {
				continue;
			}
			
			if(data.unlockCondition.extUnlockCondition != null && data.unlockCondition.extUnlockCondition.condition == ExtUnlockCondition.Condition.SNS_5Posts){
				continue;
			}		
			
			// 問題が解放済みの場合は除く.
			if (CheckUnlockQuestion (item.Value.StageLabel)){
				continue;
			}
			remainCount++;
		}
		return remainCount;
	}
	
	/// <summary>
    /// ステージラベル名から道Indexが取得できるメソッド.
    /// ※このメソッドはいつ使ってたかわからない.　
    /// </summary>
    public static int GetPageIndexFromStageCompositionData (jp.co.lanvivia.physics.data.StageInformation _si) {
        // Linear search that compares entries with Equals; it returns -1 when no stage matches.
        int allStageCount = Composition.stageList.Count;

        for (int index = 0; index < allStageCount; index++) {
            if (_si.Equals (Composition.stageList [index].stage)) {
                return index;
            }
        }
        return -1;

    }

	public static jp.co.lanvivia.physics.data.StageInformation GetStageInformationFromStageLabel (string _label) {

        // The first match by displayed name is returned, or null when none matches.
        foreach (StageComposition.Data data in Composition.stageList) {
			
            if (data.stage.displayedStageName == _label) {
                return data.stage;
            }
        }

        return null;
    }

	public static StageComposition.Data GetStageCompositionDataFromStageLabel (string _label) {

        // Same search as above, but it returns the whole composition entry instead of only its
        // stage information.
        foreach (StageComposition.Data data in Composition.stageList) {

            if (data.stage.displayedStageName == _label) {

                return data;
            }
        }

        return null;
    }

	/// <summary>
    /// 問題が解禁中かどうかのチェック
    /// </summary>
    public static void CheckMenuUnlock (int _page) {

        // _page is a position in stageList. flagIndex, below, is stageUID - 1 and is compared with
        // the tutorial stage's index.
        jp.co.lanvivia.physics.data.StageComposition.Data data = GameData.Composition.stageList [ _page ];

        int clearNum = 0;
        int latterClearNum = 0;
        int flagIndex = data.stage.stageUID - 1; // フラグを格納しているインデックスの登録
        int nextIndex = -1;

        List<jp.co.lanvivia.physics.data.QuestionInformation> nextQList = null;

        // Only the first next stage is opened directly by this method; the others go through
        // UnlockQuestion further down.
        if (data.unlockCondition.nextStages.Count > 0) {
            nextIndex = data.unlockCondition.nextStages [ 0 ].stageUID - 1;
            nextQList = data.unlockCondition.nextStages [ 0 ].questions;
        }

        List<jp.co.lanvivia.physics.data.QuestionInformation> qList = data.stage.questions;

        // 解放されている問題の数を取得して更新する
        for (int i = 0; i < MENU_ITEM_LATER; i++) {
            // Slots 0 to 9 form the first half and slots 10 to 19 the second. The two clear counts
            // drive different unlock rules below.
            bool isClear = IsClearQuestion (qList [ i ].questionUID);

            if (isClear) {
                clearNum++;
            }
        }

        for (int i = MENU_ITEM_LATER; i < MENU_ITEM_MAX; i++) {
            bool isClear = IsClearQuestion (qList [ i ].questionUID);

            if (isClear) {
                latterClearNum++;
            }
        }

        // The tutorial stage is identified with the same stageUID - 1 scheme as flagIndex.
        int _tutorialIndex = GameData.Composition.tutorial.stage.stageUID - 1;

        // 最初の問題を解いた場合
        if (clearNum > 0 || latterClearNum > 0) {            

            // Reached only once some question in either half is cleared. openCount is the number
            // of first-half clears that opens the second half. specifyOpenCount is the number of
            // second-half clears that opens the next stage, with -1 meaning never.
            int openCount = data.unlockCondition.nextOpenQCount;
            int specifyOpenCount = data.unlockCondition.nextOpenStageCount;
			// The tutorial advances one question at a time. With tutorial.count 3, one clear opens
			// slot 1 and three clears open slot 3. At four clears, the branch below ends the
			// tutorial and unlocks the stages it lists.
			if ( ( (flagIndex == _tutorialIndex) && clearNum <= GameData.Composition.tutorial.count ) ) {
                GameData.SetOpenQuestion (qList [ clearNum ].questionUID);
                GameData.IsTutorial = true;
            }

            // チュートリアル最終日通過時
            if ( ( (flagIndex == _tutorialIndex) && clearNum >= GameData.Composition.tutorial.count + 1 ) ) {
                GameData.IsTutorial = false;
                foreach (StageInformation tData in GameData.Composition.tutorial.unlockStages) {
                    // This runs on every check after the tutorial ends; once those stages' first
                    // questions are open, the repeated calls open nothing.
                    UnlockQuestion (tData.displayedStageName);
                }
            }

            // Stays true unless the one-by-one limit is still holding questions back. While it is
            // false, neither the second half nor the next stage can open.
            bool lastflag = true;


            // 1問ずつ解禁する場合の最大数を設定
            if (data.stage.oneByOneOpenQuestionLimit > 0) {
                // Example with a limit of 5: while fewer than 5 first-half questions are cleared,
                // only the slot at the clear count opens. From 5 clears on, every closed
                // first-half slot opens and NewQuestionAppear becomes 3.
                if (data.stage.oneByOneOpenQuestionLimit > clearNum) {
                    GameData.SetOpenQuestion (qList [ clearNum ].questionUID);

                    lastflag = false;
                }
                else {
                    for (int i = 0; i < MENU_ITEM_LATER; i++) {
                        if (IsOpenQuestion (qList [ i ].questionUID) == true) {
                            continue;
                        }
                        GameData.SetOpenQuestion (qList [ i ].questionUID);

                        // 解禁演出の待機設定
                        GameData.NewQuestionAppear = 3;
                    }
                }
            }
            
            
            // 最初の10問が解かれたら全解放
            if (clearNum >= openCount) {

                // Opens every closed slot from 10 to 19; NewQuestionAppear becomes 1 only if at
                // least one slot actually changed.
                if (lastflag) {
                    bool unlockflag = false;
                    for (int i = MENU_ITEM_LATER; i < MENU_ITEM_MAX; i++) {
                        if (IsOpenQuestion (qList [ i ].questionUID) == true) {
                            continue;
                        }

                        GameData.SetOpenQuestion (qList [ i ].questionUID);
                        unlockflag = true;
                    }

                    if (unlockflag) {
                        // 解禁演出の待機設定
                        GameData.NewQuestionAppear = 1;
                    }
                }
            }

            // 二番目の道解放条件が到達している場合
            if (specifyOpenCount != -1)
			{
				
                // Example with specifyOpenCount 3: the third clear in slots 10 to 19 opens the
                // first openInitUnlockQuestionNum questions of the first next stage, provided its
                // first question is still closed. This requires nextStages to hold at least one
                // entry whenever nextOpenStageCount is not -1.
                if ( ( latterClearNum >= specifyOpenCount ) && !IsOpenQuestion ( nextQList [ 0 ].questionUID ) ) {
                    if ( lastflag )
					{
                            int openNum = data.unlockCondition.nextStages[ 0 ].openInitUnlockQuestionNum; ;
							
                        for ( int i = 0 ; i < openNum; i++ ) {
                            GameData.SetOpenQuestion ( nextQList [ i ].questionUID );
                        }

                        // 道の解放演出の待機設定;
                        GameData.NewQuestionAppear = 2;
						// Recorded as the next stage's stageUID - 1, the same form UnlockQuestion
						// records.
						GameData.NewAppearPageList.Add( nextIndex );

                        // その他の道の解禁条件をチェック
                        if ( data.unlockCondition.nextStages.Count > 1 ) {
							
                            // The remaining next stages go through UnlockQuestion, which also runs
                            // the specify-stage check.
                            for ( int i = 1 ; i < data.unlockCondition.nextStages.Count ; i++ ) {
                                UnlockQuestion ( data.unlockCondition.nextStages [ i ].displayedStageName );
                            }
                        }
					}
                }
            }
        }

    }

	/// <summary>
    /// 新たに問題が解禁した時に呼んでもらう方法
    /// 引数にはstagecompositionのスペルを書く。
    /// </summary>
    public static void UnlockQuestion (string _label) {

        Debug.Log("!!!! UnlockQuestion : "+ _label);
        // 引数のラベル名を普通に見ていてもわからないので、とりあえずデータを引っ張る
        jp.co.lanvivia.physics.data.StageComposition.Data data = GameData.Composition.stageList
            .Where (_sd => _sd.stage.displayedStageName == _label)
            .FirstOrDefault ();

        // A label with no matching stage is ignored and nothing changes.
        if (data == null) {
            return;
        }

        int flagIndex = data.stage.stageUID - 1;

        // 問題解禁演出の有無
        bool appearCheck = false;

        // Opens whichever of the first openInitUnlockQuestionNum questions are still closed;
        // questions already open or cleared are left as they are.
        int count = data.stage.openInitUnlockQuestionNum;
        List<jp.co.lanvivia.physics.data.QuestionInformation> qList = data.stage.questions;

        for (int i = 0; i < count; i++) {
            if (IsOpenQuestion (qList [ i ].questionUID)) {
                continue;
            }

            GameData.SetOpenQuestion (qList [ i ].questionUID);
            appearCheck = true;
        }

        // 更新がないなら演出は抜ける
        if (!appearCheck) {
            // When nothing was newly opened, there is no animation setup and no follow-up unlock
            // check; this is also what ends nested calls from CheckSpecifyStageUnlock.
            return;
        }
        Debug.Log("_flagIndex : "+ flagIndex);

        // May open the second half at once when the stage needs no first-half clears.
        LaterQuestionCheck (flagIndex, data);
        // stageUID 1 (flagIndex 0) gets animation kind 3 and skips both the page list and the
        // specify-stage check. Every other stage is queued for the stage-open animation.
        if (flagIndex != 0) {
            GameData.NewAppearPageList.Add (flagIndex);
            if (NewQuestionAppear != 1) {
                NewQuestionAppear = 2;
            }
            GameData.CheckSpecifyStageUnlock ();
        }
        else {
            GameData.NewQuestionAppear = 3;
        }

        Debug.Log("!!!! UnlockQuestion : "+ NewQuestionAppear);

    }

	private static void LaterQuestionCheck (int _flagIndex, StageComposition.Data _data) {
		// A null entry is ignored.
		if (_data != null) {
			// 10問クリアしたら、後半の全解放を取得する.
			int openCount = _data.unlockCondition.nextOpenQCount;
			// A nextOpenQCount of 0 means the second half needs no first-half clears, so slots 10
			// to 19 open together with the stage.
			if(openCount == 0)
			{
				List<jp.co.lanvivia.physics.data.QuestionInformation> qList = _data.stage.questions;
				for (int i = MENU_ITEM_LATER; i < MENU_ITEM_MAX; i++) {
					if (IsOpenQuestion (qList[i].questionUID) == true) {
						continue;
					}

					GameData.SetOpenQuestion (qList[i].questionUID);
				}
			}
		}
	}

    #region SNS
    
    /// <summary>
    /// SNSステージリストのキャッシュ
    /// </summary>
	private static List<jp.co.lanvivia.physics.data.StageComposition.Data> CacheSnsStageList = new List<jp.co.lanvivia.physics.data.StageComposition.Data>();

	/// <summary>
	/// Incremented by each SNSShareUnlockCheck call that gets past the cache setup; nothing in this
	/// class resets it.
	/// </summary>
	private static int SnsCheckNum = 0;
    #endregion
}
