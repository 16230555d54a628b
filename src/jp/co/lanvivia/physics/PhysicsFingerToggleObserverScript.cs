/*
 * Keeps a group of finger toggles in step. Init gives each toggle its list index as UID and a
 * back-reference, places it, and turns all of them off. When one toggle's ball moves or its value
 * changes, that toggle notifies this observer. The observer copies the position or value to every
 * other toggle and reports the new value to the single switch delegate. Enable, hold, visibility
 * and active calls are forwarded to every toggle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
        public class PhysicsFingerToggleObserverScript : MonoBehaviour, IPhysicsFingerToggle
        {
                [SerializeField]
                private List<PhysicsFingerToggleUIScript> m_ToggleScripts = null;

                /// <summary>
                /// Starts as a no-op, so notifications before SetDelegate do nothing. SetDelegate
                /// replaces the delegate rather than adding one, and it is invoked without a null
                /// check, so it must not be null.
                /// </summary>
                private event Action<bool> m_OnSwitch = (flag) => { };

                private void Awake()
                {
                }

                public void Init()
                {
                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                // The index doubles as the UID that notifications use to skip the
                                // sender, so UIDs are unique only within this list.
                                m_ToggleScripts[i].Init(i, this);
                                m_ToggleScripts[i].SetRootPosition();
                        }

                        SetValue(false);
                }

                public void SetDelegate(Action<bool> onSwitch)
                {
                        m_OnSwitch = onSwitch;
                }

                public void SetValue(bool value)
                {
                        int max = m_ToggleScripts.Count;
                        // With no toggles the delegate still receives false. Otherwise it receives
                        // the first toggle's value, which the loop has just set equal to value.
                        if (max <= 0)
                        {
                                m_OnSwitch(false);
                                return;
                        }

                        for (int i = 0; i < max; ++i)
                        {
                                m_ToggleScripts[i].SetValue(value);
                        }

                        m_OnSwitch(m_ToggleScripts[0].ToggleValue);
                }

                public void SetEnable(bool isActive)
                {
                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                m_ToggleScripts[i].SetEnable(isActive);
                        }
                }

                public void SetHoldState(bool isHold)
                {
                        Debug.Log("SetHoldState : " + isHold);

                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                m_ToggleScripts[i].SetHoldState(isHold);
                        }
                }

                public void SetVisibility(bool isVisible)
                {
                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                m_ToggleScripts[i].gameObject.SetActive(isVisible);
                        }
                }

                public void NotificationUpdateBallPos(int _uid, Vector3 _pos)
                {
                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                // The sender already holds this position; every other toggle
                                // copies it so their balls move together.
                                if (m_ToggleScripts[i].ToggleUID == _uid) continue;
                                m_ToggleScripts[i].SetBallPosition(_pos);
                        }
                }

                public void NotificationUpdateToggleState(int _uid, bool _value)
                {
                        // The delegate fires once per change, before the siblings are updated.
                        // Their SetValue calls do not notify back, so no loop arises.
                        m_OnSwitch(_value);

                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                if (m_ToggleScripts[i].ToggleUID == _uid) continue;
                                m_ToggleScripts[i].SetValue(_value);
                        }
                }

                public void SetActive(bool _isactive)
                {
                        int max = m_ToggleScripts.Count;
                        for (int i = 0; i < max; ++i)
                        {
                                m_ToggleScripts[i].gameObject.SetActive(_isactive);
                        }
                }
        }
}
