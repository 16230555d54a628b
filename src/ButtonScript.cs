/*
 * Drives a pressable sprite button. ButtonDown either swaps in the down sprite or tints the
 * renderer, and ButtonReset and ButtonUp restore the default sprite. ButtonUp then acts on
 * m_ButtonLabel: it runs a registered callback, or it forwards to the title or init layer script
 * found by tag. Start captures the default sprite, sometimes borrowing the renderer and down
 * sprite from m_WindowObjectScript, so it has to run before the press methods. A sprite named
 * INVALID_SPRITE_NAME blocks the sprite swaps and stops a release before any dispatch.
 */
using System;
using UnityEngine;

//ボタンごとにスプライトを変えるスクリプト
public class ButtonScript : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Chooses what ButtonUp does. EVENT_CALLBACK_FUNC runs a callback, and labels strictly inside
    /// the title or init ranges go to a layer script. Any other label gets only the visual release.
    /// </summary>
    public ButtonLabel
        m_ButtonLabel;

    /// <summary>
    /// Set in Start or by ChangeDefaultSprite, and restored by ButtonReset and ButtonUp.
    /// </summary>
    private Sprite
        m_DefaultSprite;

    public SpriteRenderer
        m_SpriteRenderer;

    public Sprite
        m_DownSprite;

    public WindowObjectScript
        m_WindowObjectScript;

    /// <summary>
    /// When true, a press tints the renderer with m_ColorTransition and a release sets it back to
    /// white, with no sprite swap; m_CallbackMouseDown is then not run.
    /// </summary>
    [Header("Use Color Transition == true : Valid Parameter")]
    [Space]
    public bool
        m_UseColorTransition = false;

    /// <summary>
    /// A renderer whose current sprite has exactly this name counts as disabled: no swap in
    /// ButtonDown or ButtonReset, and ButtonUp returns before any callback.
    /// </summary>
    private const string
        INVALID_SPRITE_NAME = "stageselect_button_black.png";

    public Color
        m_ColorTransition = Color.white;

    /// <summary>
    /// Used only for EVENT_CALLBACK_FUNC, and it takes priority over m_CallbackParams when both are
    /// set.
    /// </summary>
    private Action m_Callback;

    /// <summary>
    /// The argument handed to m_CallbackParams; it stays null if never assigned.
    /// </summary>
    private string m_Params;

    private Action m_CallbackMouseDown;

    private Action<string> m_CallbackParams;

    #endregion Fields

    /// <summary>
    /// These setters are write-only, and assigning replaces any earlier delegate rather than adding
    /// to it.
    /// </summary>
    public Action Callback
    {
        set { m_Callback = value; }
    }

    public string Params
    {
        set { m_Params = value; }
    }

    public Action CallbackMouseDown
    {
        set { m_CallbackMouseDown = value; }
    }

    public Action<string> CallbackParams
    {
        set { m_CallbackParams = value; }
    }

    /// <summary>
    /// An explicitly assigned renderer wins, and its inspector down sprite is kept. Only without
    /// one does it borrow the window's renderer and down sprite. In both cases the sprite shown now
    /// becomes the default that releases restore.
    /// </summary>
    void Start()
    {
        if (m_SpriteRenderer == null && m_WindowObjectScript != null && m_WindowObjectScript.SR != null)
        {
            m_SpriteRenderer = m_WindowObjectScript.SR;
            m_DefaultSprite = m_SpriteRenderer.sprite;
            m_DownSprite = m_WindowObjectScript.DownSprite;
        }
        else if (m_SpriteRenderer != null)
        {
            m_DefaultSprite = m_SpriteRenderer.sprite;
        }

    }

    //--------------------------------------------------
    //強制的にボタン画像を変えたい時に使う 現状ボタン種類固定時のストーリーメニューで使用
    public void ChangeDefaultSprite(Sprite _us, Sprite _ds)
    {
        // Always takes the renderer from m_WindowObjectScript, overriding any inspector renderer,
        // so that script must be assigned. The new up sprite shows at once.
        m_SpriteRenderer = m_WindowObjectScript.SR;
        m_DefaultSprite = _us;
        m_DownSprite = _ds;
        m_SpriteRenderer.sprite = _us;
    }
    //--------------------------------------------------

    public void SetButtonText(string _text)
    {
        // Without a window there is no text to set, so the call is ignored.
        if (m_WindowObjectScript == null)
        {
            return;
        }
        m_WindowObjectScript.SetButtonText(_text);
    }

    public void ButtonDown()
    {
        if (m_UseColorTransition == true)
        {
            m_SpriteRenderer.color = m_ColorTransition;
        }
        else
        {
            // The down callback fires before the sprite checks, so it runs even when the swap
            // below is skipped.
            if (m_CallbackMouseDown != null)
            {
                m_CallbackMouseDown.Invoke();
            }

            if (m_DownSprite == null)
            {
                return;
            }
            if (m_SpriteRenderer.sprite != null && m_SpriteRenderer.sprite.name == INVALID_SPRITE_NAME)
            {
                return;
            }

            m_SpriteRenderer.sprite = m_DownSprite;
            // Text colour is toggled only when the sprite actually swapped, and ButtonReset or
            // ButtonUp toggles it back.
            if (m_WindowObjectScript != null)
            {
                m_WindowObjectScript.ReverseTextColor();
            }
        }
    }
    public void ButtonReset()
    {
        // Uses the same guards as ButtonDown, so it undoes only a swap ButtonDown could have made.
        // It never fires a callback.
        if (m_DownSprite == null)
        {
            return;
        }
        if (m_SpriteRenderer.sprite != null && m_SpriteRenderer.sprite.name == INVALID_SPRITE_NAME)
        {
            return;
        }

        m_SpriteRenderer.sprite = m_DefaultSprite;
        if (m_WindowObjectScript != null)
        {
            m_WindowObjectScript.ReverseTextColor();
        }
    }

    public void ButtonUp(bool _exec)
    {
        // Both the disabled-sprite check and the _exec check sit inside this null test. With no
        // renderer or no sprite, the release goes on even when _exec is false. A false _exec
        // otherwise leaves the down sprite shown and dispatches nothing.
        if (m_SpriteRenderer != null && m_SpriteRenderer.sprite != null)
        {
            if (m_SpriteRenderer.sprite.name == INVALID_SPRITE_NAME)
            {
                return;
            }
            if (_exec == false)
            {
                return;
            }
        }

        // Colour mode resets to white, not to any stored original colour.
        if (m_UseColorTransition == true)
        {
            m_SpriteRenderer.color = Color.white;
        }
        else
        {
            // Only reversed back when ButtonDown reversed it, that is with a down sprite.
            if (m_WindowObjectScript != null && m_DownSprite != null)
            {
                m_WindowObjectScript.ReverseTextColor();
            }
            if (m_DownSprite != null)
            {
                m_SpriteRenderer.sprite = m_DefaultSprite;
            }
        }

        // Callback buttons return here and never reach the range dispatch below.
        if (m_ButtonLabel == ButtonLabel.EVENT_CALLBACK_FUNC)
        {
            if (m_Callback != null)
            {
                m_Callback.Invoke();
            }
            else if (m_CallbackParams != null)
            {
                m_CallbackParams.Invoke(m_Params);
            }
            return;
        }

        // Both bounds are exclusive. TITLE_LABEL_START is 800 and CONNECT_FAILED_LABEL_START is
        // 900, so labels 801 to 899 go to the title layer (TITLE_START is 804). The CONNECT_FAILED
        // labels 901 and 902 match neither branch.
        if (m_ButtonLabel > ButtonLabel.TITLE_LABEL_START && m_ButtonLabel < ButtonLabel.CONNECT_FAILED_LABEL_START)
        {
            // Looked up by tag on every release, so an object tagged title carrying
            // TitleLayerScript must exist at that moment.
            GameObject title = GameObject.FindGameObjectWithTag("title");
            TitleLayerScript titlescript = title.GetComponent<TitleLayerScript>();
            titlescript.ButtonFunction(m_ButtonLabel);
        }
        else if (m_ButtonLabel > ButtonLabel.INIT_LABEL_START && m_ButtonLabel < ButtonLabel.COLLABO_LABEL_START)
        {
            // Only INIT_UPDATE_YES (1001) and INIT_UPDATE_NO (1002) fall between 1000 and 1100.
            GameObject init = GameObject.FindGameObjectWithTag("init");
            InitLayerScript initscript = init.GetComponent<InitLayerScript>();
            initscript.ButtonFunction(m_ButtonLabel);
        }
    }

    #region Temporary

    /// <summary>
    /// Each group's labels follow its *_LABEL_START marker, with markers spaced 100 apart. RESULT
    /// is the exception, starting 200 after OPT at 400. EVENT_CALLBACK_FUNC is pinned at 9999, so
    /// LABEL_END is 10000.
    /// </summary>
    public enum ButtonLabel
    {
        //メニュー用
        MENU_LABEL_START = 0,
        MENU_BACK,              //戻る

        MENU_NEXT,              //進む

        MENU_MENU,              //メニュー

        MENU_ITEM,              //効果

        MENU_TO_TITLE,          //タイトルへ戻る

        MENU_01,	//ステージ1
        MENU_02,	//ステージ2
        MENU_03,	//ステージ3
        MENU_04,	//ステージ4
        MENU_05,	//ステージ5
        MENU_06,	//ステージ6
        MENU_07,	//ステージ7
        MENU_08,	//ステージ8
        MENU_09,	//ステージ9
        MENU_10,	//ステージ10
        MENU_11,	//ステージ11
        MENU_12,	//ステージ12
        MENU_13,	//ステージ13
        MENU_14,	//ステージ14
        MENU_15,	//ステージ15
        MENU_16,	//ステージ16
        MENU_17,	//ステージ17
        MENU_18,	//ステージ18
        MENU_19,	//ステージ19
        MENU_20,	//ステージ20
        MENU_NAVI,              //ナビ

        MENU_UNLOCK_KEY,        //アンロックしたキーをナビに表示します

        MENU_SHOP_BUTTON,       //ショップボタン

        //ゲーム用
        GAME_LABEL_START = MENU_LABEL_START + 100,
        GAME_RESET,             //リセット

        GAME_EXIT,              //キャンセル

        GAME_NEXT,              //次へ

        GAME_TWEET,             //ツイート

        GAME_LINE,              //LINE

        GAME_HINT,              //ヒント

        //オプション用
        OPT_LABEL_START = GAME_LABEL_START + 100,
        OPT_SOUND,              //サウンドのオン・オフ
        OPT_LANVIVIA_GAME,         //もっと
        OPT_FOLLOW,             //フォロー
        OPT_CLOSE,              //閉じる
        OPT_ITEM,               //アイテム
        OPT_AP,                 //AP回復
        OPT_SEND_FEEDBACK,      //問い合わせ
        OPT_RESTORE,			//途中データ復元
        OPT_OFFICIAL_LINK,      //公式サイト

        OPT_NICONAMA,           //生放送
        OPT_ASSETBUNDLE_DELETE, //アセットバンドル削除
        OPT_PRIVACYPOLICY,      //プライバシーポリシーボタン
        OPT_MIRRATIV,           //ミラティブボタン

        //結果用

        RESULT_LABEL_START = OPT_LABEL_START + 200,
        RESULT_TWEET,           //ツイート
        RESULT_LINE,            //LINE
        RESULT_CLOSE,           //閉じる
        RESULT_FB,              //FB
        RESULT_MORE,            //つづく

        //招待画面用
        INVITE_LABEL_START = RESULT_LABEL_START + 100,
        INVITE_TWEET,           //ツイート
        INVITE_LINE,            //LINE
        INVITE_FB,              //FB
        INVITE_UNLOCK,          //アンロック
        INVITE_INPUT,           //入力
        INVITE_CLOSE,           //閉じる
        INVITE_RESULT_DIALOG,   //取得報酬
        INVITE_RELOAD,          //取得報酬
        INVITE_SEND,            //送信

        //まえかり用
        BALANCE_LABEL_START = INVITE_LABEL_START + 100,
        BALANCE_APP_GET,        //取得
        BALANCE_CLOSE,          //閉じる

        //FB画面用
        FB_LABEL_START = BALANCE_LABEL_START + 100,
        FB_CLOSE,               //閉じる
        FB_THUMB_BUTTON,        //サムネイル取得画面へ遷移

        //タイトル画面用
        TITLE_LABEL_START = FB_LABEL_START + 100,
        TITLE_FB_CONNECT,       //FBコネクト
        TITLE_CLOSE,            //閉じる
        TITLE_INVITE_CODE,      //招待コード入力へ
        TITLE_START,            //スタート
        TITLE_CODE_SEND,        //コードを送信
        TITLE_CODE_INPUT,       //コードを入力
        TITLE_RESULT_DIALOG,    //取得報酬

        //コネクト失敗時の処理
        CONNECT_FAILED_LABEL_START = TITLE_LABEL_START + 100,
        CONNECT_FAILED_RETRY,   //再試行
        CONNECT_FAILED_CANCEL,  //キャンセル

        //Init用
        INIT_LABEL_START = CONNECT_FAILED_LABEL_START + 100,
        INIT_UPDATE_YES,        //Inientでアップデートあり（パックを受け取る前)
        INIT_UPDATE_NO,         //Inientでアップデートなし（尚ゲームに入る前)

        //コラボ招待用
        COLLABO_LABEL_START = INIT_LABEL_START + 100,
        COLLABO_CLOSE,          //閉じる
        COLLABO_SERIAL_INPUT,	//シリアルを入力しよう！
        COLLABO_SERIAL_SEND,	//報酬を受け取る

        //イベント時は9999に合わせてください。ひとまず固定。.
        EVENT_CALLBACK_FUNC = 9999,

        LABEL_END,              //ラベルの終了
    };

    #endregion
}
