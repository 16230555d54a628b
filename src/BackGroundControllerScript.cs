/*
 * Crossfades two stacked background images while the stage-select list scrolls, so the centered
 * stage's background blends into its neighbor's. Execute receives each scroll state: BEGIN_DRAG
 * records the starting view position and center index, and every moving state calls
 * CalcPositionDiff, which splits the scroll offset into whole 640-unit steps plus a 0–1 fraction,
 * swaps which image counts as current when the step changes, and loads the current and neighboring
 * sprites. That fraction sets both images' alphas, their square overlays and the arrow color
 * blend. Initialize must run before Execute does anything.
 */
using UnityEngine;
using jp.co.lanvivia.physics.data;
using UnityEngine.UI;
using System;
//ゲームシーンでのgameobjectのBackGroundに付ける
public class BackGroundControllerScript : MonoBehaviour
{
    private              const            string                                  OPTION_BG_PATH    = "Texture/universal/wall";
    private              const            string                                  SHOP_BG_PATH      = "Texture/universal/shop";
    public               Image                                                    m_Front;
    public               Image                                                    m_Back;
    public               QuestionBigBGControllerScript                            m_FrontBlackBGScript;
    public               QuestionBigBGControllerScript                            m_BackBlackBGScript;
    private              bool                                                     m_CrossFaceExec;
    /// <summary>
    /// m_PrevIndex is the center index whose background sits in slot 0; m_StartCenterIndex is the
    /// center index captured at BEGIN_DRAG.
    /// </summary>
    private              int                                                      m_PrevIndex,
                                                                                  m_StartCenterIndex;
    /// <summary>
    /// True from InitializeBackGround until the first CalcPositionDiff call clears it.
    /// </summary>
    private              bool                                                     m_InitBGControll;
    private              float                                                    m_StartLocalY;
    /// <summary>
    /// Slot 0 holds the background being faded out (the current one) and slot 1 the one being faded
    /// in; ChangeBGReference swaps which of m_Front and m_Back fills each slot, and m_Scripts keeps
    /// the same order.
    /// </summary>
    private readonly     Image[]                                                  m_BG                 = new Image[2];
    private readonly     QuestionBigBGControllerScript[]                          m_Scripts            = new QuestionBigBGControllerScript[2];
    private              InfiniteScroll                                           m_InifiniteScroll;
    private              QuestionCustomScrollRect                                 m_ScrollRect;
    private              ArrowColorController                                     m_ArrowController;

    //InifiititeScrollとScrollManagerは先に初期化しておくこと
    //ScrollManagerはInifiniteからインスタンスを参照するせいで、Awakeでインスタンスを反映できないため
    public void                                    Initialize                    (InfiniteScroll _scrollScript, QuestionCustomScrollRect _scrollRect, ArrowColorController _arrowController)
    {
        // InitializeBackGround reads InfiniteScroll's background lists, so the scroll objects have
        // to be stored first.
        m_InifiniteScroll = _scrollScript;
        m_ScrollRect = _scrollRect;
        m_ArrowController = _arrowController;
        InitializeBackGround();
    }

    public void Execute(QuestionCustomScrollRect.ScrollState _state)
    {
        // Nothing happens until Initialize has supplied both scroll objects.
        if (m_InifiniteScroll == null || m_ScrollRect == null) { return; }
        switch (_state)
        {
            case QuestionCustomScrollRect.ScrollState.IDLE:
                //クロスフェードチェック
                if (m_InitBGControll) { return; }   //アイドリング時かつ初期化前かつクロスフェード中なら処理しない
                break;
            //スクロール開始時の初期化
            case QuestionCustomScrollRect.ScrollState.BEGIN_DRAG:
                // Offsets and step counts in CalcPositionDiff are measured from this drag-start
                // position and index.
                m_StartLocalY = m_ScrollRect.ViewRect.localPosition.y;
                m_StartCenterIndex = m_ScrollRect.GetCenterItemIndex();
                break;
            //後は処理的に変わらない
            case QuestionCustomScrollRect.ScrollState.END_DRAG:
            case QuestionCustomScrollRect.ScrollState.SMOOTH:
            case QuestionCustomScrollRect.ScrollState.TARGET_SELECT:
            case QuestionCustomScrollRect.ScrollState.DRAG:
            case QuestionCustomScrollRect.ScrollState.TARGET_SCROLL:
                //背景の操作処理
                //ポジションの差分取得
                float ratio = CalcPositionDiff();

                //ratioから該当info参照
                Color c = m_BG[0].color;
                // Slot 0 fades out as slot 1 fades in and their alphas sum to 1; e.g. ratio 0.25
                // gives 0.75 and 0.25.
                c.a = 1 - ratio;
                m_BG[0].color = c;
                m_Scripts[0].SetSquaresColor(c.a);
                c = m_BG[1].color;
                c.a = ratio;
                m_BG[1].color = c;
                m_Scripts[1].SetSquaresColor(c.a);
                // Arrows blend from the current stage's color toward the incoming stage's by the
                // same ratio.
                m_ArrowController.ArrowColorExec(m_Scripts[0].StageData, m_Scripts[1].StageData, ratio);
                break;
        }
    }

    /// <summary>
    /// Treats whichever image is more opaque as current (ties go to m_Back), snaps it to full alpha
    /// and the other to zero, and rebases m_PrevIndex on the present center item.
    /// </summary>
    public void                                    ViewFrontBG                   ()
    {
        Color front_color = m_Front.color,
              c;
        if (front_color.a > m_Back.color.a)
        {
            //Frontが今見てる背景
            m_BG[0] = m_Front;
            m_BG[1] = m_Back;
            m_Scripts[0] = m_FrontBlackBGScript;
            m_Scripts[1] = m_BackBlackBGScript;
        }
        else
        {
            m_BG[0] = m_Back;
            m_BG[1] = m_Front;
            m_Scripts[0] = m_BackBlackBGScript;
            m_Scripts[1] = m_FrontBlackBGScript;
        }
        m_PrevIndex = m_ScrollRect.GetCenterItemIndex();
        c = m_BG[0].color;
        c.a = 1f;
        m_BG[0].color = c;  //最前面を表示、両でクロスフェードするのは

        m_Scripts[0].SetSquaresColor(c.a);
        c = m_BG[1].color;
        c.a = 0f;
        m_BG[1].color = c;  //最気面は不可視
        m_Scripts[1].SetSquaresColor(c.a);
    }

    //スクロールの位置からアルファ値配分を決める
    private float                                  CalcPositionDiff              ()
    {
        m_InitBGControll = false;                                               //以下の処理中はクロスフェードさせない
        float local_y = m_ScrollRect.ViewRect.localPosition.y,
                diff = local_y - m_StartLocalY;

        // The cast truncates toward zero, so each full 640 units of offset is one step in either
        // direction: diff 800 gives 1, diff -800 gives -1, diff 600 gives 0.
        int index_diff = (int)(diff / 640f);                                    //160 * 4 = 640、4つのアイテムをセンタリングするのに640必要だから
        int current_index = UtilityManagerScript.WrapAround
            (m_StartCenterIndex + index_diff,
            0,
            m_InifiniteScroll.InstanceItemCount);
        // ratio is the leftover inside the current step: diff 800 gives (800 - 640) / 640 = 0.25,
        // and diff -800 gives the same 0.25.
        float ratio = (Mathf.Abs(diff) - Mathf.Abs(index_diff) * 640f) / 640f;  //0~1の値をもつratioが手に入る
        // The sign picks which neighbor becomes the incoming background; an offset of exactly zero
        // counts as negative.
        int signedness = diff > 0 ? 1 : -1;                                     //差分が0以上なら上にある現在の背景を+させていく

        //該当indexが前回indexと一致しないなら現在参照中のFront、Backを変更
        if (m_PrevIndex != current_index)
        {
            // Crossing into a new step makes the previously incoming image the current one, so
            // with ratio restarting near 0 its alpha stays near 1 without a jump.
            ChangeBGReference();

            m_PrevIndex = current_index;
        }
        //このターンのループ開始位置と差分を使って背景変更
        ChangeBGSprite(current_index, signedness);

        return ratio;
    }

    //現在参照中の背景オブジェクトを入れ替える。ScrollRect内ではm_BG[0]は現在の背景、m_BG[1]は次の背景
    private void                                   ChangeBGReference             ()
    {
        //現在参照してる背景がFrontならBack参照
        if (m_BG[0] == m_Front)
        {
            m_BG[0] = m_Back;
            m_BG[1] = m_Front;
            m_Scripts[0] = m_BackBlackBGScript;
            m_Scripts[1] = m_FrontBlackBGScript;
        }
        else
        {
            m_BG[0] = m_Front;
            m_BG[1] = m_Back;
            m_Scripts[0] = m_FrontBlackBGScript;
            m_Scripts[1] = m_BackBlackBGScript;
        }
    }

    //クロスフェード対象をセットする
    private void                                   ChangeBGSprite                (int _index, int _sum)
    {
        // With no background images there is nothing to assign, so the sprites stay as they are.
        if (m_InifiniteScroll.BackGroundImageDoc.Count <= 0) { return; }

        // The incoming background is the item one step away in the scroll direction, passed
        // through WrapAround over InstanceItemCount.
        int target = UtilityManagerScript.WrapAround(_index + _sum, 0, m_InifiniteScroll.InstanceItemCount);
        // The as casts give null when an asset is not a Sprite, leaving that image without a
        // sprite.
        m_BG[0].sprite = m_InifiniteScroll.BackGroundImageDoc[_index].Asset as Sprite;
        m_BG[1].sprite = m_InifiniteScroll.BackGroundImageDoc[target].Asset as Sprite;
        m_Scripts[0].SetBlackSquares(m_InifiniteScroll.BackGroundStageDoc[_index]);
        m_Scripts[1].SetBlackSquares(m_InifiniteScroll.BackGroundStageDoc[target]);
    }

    //初期化
    private void                                   InitializeBackGround          ()
    {
        // Resets drag state so a later Execute works from index 0 and offset 0 until BEGIN_DRAG
        // records real values.
        m_InitBGControll = true;
        m_CrossFaceExec = true;
        m_PrevIndex = 0;
        m_StartLocalY = 0;
        m_StartCenterIndex = 0;
        
        if (m_InifiniteScroll.BackGroundImageDoc.Count <= 0)                                   //リソースがなければ真っ暗に
        {
            m_Front.sprite = null;
            m_Front.color = Color.black;
            m_Back.sprite = null;
            m_Back.color = Color.black;
            return;
        }

        SetBackGroundImage(m_InifiniteScroll.BackGroundImageDoc[0].Asset as Sprite);

        Resources.UnloadUnusedAssets();//CreateItemsで紐解いたAssetInformationを解放.
    }

    //最初の1枚を表示する
    private void                                   SetBackGroundImage            (Sprite _sprite)
    {
        // Front always starts as the current slot, regardless of earlier swaps.
        m_BG[0] = m_Front;
        m_BG[1] = m_Back;
        m_Scripts[0] = m_FrontBlackBGScript;
        m_Scripts[1] = m_BackBlackBGScript;

        // White keeps the sprites' own colors; afterwards only alpha is changed, hiding the back
        // image and fully showing the front one.
        m_BG[0].color = Color.white;
        m_BG[1].color = Color.white;

        m_BG[0].sprite = _sprite;
        m_Scripts[0].SetBlackSquares(m_InifiniteScroll.BackGroundStageDoc[0]);

        Color c = m_BG[1].color;
        c.a = 0f;
        m_BG[1].color = c;
        m_BG[1].gameObject.SetActive(true);
        m_Scripts[1].SetSquaresColor(c.a);

        c = m_BG[0].color;
        c.a = 1f;
        m_BG[0].color = c;
        m_BG[0].gameObject.SetActive(true);  //最前面を表示、両方に処理をいれたところでクロスフェードはおきないよ
        m_Scripts[0].SetSquaresColor(c.a);
        // Value 1 sets the arrows to the front (first) stage's color; if the back script has no
        // stage data yet, ArrowColorExec uses that color directly.
        m_ArrowController.ArrowColorExec(m_Scripts[1].StageData, m_Scripts[0].StageData, 1f);
    }

    //最後
    public void                                    BGDispose                     ()
    {
        // Drops both sprite references; colors and slot assignments are left unchanged.
        m_Front.sprite = null;
        m_Back.sprite = null;
    }
}
