/*
 * Base behaviour for a physics question scene. It records the starting pose of each tagged rigid
 * body, sizes and places the question caption and its frame, and drives a countdown Animator
 * through two bool flags. It also runs registered callbacks at start, reset and release. Awake
 * finds TextArea; Start fills the body lists, builds the caption from the current question, lays
 * it out and runs the start callbacks last. ResetQuestion and the countdown methods use the
 * Animator found in Start, so Start must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using jp.co.lanvivia.physics.data;

/// <summary>
/// クエスチョン基底
/// </summary>
public class QuestionBase : MonoBehaviour {
    // 各クエストで使う名前
    protected const string INIT_KEY = "Initialize";
    /// <summary>
    /// These are countdown Animator bools. ResetQuestion sets both true, StartCount sets both
    /// false, QuitCount sets only RESET_KEY true, and Start sets INIT_KEY true.
    /// </summary>
    protected const string RESET_KEY = "isReset";
    protected const string END_ANIME_NAME = "game@end";

    // 基底で使う変数
    protected int m_ListNum = 0;                                // 操作する物体の数
    /// <summary>
    /// Start fills the four lists below together, so index i in each refers to the same body, and
    /// m_ListNum is their common length.
    /// </summary>
    protected List<Transform> m_TransList;                      // 各物体の初期ポジション保存リスト
    protected List<Rigidbody2D> m_RigidList;                    // 各物体のボディリスト
    protected List<Vector3> m_DefaultPosList;
    protected List<Quaternion> m_DefaultRotateList;
    protected Transform m_SelfTrans;                            // 自分自身のトランスフォーム
    protected Vector3 m_TextPos = new Vector3(0.5f, 4.5f, -2f);
    protected Color m_Color;                                    // 文字の色
    protected bool m_GameClear = false;                         // ゲームのクリアフラグ
    protected SpriteRenderer m_QuestionText = null;             // 問題文
    /// <summary>
    /// Animator on the object tagged Finish; every countdown method drives it through the two bool
    /// keys.
    /// </summary>
    protected Animator m_ClearCountAnime;                  // クリア前のカウントダウンのスクリプト
    protected TextMesh m_QuestionTextMesh;                      // 問題文テキスト
    private GameObject m_TextArea;                              // 問題文被せ部
    // Delegate Info
    private List<Action> m_ResetDelegate = null;  // リセット時に実行するデリゲートリスト
    private List<Action> m_StartDelegate = null;  // スタート時に実行するデリゲートリスト
    private List<Action> m_ReleaseDelegate = null;  // 終了時に実行するデリゲートリスト


    /// <summary>
    /// The lists exist from construction, so other scripts may register before Start runs; a start
    /// delegate registered after Start has run is never called.
    /// </summary>
    public QuestionBase()
    {
        m_StartDelegate = new List<Action>();
        m_ResetDelegate = new List<Action>();
        m_ReleaseDelegate = new List<Action>();
    }


    /// <summary>
    /// Awake
    /// </summary>
    protected void Awake() {
        // テキストエリアが自分の子じゃないので自分で探す
        if (null == m_TextArea) {
            // An active object named TextArea must exist, since Find returns null otherwise and
            // the next line throws.
            m_TextArea = GameObject.Find("TextArea");
        }
        m_TextArea.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_TextArea.transform.position = Vector3.zero;
    }


    /// <summary>
    /// スタート
    /// </summary>
    protected virtual void Start() {
        //-------------------------
        // 各変数の初期化
        //-------------------------
        m_SelfTrans = this.transform;
        m_TransList = new List<Transform>();
        m_RigidList = new List<Rigidbody2D>();
        m_DefaultPosList = new List<Vector3>();
        m_DefaultRotateList = new List<Quaternion>();

        // question_rootがついているオブジェクトを取得
        GameObject[] rootList = GameObject.FindGameObjectsWithTag("question_root");

        // 取得したオブジェクトから有効なもののみをリストに保存しておく
        m_ListNum = 0;
        // FindGameObjectsWithTag returns only active objects, so inactive tagged objects are never
        // recorded or reset.
        int num = rootList.Length;
        for (int i = 0; i < num; ++i) {
            var trans = rootList[i].transform;
            var rigid = rootList[i].GetComponent<Rigidbody2D>();
            // 場外などに置かれているgameObjectはスルーする
            if (null == rigid) {
                continue;
            }
            // 手前から順番にリストに追加
            m_TransList.Add(trans);
            m_RigidList.Add(rigid);
            // The pose is captured once here, so ResetQuestion returns each body to where it stood
            // when Start ran.
            m_DefaultPosList.Add(trans.position);
            m_DefaultRotateList.Add(trans.rotation);
            ++m_ListNum;
        }

        m_GameClear = false;
        m_Color = new Color(255f, 0f, 108f);

        var textInstance = new GameObject("text");
        textInstance.transform.parent = m_SelfTrans;

        m_QuestionText = textInstance.AddComponent<SpriteRenderer>();

        var gObj = GameObject.FindGameObjectWithTag("Finish");
        m_ClearCountAnime = gObj.GetComponent<Animator>();
        // Initialize stays true, holding the countdown in its initial state until StartCount
        // clears it.
        m_ClearCountAnime.SetBool(INIT_KEY, true);

        var gameObject = GameObject.FindGameObjectWithTag("question_text");
        m_QuestionTextMesh = gameObject.GetComponent<TextMesh>();

        QuestionInformation currentQuestion = SingletonScript<QuestionManagerScript>.Instance.currentQuestion;
        // The caption is a dot, the displayed id, a space and the localized text; id 12 with text
        // Q gives ".12 Q".
        m_QuestionTextMesh.text = "." + currentQuestion.displayedQuestionId + " " + currentQuestion.GetQuestionTextBySystemLanguage();

        var rend = m_QuestionTextMesh.GetComponent<Renderer>();
        rend.sortingOrder = 10;

        // 問題文の改行までの文を探し、一番長いとなりを求める
        TextAlignment textAlignment = TextAlignment.Center;
        string sourceText = m_QuestionTextMesh.text;
        float boundsX = 0;
        float longestX = -999;
        string textList = string.Empty;
        string longestText = string.Empty;
        // Splits the caption at each newline. Each segment is put into the TextMesh in turn, its
        // renderer width is read, and the widest is kept, the later one on a tie. After any
        // newline the alignment stays Left. For "ab\ncdef", "ab" is measured at the newline, and
        // "\ncdef" is measured at the last character.
        for (int i = 0; i < sourceText.Length; i++) {
            if (sourceText[i] == '\n' || i == sourceText.Length - 1) {
                if (sourceText[i] == '\n') {
                    textAlignment = TextAlignment.Left;
                }
                else {
                    // The last character is appended before measuring so the final segment is
                    // complete; the append below adds it again to a segment that is never
                    // measured.
                    textList += sourceText[i];
                }
                m_QuestionTextMesh.alignment = textAlignment;
                m_QuestionTextMesh.text = textList;
                Bounds tmpBounds = m_QuestionTextMesh.GetComponent<Renderer>().bounds;
                boundsX = tmpBounds.size.x;
                if (boundsX >= longestX) {
                    longestX = boundsX;

                    longestText = textList;
                }
                textList = string.Empty;
            }
            // Runs after the reset, so every segment after the first starts with its newline.
            textList += sourceText[i];

        }
        m_QuestionTextMesh.alignment = textAlignment;
        // The widest segment is shown alone so its width can be read; half of it plus 0.3 gives
        // longestDiffTextX, e.g. a 6-unit line gives 3.3.
        m_QuestionTextMesh.text = longestText;
        GameObject textureObject = GameObject.Find("QText");

        Bounds bounds = m_QuestionTextMesh.GetComponent<Renderer>().bounds;
        float longestDiffTextX = bounds.size.x / 2 + 0.3f;

        // 元に戻して画面外に行った場合の倍率を計算
        m_QuestionTextMesh.text = sourceText;
        float diff = 1.0f;
        Bounds defaultBounds = m_QuestionTextMesh.GetComponent<Renderer>().bounds;
        float defaultBoundsX = defaultBounds.size.x;
        // Only captions wider than 11 units are shrunk, down to 11 units. For example, a width
        // of 12.5 gives a scale of 11 / 12.5 = 0.88.
        if (defaultBoundsX > 11.0f) {
            diff = (float)(11.0f / defaultBoundsX);
        }
        // The fit factor scales TextArea on x and y only; the switch below uses the same diff to
        // shrink the frame offset.
        m_TextArea.transform.localScale = new Vector3(diff, diff, 1.0f);

        // 問題文の被せ部の大きさを変える
        SpriteRenderer textureSprite = textureObject.GetComponent<SpriteRenderer>();
        // A white material colour leaves the .color tint below as the only colouring; reading
        // .material gives the renderer its own material instance.
        textureSprite.material.color = Color.white;
        m_QuestionTextMesh.gameObject.GetComponent<Renderer>().material.color = Color.white;
        // もし重力異常の時は枠と文字の色を緑に変更
        if (SingletonScript<GravityManagerScript>.Instance.IsAbnormalGravity) {
            textureSprite.color = Color.green;
            m_QuestionTextMesh.color = Color.green;
        }
        else {
            textureSprite.color = Color.white;
            m_QuestionTextMesh.color = Color.white;
        }
        float textureSpriteWidthHalf = textureSprite.bounds.size.x / 2;

        // Every case sets the frame's x to -(longestDiffTextX * diff) + half the frame width and
        // puts the caption about 0.2 above the frame. With 3.3, 0.88 and a half width of 5, x =
        // -2.904 + 5 = 2.096.
        switch (GameData.QuestionConsecutiveNumbers) {

            // ボタンをベルトの下に置く
            case 95:
            case 97:
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf, -0.2f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(0.3f, 0f, 0f); // 被せ部のポジションから0.3
                break;

            // スタッフロールのさわって動かそう
            case 23:
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf, 3.9f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(0.3f, 4.1f, 0f);
                break;

            // 打ち上げ花火
            case 135:
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf, 0.81f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(0.3f, 1.0f, 0f);
                break;

            // 重力逆さま
            case 162:
                // Frame and caption both move 3.6 left of their default x; the caption goes from
                // 0.3 to -3.3.
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) - 3.6f + textureSpriteWidthHalf, 4.3f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(-3.3f, 4.5f, 0f);
                break;
     
            // 重力異常くん Normal
            case 189:
                // Shifts both 0.17 right of the default; for any language but ja_JP the lines
                // below replace this with a 0.4 shift.
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf + 0.17f, 4.3f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(0.47f, 4.5f, 0f);
                // 海外版の場合の微調整
                if (SystemLanguageManager.GetDeviceLanguage() != "ja_JP") {
                    textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf + 0.4f, 4.3f, 0f);
                    m_QuestionTextMesh.transform.position = new Vector3(0.7f, 4.5f, 0f);
                }
                break;

            // 転がってくるブロック
            case 240:
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf, -0.45f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(0.3f, -0.25f, 0f);
                break;

            default:
                // ブロックを落とそう
                textureObject.transform.position = new Vector3((float)(-longestDiffTextX * diff) + textureSpriteWidthHalf, 4.3f, 0f);
                m_QuestionTextMesh.transform.position = new Vector3(0.3f, 4.5f, 0f);
                break;
        }
        // Set to the origin again, where Awake left it; in this class only its scale changed in
        // between.
        GameObject.Find("TextArea").transform.position = Vector3.zero;

        // Runs last, once the lists, Animator and caption are ready; changing this list from
        // inside a delegate makes foreach throw.
        foreach (var delegateFunction in m_StartDelegate) {
            delegateFunction();
        }
    }

    /// <summary>
    /// アップデート
    /// </summary>
    protected virtual void Update() { }


    /// <summary>
    /// 問題文のポジションを変える
    /// </summary>
    /// <param name="_pos"></param>
    protected void SetQuestionPos(Vector3 _pos) {
        m_TextPos = _pos;
        // Only the caption moves; the frame keeps the position Start gave it.
        m_QuestionTextMesh.transform.position = m_TextPos;
    }

    /// <summary>
    /// クリアしたかどうかを返却
    /// </summary>
    public virtual bool CheckClear() {
        // Stays true after GameClear until the next Start; ResetQuestion does not clear it.
        return m_GameClear;
    }

    /// <summary>
    /// ゲームを初期状態にする
    /// </summary>
    public virtual void ResetQuestion() {
        for (int i = 0; i < m_ListNum; ++i) {
            // 位置、角度を元に戻す
            m_TransList[i].position = m_DefaultPosList[i];
            m_TransList[i].rotation = m_DefaultRotateList[i];

            // 速度やら加速度やらを初期化するため一瞬だけキネマティックにする
            if (false == m_RigidList[i].isKinematic) {
                m_RigidList[i].isKinematic = true;

                m_RigidList[i].velocity = Vector2.zero;
                m_RigidList[i].angularVelocity = 0f;
                m_RigidList[i].Sleep();

                m_RigidList[i].isKinematic = false;
            }

        }
        // カウントダウンを初期状態に戻す
        m_ClearCountAnime.SetBool(INIT_KEY, true);
        // Both flags true return the countdown to its initial state; StartCount clears both.
        m_ClearCountAnime.SetBool(RESET_KEY, true);

        // デリゲートをすべて実行
        for (int i = 0; i < m_ResetDelegate.Count; ++i) {
            m_ResetDelegate[i]();
        }
    }

    /// <summary>
    /// シーンが切り替わった時の処理
    /// </summary>
    public virtual void ReleaseQuestion() {
        // デリゲートをすべて実行
        for (int i = 0; i < m_ReleaseDelegate.Count; ++i) {
            // The lists are kept after running, so a second call runs the same delegates again.
            m_ReleaseDelegate[i]();
        }
    }


    /// <summary>
    /// ゲームをクリア
    /// </summary>
    public void GameClear() {
        m_GameClear = true;
    }

    /// <summary>
    /// カウント開始
    /// </summary>
    public void StartCount() {
        m_ClearCountAnime.SetBool(INIT_KEY, false);
        m_ClearCountAnime.SetBool(RESET_KEY, false);
    }

    /// <summary>
    /// カウントを中止
    /// </summary>
    public void QuitCount() {
        // INIT_KEY keeps its value, so after StartCount it stays false.
        m_ClearCountAnime.SetBool(RESET_KEY, true);
    }

    /// <summary>
    /// カウントが終了しているかどうか
    /// </summary>
    public bool IsCountFinish() {
        // Reads only the current state on layer 0; during a transition into the end state it still
        // reports the earlier state.
        return m_ClearCountAnime.GetCurrentAnimatorStateInfo(0).IsName(END_ANIME_NAME);
    }

    /// <summary>
    /// リセット時に実行するデリゲートに関数を登録
    /// </summary>
    /// <param name="pDelegate"> リセット時に実行する関数 </param>
    public void RegisterResetDelegate(Action pDelegate) {
        // There is no duplicate check; a delegate added twice runs twice.
        m_ResetDelegate.Add(pDelegate);
    }

    /// <summary>
    /// リセット時に実行するデリゲートに登録してある関数を解除
    /// </summary>
    /// <param name="pDelegate"> 解除するリセット時に実行する関数 </param>
    public void UnRegisterResetDelegate(Action pDelegate) {
        int index = m_ResetDelegate.IndexOf(pDelegate);
        // Remove deletes only the first equal delegate, so one added twice needs two calls; a
        // delegate that was never added is ignored.
        if (index > -1)
            m_ResetDelegate.Remove(pDelegate);
    }

    /// <summary>
    /// 開始時に実行するデリゲートに関数を登録
    /// </summary>
    /// <param name="pDelegate"> 開始時に実行する関数 </param>
    public void RegisterStartDelegate(Action pDelegate) {
        m_StartDelegate.Add(pDelegate);
    }

    /// <summary>
    /// 開始時に実行するデリゲートに登録してある関数を解除
    /// </summary>
    /// <param name="pDelegate"> 解除する開始時に実行する関数 </param>
    public void UnRegisterStartDelegate(Action pDelegate) {
        int index = m_StartDelegate.IndexOf(pDelegate);
        if (index > -1)
            m_StartDelegate.Remove(pDelegate);
    }

    /// <summary>
    /// 終了時に実行するデリゲートに関数を登録
    /// </summary>
    /// <param name="pDelegate"> 終了時に実行する関数 </param>
    public void RegisterReleaseDelegate(Action pDelegate) {
        m_ReleaseDelegate.Add(pDelegate);
    }

    /// <summary>
    /// 終了時に実行するデリゲートに登録してある関数を解除
    /// </summary>
    /// <param name="pDelegate"> 解除する終了時に実行する関数 </param>
    public void UnRegisterReleaseDelegate(Action pDelegate) {
        int index = m_ReleaseDelegate.IndexOf(pDelegate);
        if (index > -1)
            m_ReleaseDelegate.Remove(pDelegate);
    }

    /// <summary>
    /// isReceiveがtrueの場合はユーザーからの入力を受け取る良態にする
    /// </summary>
    /// <param name="pIsReceive"> ユーザーからの入力を受け取るかどうか </param>
    public void SetIsReceiveInput(bool pIsReceive) {
        // Inverted: true turns the input manager's invalid mode off, and false turns it on.
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(!pIsReceive);
    }
}
