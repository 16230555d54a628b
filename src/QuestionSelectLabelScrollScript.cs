/*
 * Slides a ring of stage-name label images vertically in step with the stage-select scroll. At
 * BEGIN_DRAG it stores each label's base position and the view's starting offset once per drag,
 * and every moving state then moves each label from its base by |offset| / 640 label intervals.
 * UpdateTextLabels moves the label at one end to the other end and swaps its sprite, and
 * ExecStopScroll applies the final offset and clears the stored bases for the next drag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class QuestionSelectLabelScrollScript : MonoBehaviour
{
    /// <summary>
    /// Vertical spacing between neighboring labels, and how far a label moves per 640 units of
    /// scroll.
    /// </summary>
    private const float LABEL_INTERVAL = 90f;

    /// <summary>
    /// Public but hidden from the Inspector, so both scroll references have to be assigned from
    /// code before Execute runs.
    /// </summary>
    [HideInInspector]
    public QuestionCustomScrollRect m_CustomScrollRect;
    [HideInInspector]
    public InfiniteScroll m_InifiniteScroll;
    [SerializeField]
    private List<GameObject> m_LabelItems;
    private List<Vector3> m_LabelInitPos;
    /// <summary>
    /// Ring indices of the highest and lowest label; Awake starts them at the first and last list
    /// entries.
    /// </summary>
    private int m_TopIndex, m_BotIndex;

    private float m_InPageLocalY;
    private float m_StartLocalY;
    private int m_StartCenterIndex;
    private int m_PrevCenterIndex;
    /// <summary>
    /// Set while a drag's base positions are stored, so repeated BEGIN_DRAG calls keep the first
    /// baseline until ExecStopScroll clears it.
    /// </summary>
    private bool m_InitScroll;

    private void Awake()
    {
        m_InitScroll = false;
        m_LabelInitPos = new List<Vector3>();
        m_TopIndex = 0;
        m_BotIndex = m_LabelItems.Count - 1;
    }
    
    public void InitializeLabelScroll()
    {
        m_InPageLocalY = m_CustomScrollRect.ViewRect.localPosition.y;
    }

    public void Execute(QuestionCustomScrollRect.ScrollState _state)
    {
        switch (_state)
        {
            case QuestionCustomScrollRect.ScrollState.IDLE:
                
                break;
            //スクロール開始時の初期化
            case QuestionCustomScrollRect.ScrollState.BEGIN_DRAG:
                InitializeLabelScrollParam();
                break;
            //後は処理的に変わらない
            case QuestionCustomScrollRect.ScrollState.END_DRAG:
            case QuestionCustomScrollRect.ScrollState.SMOOTH:
            case QuestionCustomScrollRect.ScrollState.TARGET_SELECT:
            case QuestionCustomScrollRect.ScrollState.DRAG:
            case QuestionCustomScrollRect.ScrollState.TARGET_SCROLL:
                ExecLabelScroll();
                break;
        }
    }

    //ステージ選択画面に入った直後に行う
    public void InitializeLabelScrollParam()
    {
        if (!m_InitScroll)
        {
            InitMovePos();
            m_InitScroll = true;
            m_StartLocalY = m_CustomScrollRect.ViewRect.localPosition.y;
            m_StartCenterIndex = m_CustomScrollRect.GetCenterItemIndex();
            m_PrevCenterIndex = m_StartCenterIndex;
        }
    }

    private void ExecLabelScroll()
    {
        float local_y = m_CustomScrollRect.ViewRect.localPosition.y,
                diff = local_y - m_StartLocalY;

        int index_diff = (int)(diff / 640f);                                    //160 * 4 = 640、4つのアイテムをセンタリングするのに640必要だから
        int current_index = UtilityManagerScript.WrapAround
            (m_StartCenterIndex + index_diff,
            0,
            m_InifiniteScroll.InstanceItemCount);

        // Unlike the background's ratio this is not reduced per step, so it can exceed 1: diff 320
        // gives 0.5 and diff 800 gives 1.25.
        float ratio = (Mathf.Abs(diff)) / 640f;  //0~1の値をもつratioが手に入る
        // A positive offset moves labels up, anything else moves them down.
        int signedness = diff > 0 ? 1 : -1;                                     //差分が0以上なら上にある現在の背景を+させていく

        MoveLabelPosition(ratio, signedness);
    }

    private void MoveLabelPosition( float _ratio, int _direction)
    {
        int count = m_LabelItems.Count;
        int j = 0;
        // Visits each label once starting from m_TopIndex; every label moves relative to its own
        // stored base, so the visiting order does not change the result.
        for (int i = m_TopIndex; i < (m_TopIndex + count); ++i)
        {
            j = UtilityManagerScript.WrapAround(i, 0, count);
            // m_LabelInitPos must already hold one entry per label for this drag, as stored by
            // InitMovePos.
            MovePos(m_LabelItems[j].transform, _direction > 0, _ratio, m_LabelInitPos[j].y, 0);
        }
    }

    private void InitMovePos()
    {
        //LabelItems[0~3]Text位置記憶
        foreach (var log in m_LabelItems)
        {
            // Entries are appended, so the list must be empty beforehand; ExecStopScroll clears it
            // after each drag.
            m_LabelInitPos.Add(log.transform.localPosition);
        }
    }

    private void UpdateInitMovePos()
    {
        int size = m_LabelInitPos.Count;
        for (int i = 0; i < size; i++)
        {
            var pos = m_LabelInitPos[i];
            pos.y += LABEL_INTERVAL;
            m_LabelInitPos[i] = pos;
        }
    }
    
    public void SetTextLabel( string _text, int _index)
    {
        // Loads the whole sprite sheet on every call and takes the first sprite whose name equals
        // _text; if none matches, Array.Find returns null and the image is left without a sprite.
        Sprite[] all = Resources.LoadAll<Sprite>("Sprite/sprite_ui_stage64");
        Sprite sprite = Array.Find<Sprite>(all, (item) => { Debug.Log(item.name); return item.name.Equals(_text); });
        Debug.Log(sprite + " / " + _text);
        m_LabelItems[_index].GetComponent<Image>().sprite = sprite;
    }

    public void UpdateTextLabels( bool _isMoveTop, string _text)
    {
        // With four labels, top 0 and bottom 3: moving up places label 3 one interval above label
        // 0, so top becomes 3 and bottom 2; moving down places label 0 one interval below label 3,
        // so bottom becomes 0 and top 1.
        if (_isMoveTop)     //上昇
        {
            //BotIndexを上部にスライド
            Transform tr = m_LabelItems[m_BotIndex].transform;
            Vector3 localpos = tr.localPosition;
            localpos.y = m_LabelInitPos[m_TopIndex].y + LABEL_INTERVAL;
            tr.localPosition = localpos;
            m_LabelInitPos[m_BotIndex] = tr.localPosition;

            //ラベル書き換え
            SetTextLabel(_text, m_BotIndex);

            //indexをシフト
            m_TopIndex = m_BotIndex;
            m_BotIndex--;
            m_BotIndex = UtilityManagerScript.WrapAround(m_BotIndex, 0, m_LabelItems.Count);
        }
        else                //下降
        {
            //TopIndexを下部にスライド
            Transform tr = m_LabelItems[m_TopIndex].transform;
            Vector3 localpos = tr.localPosition;
            localpos.y = m_LabelInitPos[m_BotIndex].y - LABEL_INTERVAL;
            tr.localPosition = localpos;
            m_LabelInitPos[m_TopIndex] = tr.localPosition;

            //ラベル書き換え
            SetTextLabel(_text, m_TopIndex);

            //indexをシフト
            m_BotIndex = m_TopIndex;
            m_TopIndex++;
            m_TopIndex = UtilityManagerScript.WrapAround(m_TopIndex, 0, m_LabelItems.Count);
        }
    }

    private void MovePos(Transform _trans, bool _isDown, float _ratio, float _defaultPosY, float _defaultPosX)
    {
        Vector3 pos = _trans.localPosition;
        if (_isDown)
        {
            // E.g. base y 100 and ratio 0.5 give 145 when _isDown is true and 55 otherwise.
            pos.y = _defaultPosY + (_ratio * LABEL_INTERVAL);
        }
        else
        {
            pos.y = _defaultPosY - (_ratio * LABEL_INTERVAL);
        }
        _trans.localPosition = pos;
    }

    public void ExecStopScroll()
    {
        float local_y = m_CustomScrollRect.ViewRect.localPosition.y,
                diff = local_y - m_StartLocalY;

        int index_diff = (int)(diff / 640f);                                    //160 * 4 = 640、4つのアイテムをセンタリングするのに640必要だから
        int current_index = UtilityManagerScript.WrapAround
            (m_StartCenterIndex + index_diff,
            0,
            m_InifiniteScroll.InstanceItemCount);

        float ratio = (Mathf.Abs(diff)) / 640f;  //0~1の値をもつratioが手に入る
        int signedness = diff > 0 ? 1 : -1;                                     //差分が0以上なら上にある現在の背景を+させていく

        MoveLabelPosition(ratio, signedness);

        // Clearing the flag and the bases lets the next BEGIN_DRAG capture fresh positions and a
        // fresh starting offset.
        m_InitScroll = false;
        //ラベルの初期値ポジションリセット(次回ビヨーンで更新されるため)
        m_LabelInitPos.Clear();//消す
    }
}
