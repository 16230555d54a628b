/*
 * Shows a dialog that cycles through four hint sprites at a fixed interval and, on a button click,
 * plays a close animation, destroys the dialog's top-level object and invokes a registered
 * callback. Awake takes the sprite assets from the asset manager into a list that Update reads and
 * OnDestroy releases. OnButtonClick stores the button parameter, and the coroutine reads it once
 * the animation ends. RegisterButtonAction should be called before a click's animation completes,
 * since the coroutine invokes the stored callbacks.
 */
using jp.co.zenvelia.resman.res;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HintMovieDialogScript : MonoBehaviour
{
    [SerializeField] private Image m_HintImage = null;  // 遊びかたイメージ
    [SerializeField] private Animator m_AnimatorScript = null;  // アニメーションスクリプト
    [SerializeField] private Text m_DialogTitle = null; // ダイアログタイトル
    [SerializeField] private Text m_DialogTopMsg = null;    // ダイアログ上部テキスト
    [SerializeField] private Text m_DialogBotMsg = null;    // ダイアログ下部テキスト

    private UnityAction m_YesAction = null;
    private UnityAction m_NoAction = null;

    /// <summary>
    /// Hashed once so that Play can take the state by hash.
    /// </summary>
    private readonly int hashClose = Animator.StringToHash("close"); // クローズアニメーションハッシュ

    /// <summary>
    /// Seconds between sprite changes; it is public, so it can be set from the Inspector.
    /// </summary>
    public float IMAGE_SWAP_TIME = 1.0f;

    private List<GameAsset> m_HintSpriteList = null;
    private int m_HintSpriteIndex = 0;
    private float m_ExecTime = 0f;

    private Transform m_RootObject = null;
    private string m_ButtonParam = null;

    private void Awake()
    {
        // 初期設定
        m_HintSpriteList = new List<GameAsset>();

        // AssetLoadManager取得
        AssetLoadManager manager = AssetLoadManager.Instance;

        // 遊びかた画像取得
        AssetInformation  assetInfo = SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.Hint_Anime_1);
        // The order of adding is the display order, and index 0 is shown first by the
        // SetHintSprite call below.
        m_HintSpriteList.Add(manager.GetAsset(assetInfo));
        assetInfo = SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.Hint_Anime_2);
        m_HintSpriteList.Add(manager.GetAsset(assetInfo));
        assetInfo = SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.Hint_Anime_3);
        m_HintSpriteList.Add(manager.GetAsset(assetInfo));
        assetInfo = SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.Hint_Anime_4);
        m_HintSpriteList.Add(manager.GetAsset(assetInfo));

        // カウント初期化
        m_HintSpriteIndex = 0;
        m_ExecTime = 0f;

        // ダイアログテキスト設定
        m_DialogTitle.text = SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.HINT_DIALOG_TITLE);
        m_DialogTopMsg.text = SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.HINT_DIALOG_MSG01);
        m_DialogBotMsg.text = SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.HINT_DIALOG_MSG02);

        // 最初のスプライト設定
        SetHintSprite();

        // ルートオブジェクト検索
        SearchRootObject(this.transform);
    }

    /// <summary>
    /// Releases each asset reference taken in Awake, then empties the list.
    /// </summary>
    private void OnDestroy()
    {
        // AssetLoadManager取得
        AssetLoadManager manager = AssetLoadManager.Instance;

        // アセットリリース
        foreach (GameAsset _info in m_HintSpriteList)
        {
            manager.ReleaseAssetRef(_info);
        }

        m_HintSpriteList.Clear();
    }

    /// <summary>
    /// ルートオブジェクトを探索
    /// </summary>
    private void SearchRootObject(Transform _search)
    {
        // Climbs parent links until it reaches a transform without a parent; for example, Image
        // under Panel under Canvas gives Canvas as the root.
        if (_search.parent == null)
        {
            m_RootObject = _search;
            return;
        }
        else
        {
            SearchRootObject(_search.parent);
        }
    }

    /// <summary>
    /// ボタンクリック通知用
    /// </summary>
    /// <param name="_param">ボタンに設定されたパラメータ名</param>
    public void OnButtonClick(string _param)
    {
        SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);

        // Kept in a field because the coroutine reads it only after the close animation has
        // finished.
        m_ButtonParam = _param;

        StartCoroutine("CloseAnimationWait");
    }

    /// <summary>
    /// CloseAnimationWait
    /// </summary>
    /// <returns></returns>
    IEnumerator CloseAnimationWait()
    {
        // Input stays disabled for the whole close animation and is enabled again before the
        // callback runs.
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

        m_AnimatorScript.Play(hashClose);

        // Waits one frame so that the Animator reports the close state before its hash is
        // recorded.
        yield return null;

        int layerNo = 0;
        var state = m_AnimatorScript.GetCurrentAnimatorStateInfo(layerNo);
        // The loop ends when the layer moves to another state or this one reaches a normalized
        // time of 1.
        int lastNameHash = state.fullPathHash;
        while (IsAnimationWait(layerNo, lastNameHash)) yield return null;

        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

        // Only "yes" runs the yes callback; "no" and any other value fall through to destroying
        // the root and the no callback.
        switch (m_ButtonParam)
        {
            case "yes":
                // The root is destroyed before the callback runs, and yield break keeps the no
                // path from running as well.
                Destroy(m_RootObject.gameObject);
                m_YesAction();
                yield break;

            case "no":
                break;
        }

        // あけたやつを閉じる
        Destroy(m_RootObject.gameObject);
        m_NoAction();
    }

    /// <summary>
    /// アニメ待ち
    /// </summary>
    /// <param name="layerNo"></param>
    /// <param name="lastHash"></param>
    /// <returns></returns>
    private bool IsAnimationWait(int layerNo, int lastHash)
    {
        var state = m_AnimatorScript.GetCurrentAnimatorStateInfo(layerNo);
        // For example, a normalized time of 0.6 in the same state keeps waiting, while 1.0 or a
        // changed hash stops it.
        return ((state.fullPathHash == lastHash) && state.normalizedTime < 1f);
    }

    /// <summary>
    /// ボタン押下時の動作登録用
    /// </summary>
    /// <param name="_yes">はいボタンの閉じる動作</param>
    /// <param name="_no">いいえボタンの閉じる動作</param>
    public void RegisterButtonAction(UnityAction _yes, UnityAction _no)
    {
        m_YesAction = _yes;
        m_NoAction = _no;
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // カウント加算
        m_ExecTime += Time.deltaTime;

        // 時間経過していない場合はスキップ
        if (m_ExecTime < IMAGE_SWAP_TIME) return;

        // カウントクリア
        m_ExecTime = 0f;

        // スプライト番号加算（最大値を超えたら０に戻す）
        m_HintSpriteIndex++;
        // With four sprites the index runs 0, 1, 2, 3, 0. The timer above is reset to zero, so
        // time past the interval is dropped.
        if (m_HintSpriteIndex >= m_HintSpriteList.Count)
        {
            m_HintSpriteIndex = 0;
        }

        // スプライト設定
        SetHintSprite();
    }

    /// <summary>
    /// ヒントスプライト設定
    /// </summary>
    void SetHintSprite()
    {
        // スプライト設定
        m_HintImage.sprite = m_HintSpriteList[m_HintSpriteIndex].Asset as Sprite;
    }
}
