/*
 * Drives one vertical finger toggle, whose ball sits at the top when off and at the bottom when
 * on. Update runs a small input state machine: a press on the layer is a tap, or a drag if it hits
 * the ball. On release the value flips, and BallMove slides the ball to its end, updates the icons
 * and reports to the observer. The observer mirrors sibling toggles through SetValue and
 * SetBallPosition. SetEnable, SetHoldState and SetRootPosition adjust look, colliders and
 * placement.
 */
using System.Collections;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
        public class PhysicsFingerToggleUIScript : MonoBehaviour
        {
                private enum InputState
                {
                        IS_IDLE = 0,
                        IS_DOWN,
                        IS_DRAG,
                        UNKNOWN
                }

                private enum SpriteType
                {
                        ST_ON = 0,
                        ST_OFF,
                        UNKNOWN
                }

                private const string PFT_LAYER = "FingerToggle";

                private PhysicsFingerToggleObserverScript m_ObserverScript = null;

                [SerializeField]
                private SpriteRenderer m_DrawIcon = null;

                [SerializeField]
                private SpriteRenderer m_FingerIcon = null;

                /// <summary>
                /// Index 0 is shown when off, index 1 when on or when disabled.
                /// </summary>
                [SerializeField]
                private Sprite[] m_DrawSprites = null;

                [SerializeField]
                private Sprite[] m_FingerSprites = null;

                /// <summary>
                /// m_FingerSprites and m_HoldIconSprites are indexed by SpriteType (ST_ON 0, ST_OFF
                /// 1), so each needs at least two entries; the hold state picks which array is
                /// used.
                /// </summary>
                [SerializeField]
                private Sprite[] m_HoldIconSprites = null;

                [SerializeField]
                private Transform m_BallIcon = null;

                [SerializeField]
                private SpriteRenderer m_FingerSlot;

                [SerializeField]
                private BoxCollider2D m_SlotCollider;

                [SerializeField]
                private CircleCollider2D m_CircleCollider;

                private bool m_HoldValue = false;
                private bool m_ToggleValue = false;
                private InputState m_InputState = InputState.IS_IDLE;
                private Collider2D m_HitObject = null;
                /// <summary>
                /// Compared in BallDrag to skip frames where the pointer has not moved.
                /// </summary>
                private Vector3 m_PrevMousePosition = Vector3.zero;
                private int m_ToggleUID = 0;
                private readonly Vector3 TOGGLE_POSITION = new Vector3(6.9f, 0, 0);
                /// <summary>
                /// Used instead of TOGGLE_POSITION when IsiPhone5 returns true; SetRootPosition
                /// mirrors both for toggles on the left.
                /// </summary>
                private readonly Vector3 TOGGLE_POSITION_IPONE5_RES_OVER = new Vector3(7.6f, 0, 0);
                private readonly Color32 GLAY = new Color32(106, 106, 106, 255);
                /// <summary>
                /// Ball limits in local units: the top is the off position and the bottom the on
                /// position, and drags are clamped between them.
                /// </summary>
                private readonly Vector3 BUTTON_TOP_POS = new Vector3(0, 0.9f, 0);
                private readonly Vector3 BUTTON_BOT_POS = new Vector3(0, -0.9f, 0);

                public bool ToggleValue
                {
                        get { return m_ToggleValue; }
                }

                public int ToggleUID
                {
                        get { return m_ToggleUID; }
                }

                /// <summary>
                /// Init resets the same fields and also sets the UID and observer, which Awake does
                /// not. BallDrag and BallMove call the observer, so Init must run before any input.
                /// </summary>
                private void Awake()
                {
                        m_ToggleValue = false;
                        m_HoldValue = false;
                        m_InputState = InputState.IS_IDLE;
                        m_HitObject = null;
                        m_PrevMousePosition = Vector3.zero;
                }

                private void Update()
                {
                        switch (m_InputState)
                        {
                                case InputState.IS_IDLE:
                                        // Each instance polls the mouse on its own, so one click
                                        // is seen by every toggle's Update.
                                        if (!Input.GetMouseButtonDown(0)) return;

                                        Camera cam = Camera.main;
                                        Vector2 screenPosition = cam.ScreenToWorldPoint(Input.mousePosition);
                                        // If the layer is undefined, NameToLayer returns -1. C#
                                        // masks the shift count to five bits, so the mask becomes
                                        // layer 31's bit.
                                        int layerMask = 1 << LayerMask.NameToLayer(PFT_LAYER);
                                        m_HitObject = Physics2D.OverlapPoint(screenPosition, layerMask);

                                        if (m_HitObject == null) return;
                                        // A hit on this toggle's own ball starts a drag; any other
                                        // collider on the layer counts as a tap.
                                        if (m_HitObject.gameObject.GetInstanceID() == m_BallIcon.gameObject.GetInstanceID())
                                        {
                                                m_InputState = InputState.IS_DRAG;
                                        }
                                        else
                                        {
                                                m_InputState = InputState.IS_DOWN;
                                        }
                                        break;

                                case InputState.IS_DOWN:
                                        // A release anywhere completes the tap. Example: false
                                        // flips to true, the ball is placed at the top, and
                                        // BallMove carries it to the bottom.
                                        if (!Input.GetMouseButtonUp(0)) return;

                                        m_ToggleValue = !m_ToggleValue;
                                        SwitchToggle(m_ToggleValue == false ? BUTTON_BOT_POS : BUTTON_TOP_POS);
                                        m_InputState = InputState.IS_IDLE;
                                        break;

                                case InputState.IS_DRAG:
                                        BallDrag();
                                        // The value flips on release wherever the ball was
                                        // dropped, and the slide starts from the dropped position.
                                        if (Input.GetMouseButtonUp(0))
                                        {
                                                m_ToggleValue = !m_ToggleValue;
                                                SwitchToggle(m_BallIcon.localPosition);
                                                m_InputState = InputState.IS_IDLE;
                                        }
                                        break;

                                default:
                                        Debug.LogWarning("Unknown Input State...");
                                        break;
                        }
                }

                private void BallDrag()
                {
                        // Only pointer movement moves the ball. The world point becomes the local
                        // position with x fixed at 0 and y clamped to the range -0.9 to 0.9; for
                        // example, a pointer at y 1.4 puts the ball at 0.9. Each move is pushed to
                        // the siblings.
                        if (Input.mousePosition == m_PrevMousePosition) return;

                        Vector3 mousePosition = Input.mousePosition;
                        Vector2 pos = Camera.main.ScreenToWorldPoint(mousePosition);
                        pos.x = 0;
                        if (pos.y < BUTTON_BOT_POS.y) pos.y = BUTTON_BOT_POS.y;
                        if (pos.y > BUTTON_TOP_POS.y) pos.y = BUTTON_TOP_POS.y;
                        m_BallIcon.localPosition = pos;
                        m_PrevMousePosition = Input.mousePosition;
                        m_ObserverScript.NotificationUpdateBallPos(m_ToggleUID, m_BallIcon.localPosition);
                }

                private void SwitchToggle(Vector3 _startPos)
                {
                        m_BallIcon.localPosition = _startPos;
                        // Started by name, so StopCoroutine with the same string can stop it.
                        StartCoroutine("BallMove");
                }

                /// <summary>
                /// Runs for about 0.05 seconds of level time. Each frame lerps from the current
                /// position rather than the start, at rate elapsed/0.05, so at 0.025 s the ball
                /// covers half the remaining distance. The loop ends with a rate below 1, hence the
                /// snap to the end afterwards.
                /// </summary>
                private IEnumerator BallMove()
                {
                        Vector3 _end = m_ToggleValue == false ? BUTTON_TOP_POS : BUTTON_BOT_POS;
                        float _startTime = Time.timeSinceLevelLoad;
                        while (true)
                        {
                                var _diff = Time.timeSinceLevelLoad - _startTime;
                                if (_diff > 0.05f) break;

                                var _rate = _diff / 0.05f;
                                m_BallIcon.localPosition = Vector3.Lerp(m_BallIcon.localPosition, _end, _rate);
                                m_ObserverScript.NotificationUpdateBallPos(m_ToggleUID, m_BallIcon.localPosition);
                                yield return null;
                        }

                        if (m_ToggleValue == true)
                        {
                                m_DrawIcon.sprite = m_DrawSprites[1];
                                SetFingerIcon(SpriteType.ST_ON);
                        }
                        else
                        {
                                m_DrawIcon.sprite = m_DrawSprites[0];
                                SetFingerIcon(SpriteType.ST_OFF);
                        }
                        m_BallIcon.localPosition = _end;

                        // SetValue re-applies position and icons from the flipped value, and the
                        // observer hears of the change only after the slide completes.
                        SetValue(m_ToggleValue);
                        m_ObserverScript.NotificationUpdateToggleState(m_ToggleUID, m_ToggleValue);
                }

                public void Init(int _uid, PhysicsFingerToggleObserverScript _observer)
                {
                        m_ToggleValue = false;
                        m_InputState = InputState.IS_IDLE;
                        m_HitObject = null;
                        m_PrevMousePosition = Vector3.zero;
                        m_ToggleUID = _uid;
                        m_ObserverScript = _observer;

                        SetValue(m_ToggleValue);
                }

                public void SetRootPosition()
                {
                        var t = transform;
                        var pos = Vector3.zero;
                        // Only the sign of the current x is kept: x -3 becomes (-7.6, 0, 0) when
                        // IsiPhone5 is true, and a toggle at exactly x 0 is left in place.
                        if (SingletonScript<UtilityManagerScript>.Instance.IsiPhone5())
                        {
                                pos = TOGGLE_POSITION_IPONE5_RES_OVER;
                        }
                        else
                        {
                                pos = TOGGLE_POSITION;
                        }

                        var position = t.localPosition;
                        if (position.x < 0)
                        {
                                t.localPosition = -pos;
                        }
                        else if (t.localPosition.x > 0)
                        {
                                t.localPosition = pos;
                        }
                }

                /// <summary>
                /// Does not notify the observer, which lets the observer call it on siblings
                /// without echoes.
                /// </summary>
                public void SetValue(bool value)
                {
                        m_ToggleValue = value;
                        SetToggleInfo();
                }

                public void SetEnable(bool isActive)
                {
                        // Neither branch changes m_ToggleValue. A disabled toggle loses both
                        // colliders, so OverlapPoint no longer finds it, and it shows draw sprite
                        // 1, the off finger sprite and a grey tint of 106,106,106.
                        if (isActive)
                        {
                                m_SlotCollider.enabled = true;
                                m_CircleCollider.enabled = true;
                                m_FingerSlot.color = Color.white;
                                SpriteRenderer ballRenderer = m_BallIcon.GetComponent<SpriteRenderer>();
                                ballRenderer.color = Color.white;
                                if (m_ToggleValue == true)
                                {
                                        m_DrawIcon.sprite = m_DrawSprites[1];
                                        SetFingerIcon(SpriteType.ST_ON);
                                }
                                else
                                {
                                        m_DrawIcon.sprite = m_DrawSprites[0];
                                        SetFingerIcon(SpriteType.ST_OFF);
                                }
                        }
                        else
                        {
                                m_SlotCollider.enabled = false;
                                m_CircleCollider.enabled = false;
                                m_DrawIcon.sprite = m_DrawSprites[1];
                                SetFingerIcon(SpriteType.ST_OFF);
                                m_FingerSlot.color = GLAY;
                                SpriteRenderer ballRenderer = m_BallIcon.GetComponent<SpriteRenderer>();
                                ballRenderer.color = GLAY;
                        }
                }

                /// <summary>
                /// Moves only the ball; the value and icons stay unchanged until a value update
                /// arrives.
                /// </summary>
                public void SetBallPosition(Vector3 _pos)
                {
                        m_BallIcon.localPosition = _pos;
                }

                private void SetToggleInfo()
                {
                        // On puts the ball at the bottom with draw sprite 1; off puts it at the
                        // top with draw sprite 0.
                        if (m_ToggleValue == true)
                        {
                                m_BallIcon.localPosition = BUTTON_BOT_POS;
                                m_DrawIcon.sprite = m_DrawSprites[1];
                                SetFingerIcon(SpriteType.ST_ON);
                        }
                        else
                        {
                                m_BallIcon.localPosition = BUTTON_TOP_POS;
                                m_DrawIcon.sprite = m_DrawSprites[0];
                                SetFingerIcon(SpriteType.ST_OFF);
                        }
                }

                public void SetHoldState(bool _isHold)
                {
                        // The finger icon is re-picked from the current value, so the other sprite
                        // array takes effect at once.
                        m_HoldValue = _isHold;
                        SetFingerIcon();
                }

                private void SetFingerIcon()
                {
                        var type = m_ToggleValue ? SpriteType.ST_ON : SpriteType.ST_OFF;
                        SetFingerIcon(type);
                }

                private void SetFingerIcon(SpriteType _st)
                {

                        if (m_HoldValue == false)
                        {
                                m_FingerIcon.sprite = m_HoldIconSprites[(int)_st];
                        }
                        else
                        {
                                m_FingerIcon.sprite = m_FingerSprites[(int)_st];
                        }
                }
        }
}
