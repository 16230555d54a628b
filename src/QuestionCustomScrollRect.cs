/// <summary>
/// Extends Unity's ScrollRect into a vertical list of pages that snaps to 640-unit steps. The drag
/// overrides move a ScrollState value forward, and LateUpdate advances it each frame. After a drag,
/// GetScrollIndex picks the nearest page and ViewRect eases toward it. On arrival the page is
/// written to GameData.PlayStageIndex, the stop callback fires and the state returns to IDLE. The
/// top and bottom buttons take a separate TARGET_SCROLL path through StartTargetScroll. The label
/// and background scripts get the current state every frame, and InputManagerScript input is
/// switched off while an automatic move runs and back on when it lands.
/// </summary>
public class QuestionCustomScrollRect : UnityEngine.UI.ScrollRect
{
    public enum ScrollState
    {
        IDLE = 0,
        INITIAL_DRAG,
        BEGIN_DRAG,
        END_DRAG,
        SMOOTH,
        TARGET_SELECT,
        DRAG,
        TARGET_SCROLL,
        UNKNOWN
    }
    /// <summary>
    /// Height of one page in local units; page n sits at y = n * 640 + DEFAULT_VIEW_POS_Y.
    /// </summary>
    public const float PAGE_HEIGHT = 640;
    /// <summary>
    /// Y position of page 0, so ScrollRectY(0) is 90 and ScrollRectY(2) is 1370.
    /// </summary>
    public const float DEFAULT_VIEW_POS_Y = 90;
    /// <summary>
    /// Bias used by GetScrollIndex so that moving roughly a tenth of a page away from a page, in
    /// either direction, is enough to snap to the neighbour in that direction.
    /// </summary>
    public const float PAGE_WAIGHT = 0.9f;

    private System.Action m_ScrollStopCallback;

    // 親の無限スクロール
    private InfiniteScroll m_ScrollScript;

    /// <summary>
    /// Current step of the state machine; set by the drag overrides, SetSmooth and
    /// StartTargetScroll, and advanced in LateUpdate.
    /// </summary>
    private ScrollState m_ScrollState;

    /// <summary>
    /// Page count used as the upper bound when the target page index is wrapped.
    /// </summary>
    public int VerticalPage { get; set; }
    /// <summary>
    /// Lerp rate per second for the SMOOTH step; larger values close the gap faster.
    /// </summary>
    public float Smooth { get; set; }

    [UnityEngine.HideInInspector]
    public QuestionSelectLabelScrollScript m_LabelScrollScript;

    /// <summary>
    /// Page to write to GameData.PlayStageIndex when a scroll finishes; -1 means none is pending.
    /// </summary>
    private int m_TargetPage;
    public UnityEngine.Vector3 TargetPosition { get; set; }
    public UnityEngine.RectTransform ViewRect { get; set; }

    private BackGroundControllerScript m_BGCS;

    /// <summary>
    /// Page offset added to the snapped scroll index to get the stage page in FindSnapPosition.
    /// </summary>
    public int DiffScrollIndex { get; set; }

    /// <summary>
    /// ViewRect position at drag start; GetScrollIndex compares it with the current position to
    /// find the drag direction.
    /// </summary>
    private UnityEngine.Vector3 m_StartPos;

    public System.Action OnScrollStopCallback { set { m_ScrollStopCallback = value; } }

    public InfiniteScroll ScrollScript { set { m_ScrollScript = value; } }

    public ScrollState State { get { return m_ScrollState; } }

    public BackGroundControllerScript BGCS { set { m_BGCS = value; } }


    /// <summary>
    /// Only SMOOTH rejects input here; every other state, TARGET_SCROLL included, lets drag and
    /// wheel events through.
    /// </summary>
    private bool IsScroll(ScrollState _state)
    {
        switch (_state)
        {
            case ScrollState.SMOOTH:
                return false;
        }
        return true;
    }

    protected override void Start()
    {
        base.Start();
        m_ScrollState = ScrollState.IDLE;
    }

    /// <summary>
    /// Runs the state machine once per frame after ScrollRect's own movement, so each state lasts
    /// at least one frame.
    /// </summary>
    protected override void LateUpdate()
    {
        // While the global lock is set, neither ScrollRect's movement nor the state machine runs.
        if (GameData.IsScrollLock)
        {
            return;
        }

        base.LateUpdate();

        // The label and background scripts see the state before this frame's transition below.
        if (m_LabelScrollScript != null)
        {
            m_LabelScrollScript.Execute(m_ScrollState);
        }

        if (m_BGCS != null)
        {
            m_BGCS.Execute(m_ScrollState);
        }

        switch (m_ScrollState)
        {
            case ScrollState.IDLE:
                TargetPosition = UnityEngine.Vector3.zero;
                break;
            case ScrollState.BEGIN_DRAG:
                m_ScrollState = ScrollState.DRAG;
                break;
            case ScrollState.DRAG:
                break;
            case ScrollState.END_DRAG:
                m_ScrollState = ScrollState.TARGET_SELECT;
                break;
            // The drag has ended: pick the nearest page and hand control to the easing step, with
            // input blocked until it lands.
            case ScrollState.TARGET_SELECT:
                TargetPosition = this.FindSnapPosition();
                m_ScrollState = ScrollState.SMOOTH;
                SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
                break;
            case ScrollState.SMOOTH:
                // Each frame covers Smooth * deltaTime of the remaining gap, so the motion slows
                // as it nears the target; with Smooth 7 at 60 fps about 12% of the gap closes per
                // frame.
                this.ViewRect.localPosition = UnityEngine.Vector3.Lerp(this.ViewRect.localPosition, TargetPosition, Smooth * UnityEngine.Time.deltaTime);
                // Within 5 units the view is placed exactly on the target, so the lerp never has
                // to converge fully.
                if (UnityEngine.Vector3.Distance(this.ViewRect.localPosition, TargetPosition) <= 5f)
                {
                    this.ViewRect.localPosition = this.TargetPosition;
                    if (m_TargetPage != -1)
                    {
                        GameData.PlayStageIndex = m_TargetPage;
                        m_TargetPage = -1;
                    }
                    if (m_ScrollStopCallback != null)
                    {
                        m_ScrollStopCallback();
                    }
                    // StopMovement zeroes ScrollRect's velocity, so inertia does not push the view
                    // off the snapped position.
                    StopMovement();
                    m_ScrollState = ScrollState.IDLE;
                    m_LabelScrollScript.ExecStopScroll();

                    m_BGCS.ViewFrontBG();
                    SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
                }
                break;
            case ScrollState.TARGET_SCROLL:
                // A button-driven scroll eases at a fixed rate of 7 instead of Smooth.
                this.ViewRect.localPosition = UnityEngine.Vector3.Lerp(this.ViewRect.localPosition, TargetPosition, 7f * UnityEngine.Time.deltaTime);
                if (UnityEngine.Vector3.Distance(this.ViewRect.localPosition, TargetPosition) <= 5f)
                {
                    Debug.Log(" *** Reset");

                    this.ViewRect.localPosition = this.TargetPosition;
                    if (m_TargetPage != -1)
                    {
                        GameData.PlayStageIndex = m_TargetPage;
                        m_TargetPage = -1;
                    }
                    if (m_ScrollStopCallback != null)
                    {
                        m_ScrollStopCallback();
                    }
                    StopMovement();
                    m_ScrollState = ScrollState.IDLE;

                    // スクロールと一緒にインタラクションは変更している
                    GameData.NewQuestionAppear = 0;
                    SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
                    // If more newly opened pages are queued, NewQuestionAppear becomes 2;
                    // otherwise it stays 0, which the page buttons require before they act.
                    if (GameData.NewAppearPageList.Count > 0)
                    {
                        GameData.NewQuestionAppear = 2;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only an IDLE scroller may arm a drag; during snapping or a button scroll the press is
    /// ignored and ScrollRect never sees it.
    /// </summary>
    public override void OnInitializePotentialDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (GameData.IsScrollLock)
        {
            return;
        }

        if (m_ScrollState != ScrollState.IDLE)
        {
            // ドラッグスタンバイOFF
            return;
        }

        if (IsScroll(m_ScrollState) == false)
        {
            return;
        }
        m_ScrollState = ScrollState.INITIAL_DRAG;
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData _eventData)
    {
        if (GameData.IsScrollLock)
        {
            return;
        }

        if (IsScroll(m_ScrollState) == false)
        {
            return;
        }
        // The start position feeds the direction test in GetScrollIndex.
        m_ScrollState = ScrollState.BEGIN_DRAG;
        m_StartPos = this.ViewRect.localPosition;
        base.OnBeginDrag(_eventData);
    }

    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (GameData.IsScrollLock)
        {
            return;
        }

        if (IsScroll(m_ScrollState) == false)
        {
            return;
        }
        base.OnDrag(eventData);
    }

    public override void OnScroll(UnityEngine.EventSystems.PointerEventData data)
    {
        if (GameData.IsScrollLock)
        {
            return;
        }

        if (IsScroll(m_ScrollState) == false)
        {
            return;
        }
        base.OnScroll(data);
    }

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData _eventData)
    {
        if (GameData.IsScrollLock)
        {
            return;
        }

        if (IsScroll(m_ScrollState) == false)
        {
            return;
        }
        // Goes straight to TARGET_SELECT so that the next LateUpdate computes the snap target.
        m_ScrollState = ScrollState.TARGET_SELECT;
        base.OnEndDrag(_eventData);
    }

    /// <summary>
    /// The snap target keeps x and takes the y of the page under the view. The wrapped stage page
    /// is stored for when the move ends, and the infinite scroll is told which list index is now
    /// centred.
    /// </summary>
    private UnityEngine.Vector3 FindSnapPosition()
    {
        UnityEngine.Vector3 tagetPos = UnityEngine.Vector3.zero;
        tagetPos.x = ViewRect.localPosition.x;

        int scrollIndex = GetScrollIndex();
        int targetIdx = scrollIndex + DiffScrollIndex;

        m_TargetPage = UtilityManagerScript.WrapAround(targetIdx, 0, VerticalPage);
        m_ScrollScript.ListCenterIdx = scrollIndex;
        tagetPos.y = ScrollRectY(scrollIndex);

        return tagetPos;
    }


    /// <summary>
    /// Converts ViewRect's y into a page index, biased toward the drag direction. For example, with
    /// a start of 90 and a current y of 160: sign +1, direction -1 and weight 0.9 give (160 + 576 -
    /// 90) / 639 = 1.01, so page 1. Ending at 140 instead gives 626 / 639, which truncates to page
    /// 0.
    /// </summary>
    public int GetScrollIndex()
    {
        UnityEngine.Vector3 _now = ViewRect.localPosition;
        float _sign = UnityEngine.Mathf.Sign(_now.y);
        Debug.Log("SIGN      : " + _sign);

        Debug.Log("START_POS : " + m_StartPos.y);
        Debug.Log("NOW_POS   : " + this.ViewRect.localPosition.y);
        Debug.Log("DIFF_POS  : " + (m_StartPos.y - ViewRect.localPosition.y));

        // Mathf.Sign returns 1 for zero, so a view that has not moved counts as a positive
        // direction.
        float _direction = UnityEngine.Mathf.Sign(m_StartPos.y - this.ViewRect.localPosition.y);
        Debug.Log("DIFF POS  : " + _direction);

        float _sizeWaight = 0;
        // For negative y the weights swap and the offset is subtracted, mirroring the rule below
        // zero; the int cast truncates toward zero.
        if (_sign < 0)
        {
            _sizeWaight = _direction > 0 ? PAGE_WAIGHT : (1f - PAGE_WAIGHT);
        }
        else
        {
            _sizeWaight = _direction > 0 ? (1f - PAGE_WAIGHT) : PAGE_WAIGHT;
        }

        return (int)((ViewRect.localPosition.y + ((PAGE_HEIGHT * _sizeWaight) * _sign) - DEFAULT_VIEW_POS_Y) / 639);
    }

    /// <summary>
    /// The same page index, wrapped into the range of instantiated list items.
    /// </summary>
    public int GetCenterItemIndex()
    {
        int _index = GetScrollIndex();
        return UtilityManagerScript.WrapAround(_index, 0, m_ScrollScript.InstanceItemCount);
    }

    /// <summary>
    /// Jumps the view to a page at once, without animation, and resets the state machine to IDLE
    /// with Smooth 7.
    /// </summary>
    public void SetScrollIndex(int _index)
    {
        UnityEngine.Vector3 _next = UnityEngine.Vector3.zero;
        _next.x = ViewRect.localPosition.x;
        _next.y = ScrollRectY(_index);
        ViewRect.localPosition = _next;

        SetSmooth(7f);
    }

    public float ScrollRectY(int _index)
    {
        float posY = 0;

        posY = _index * PAGE_HEIGHT + DEFAULT_VIEW_POS_Y;

        return posY;
    }

    /// <summary>
    /// スムーズモード設定
    /// </summary>
    /// <param name="_vel"></param>
    public void SetSmooth(float _vel)
    {
        // Clears any pending target and page, so a later stop does not overwrite PlayStageIndex.
        TargetPosition = UnityEngine.Vector3.zero;
        Smooth = _vel;
        m_TargetPage = -1;

        m_ScrollState = ScrollState.IDLE;
    }

    /// <summary>
    /// ターゲットページ移行
    /// </summary>
    /// <param name="_targetPage"></param>
    /// <param name="_diffScrollIndex"></param>
    public void StartTargetScroll(int _targetPage, int _diffScrollIndex)
    {
        if (m_ScrollState == ScrollState.TARGET_SCROLL)
        {
            return;
        }

        if (m_LabelScrollScript != null)
        {
            m_LabelScrollScript.InitializeLabelScrollParam();
        }

        int scrollIndex = GetScrollIndex();

        UnityEngine.Vector3 tagetPos = UnityEngine.Vector3.zero;
        tagetPos.x = ViewRect.localPosition.x;
        tagetPos.y = ScrollRectY(scrollIndex + _diffScrollIndex);
        m_ScrollScript.ListCenterIdx = scrollIndex + _diffScrollIndex;

        TargetPosition = tagetPos;
        m_TargetPage = _targetPage;

        // With an offset of zero the target is recorded, but the state is left unchanged and input
        // stays enabled.
        if (_diffScrollIndex != 0)
        {
            SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
            m_ScrollState = ScrollState.TARGET_SCROLL;

        }
    }

    /// <summary>
    /// 上ページへ
    /// </summary>
    public void OnPressScrollTop()
    {
        // Ignored unless the scroller is IDLE and no new-question appearance is in progress, so
        // presses cannot stack.
        if (m_ScrollState != ScrollState.IDLE)
        {
            return;
        }
        if (GameData.NewQuestionAppear != 0)
        {
            return;
        }
        // PlayStageIndex is decremented here and overwritten with the wrapped target when the
        // scroll lands.
        int targetPage = UtilityManagerScript.WrapAround(--GameData.PlayStageIndex, 0, VerticalPage);
        StartTargetScroll(targetPage, -1);
    }

    /// <summary>
    /// 下ページへ移行
    /// </summary>
    public void OnPressScrollBottom()
    {
        if (m_ScrollState != ScrollState.IDLE)
        {
            return;
        }
        if (GameData.NewQuestionAppear != 0)
        {
            return;
        }
        // Mirror of OnPressScrollTop: one page forward.
        int targetPage = UtilityManagerScript.WrapAround(++GameData.PlayStageIndex, 0, VerticalPage);
        StartTargetScroll(targetPage, 1);
    }
}
