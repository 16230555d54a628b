/// <summary>
/// Detects when an object with targetTag passes all the way through a gate made of an area collider
/// plus head and tail colliders, and then raises onThroghEvents. Start hooks two actions onto each
/// collider's EventTarget. The first action records whether head or tail was touched first. The
/// second appends the collider's type to a hit log and tests that log with IsThrough. An AREA hit
/// through the second action ends a pass: after the test, the log is cleared and the first entry
/// goes back to AREA. A QuestionBase reset clears the same state and ignores hits for a short count
/// of frames.
/// </summary>
public class ThroughJudgeElement : UnityEngine.MonoBehaviour {
    public UnityEngine.Collider2D area;
    public UnityEngine.Collider2D head;
    public UnityEngine.Collider2D tail;
    public string targetTag;
    private EventTarget mAreaEvent;
    private EventTarget mHeadEvent;
    private EventTarget mTailEvent;
    /// <summary>
    /// HEAD or TAIL once the tagged object first touches one of them. AREA means no side has been
    /// touched yet.
    /// </summary>
    private ThroughJudgeElement.ColliderType mFirstEntry;
    private System.Collections.Generic.List<ThroughJudgeElement.ColliderType> mHittedLog;
    private System.Action mOnThrough;
    /// <summary>
    /// -1 means hits are counted. A reset sets it to 1 and Update lowers it once per frame, so hits
    /// are ignored until the second Update after the reset.
    /// </summary>
    private int mResetCounter;
    public ThroughJudgeElement() {
        this.mResetCounter = -1;
        this.mHittedLog = new System.Collections.Generic.List<ThroughJudgeElement.ColliderType>();
        // Starts with an empty handler so mOnThrough can be invoked without a null check, even
        // when no one has subscribed.
        this.mOnThrough += new System.Action(
           delegate() {
             return;
           });
        this.mFirstEntry = ThroughJudgeElement.ColliderType.AREA;
    }
    public event System.Action onThroghEvents {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add {
            this.mOnThrough += value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove {
            this.mOnThrough -= value;
        }
    }
    private void Start() {
        // The order must match ColliderType, because _type is derived from the index: 0 is AREA, 1
        // is HEAD and 2 is TAIL.
        EventTarget[] eventTargets = new EventTarget[] { this.area.gameObject.GetComponent<EventTarget>(), this.head.gameObject.GetComponent<EventTarget>(), this.tail.gameObject.GetComponent<EventTarget>()};
    int index =0;
        for (; index < eventTargets.Length; index++) {
        EventTarget eventTarget = eventTargets[index];
        ThroughJudgeElement.ColliderType _type = (ThroughJudgeElement.ColliderType) (int) System.Enum.ToObject(typeof(ThroughJudgeElement.ColliderType), index);
            eventTarget.AddOnHitAction(new System.Action<UnityEngine.Collider2D>(
                delegate(UnityEngine.Collider2D pCollider) {
                    // Records only HEAD or TAIL, only for the target tag, and only while no side
                    // has been recorded yet.
                    if (_type == ThroughJudgeElement.ColliderType.AREA || !pCollider.gameObject.tag.Equals(this.targetTag) || this.mFirstEntry != ThroughJudgeElement.ColliderType.AREA) {
                        return;
                    }
                    this.mFirstEntry = _type;
                    }), new System.Action<UnityEngine.Collider2D>(
                delegate(UnityEngine.Collider2D pCollider) {
                    if (this.mResetCounter > -1) {
                        return;
                    }
                    if (!pCollider.gameObject.tag.Equals(this.targetTag)) {
                        return;
                    }
                    // The log is never empty when IsThrough runs, since an entry was just added.
                    this.mHittedLog.Add(_type);
                    if (this.IsThrough()) {
                         this.mOnThrough();
                    }
                    // Clearing happens after the test, so the AREA entry that completes a pass
                    // still counts as the last hit.
                    if (_type == ThroughJudgeElement.ColliderType.AREA) {
                        this.mHittedLog.Clear();
                        this.mFirstEntry = ThroughJudgeElement.ColliderType.AREA;
                    }
                }));
        }
        this.InitializeResetRoutine();
    }
    private void InitializeResetRoutine() {
        QuestionBase question = UnityEngine.Object.FindObjectOfType<QuestionBase>();
        this.mFirstEntry = ThroughJudgeElement.ColliderType.AREA;
        // Without a QuestionBase in the scene no reset is registered, and only AREA hits clear the
        // state.
        if (question != null) {
            question.RegisterResetDelegate(new System.Action(
                delegate() {
                    this.mResetCounter = 1;
                    this.mHittedLog.Clear();
                    this.mFirstEntry = ThroughJudgeElement.ColliderType.AREA;
                }));
        }
    }
    /// <summary>
    /// Example: with first entry HEAD and log HEAD, TAIL, AREA, the first side is HEAD and the last
    /// is TAIL; both sides were hit and AREA ends the log, so it is a pass. The log HEAD, TAIL,
    /// HEAD, AREA fails, because the last side equals the side entered from.
    /// </summary>
    private bool IsThrough() {
        ThroughJudgeElement.ColliderType firstHit = ThroughJudgeElement.ColliderType.AREA;
        ThroughJudgeElement.ColliderType lastHit = ThroughJudgeElement.ColliderType.AREA;
    int i;
        for (i = 0; i < this.mHittedLog.Count; i++) {
            if (this.mHittedLog[i] != ThroughJudgeElement.ColliderType.AREA) {
                firstHit = this.mHittedLog[i];
                break;
            }
        }
    int j;
        for (j = this.mHittedLog.Count - 1; j >= 0; j--) { //reverse
            if (this.mHittedLog[j] != ThroughJudgeElement.ColliderType.AREA) {
                lastHit = this.mHittedLog[j];
                break;
            }
        }
        // Crossed means the last side touched differs both from the first logged side and from the
        // side first entered.
        bool isCrossed = firstHit != lastHit && lastHit != this.mFirstEntry;
        bool isBothHit = this.mHittedLog.IndexOf(ThroughJudgeElement.ColliderType.HEAD) > -1 && this.mHittedLog.IndexOf(ThroughJudgeElement.ColliderType.TAIL) > -1;
        bool isLeft = this.mHittedLog[this.mHittedLog.Count - 1] == ThroughJudgeElement.ColliderType.AREA;
        return isCrossed && isBothHit && isLeft;
    }
    private void Update() {
        if (this.mResetCounter > -1) {
            this.mResetCounter--;
        }
    }
  //=====================================================================
  // enum
  //=====================================================================
  public enum ColliderType {
    AREA,
    HEAD,
    TAIL,
  };
}
