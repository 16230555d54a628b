/*
 * Turns presses and releases of KeyCode.Mouse0 into ButtonDown and ButtonUp calls on the 2D
 * collider found at the pointer on the current check layer. Colliders tagged "button" and
 * "toggle_button" get separate handling. Input can be blocked by nested requests: each
 * ChangeInvalidMode(true) adds a queue entry and each false removes one. Update ignores the mouse
 * while any entry remains. The UI EventSystem object is switched off and on with the block unless
 * force-valid mode keeps it on. The check layer can be swapped to the connection-dialog layer and
 * back, with one saved level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputManagerScript : SingletonScript<InputManagerScript>
{
    /*----------------------------------------------------------------------
     *
     *  Static
     *
    ----------------------------------------------------------------------*/
    public const string NORMAL_LAYER = "Button";
    public const string DIALOG_LAYER = "DialogButton";
    public const string CONNECT_LAYER = "ConnectionDialogButton";
    public const string COMMON_DIALOG_LAYER = "COMMON_DIALOG_LAYER";

    public GameObject m_EventSystem;

    /// <summary>
    /// Used only as a counter: the stored bools are never read, only the entry count.
    /// </summary>
    private Queue<bool> m_IsInvalidStack;

    private Collider2D m_DownHitObject = null;

    private State m_NowState;

    private bool m_IsToggleObject = false;

    private string m_NowLayer;
	private string m_PrevLayer;
	
	private bool m_ForceValidMode = false;

    public bool IsInvalidMode
    {
        get
        {
            return (m_IsInvalidStack.Count > 0);
        }
    }

    private enum State
    {
        IDLE,
        DOWN,
        UNKNOWN
    }

    private void Awake()
    {
        m_NowState = State.IDLE;
        m_IsToggleObject = false;
        m_NowLayer = NORMAL_LAYER;
		m_ForceValidMode = false;
        m_IsInvalidStack = new Queue<bool>();
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (IsInvalidMode)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // Converts the pointer position into world space with the main camera, so the overlap
            // test below works in the scene's 2D physics space.
            Vector2 tPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            ButtonDown(tPos);
        }
        else if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // A release with no press on a button (or no press seen at all) only resets the state.
            // No ButtonUp and no sound follow.
            if (m_NowState == State.IDLE || m_DownHitObject == null)
            {
                m_NowState = State.IDLE;
                return;
            }
            Vector2 tPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            ButtonUp(tPos);
        }
    }

    private void ButtonDown(Vector2 _touchPos)
    {
        // The mask holds just the bit for the current layer's index, so only colliders on that one
        // layer are hit. For example, layer index 8 gives mask 256.
        int _mask = 1 << LayerMask.NameToLayer(m_NowLayer);

        m_DownHitObject = Physics2D.OverlapPoint(_touchPos, _mask);
        // A toggle's release dropped during a block leaves the flag set, so each press sets it anew.
        m_IsToggleObject = false;
        if (m_DownHitObject && m_DownHitObject.gameObject.tag == "button")
        {
            ButtonScript tBS = m_DownHitObject.gameObject.GetComponent<ButtonScript>();
            tBS.ButtonDown();
        }
        else if (m_DownHitObject && m_DownHitObject.gameObject.tag == "toggle_button")
        {
            ToggleButtonScript _BS = m_DownHitObject.gameObject.GetComponent<ToggleButtonScript>();
            _BS.ButtonDown();
            m_IsToggleObject = true;
        }
        else
        {
            // A hit on an untagged collider counts as no hit, so the matching release takes the
            // early-return path in Update.
            m_DownHitObject = null;
        }
        // Set even when nothing was hit, so isDown reports true for any press.
        m_NowState = State.DOWN;
    }

    private void ButtonUp(Vector2 _touchPos)
    {
        if (m_DownHitObject != null)
        {
            if (m_IsToggleObject)
            {
                ToggleButtonScript _BS = m_DownHitObject.gameObject.GetComponent<ToggleButtonScript>();
                // Uses m_IsToggleObject from the press rather than the tag now, so the release
                // goes to the same kind of script that got ButtonDown.
                _BS.ButtonUp();
            }
            else
            {
                ButtonScript _BS = m_DownHitObject.gameObject.GetComponent<ButtonScript>();
                _BS.ButtonUp(true);
            }
        }
        m_DownHitObject = null;
        m_NowState = State.IDLE;
        m_IsToggleObject = false;

        // Reached only when the press hit a tagged button, so empty presses make no sound.
        SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
    }

    /// <summary>
    /// Has the same effect as Reset. Layer switches call it so that a press begun on the old screen
    /// does not count as held.
    /// </summary>
    public void ButtonStateClear()
    {
        m_NowState = State.IDLE;
    }

    public void ChangeCheckLayer(string _layer)
    {
        m_NowLayer = _layer;
    }

    public void ChangeConnectionDialogLayer()
    {
        // Saves only one level: a second call before ChangePrevCheckLayer overwrites the saved
        // layer with CONNECT_LAYER itself.
        m_PrevLayer = m_NowLayer;
        m_NowLayer = CONNECT_LAYER;
    }

    public void ChangePrevCheckLayer()
    {
        m_NowLayer = m_PrevLayer;
    }

    public void Reset()
    {
        m_NowState = State.IDLE;
    }

    public bool isDown
    {
        get
        {
            return (m_NowState == State.DOWN);
        }
    }

    private void SetEventSystem(bool _active)
    {
        if (m_EventSystem == null)
        {
            return;
        }
        // The EventSystem reference is optional, and without it only the Mouse0 handling is
        // blocked.
        m_EventSystem.SetActive(_active);
    }

    public void ChangeInvalidMode(bool _invalid)
    {
        // Calls made before Awake has created the queue are ignored.
        if (m_IsInvalidStack == null)
        {
            return;
        }

        if (_invalid)
        {
            m_IsInvalidStack.Enqueue(_invalid);
            // With force-valid mode on, the EventSystem stays active during a block, while Update
            // still ignores Mouse0.
            SetEventSystem(m_ForceValidMode);
        }
        else
        {
            // An unbalanced release is ignored when the queue is already empty, so the count never
            // goes below zero.
            if (m_IsInvalidStack.Count > 0)
            {
                m_IsInvalidStack.Dequeue();
            }
            if (m_IsInvalidStack.Count <= 0)
            {
                // The EventSystem comes back only when the last entry is gone. For example, two
                // blocks and one release leave it off.
                SetEventSystem(true);
            }
        }
    }

    public void InvalidModeForceClear()
    {
        // Drops every entry at once, including blocks still held by other callers.
        m_IsInvalidStack.Clear();
        SetEventSystem(true);
    }

    public void ForceInputValidMode(bool _on)
    {
        m_ForceValidMode = _on;
        // Turning force mode off restores the EventSystem to match the block count. Turning it on
        // enables the EventSystem even while blocked.
        if (!_on)
        {
            if (m_IsInvalidStack.Count <= 0)
            {
                SetEventSystem(true);
            }
            else
            {
                SetEventSystem(false);
            }
        }
        else
        {
            SetEventSystem(true);
        }
    }
}
