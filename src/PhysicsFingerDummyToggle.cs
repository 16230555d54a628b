/*
 * Shows an IMGUI button in the top-right corner that flips a bool, relabels itself and passes the
 * new value to every registered callback. SetEnable greys the button out, SetVisibility hides it,
 * and SetHoldState does nothing.
 */
using System;
using UnityEngine;
using jp.co.lanvivia.physics;

public class PhysicsFingerDummyToggle : MonoBehaviour, IPhysicsFingerToggle
{
    private bool value = false;

    private bool enable = false;

    private string label = string.Empty;

    private bool isVisible = true;

    /// <summary>
    /// The event starts with an empty handler, so SetValue can invoke it even when no delegate has
    /// been added.
    /// </summary>
    private event Action<bool> onSwitch = (bool isHold) => {  };

    void OnGUI() {
        if(!isVisible){
            return;
        }

        // The button is a square one tenth of the screen width, e.g. on a 1920-wide screen it is
        // 192 by 192 at x 1728, y 0.
        float width = Screen.width / 10f;
        GUI.enabled = enable;
        if (GUI.Button(new Rect(Screen.width - width, 0, width, width), label)) {
            SetValue(!value);
        }
    }

    public void Init(){
        SetValue(false);
    }

    public void SetDelegate(Action<bool> onSwitch)
    {
        // Delegates are appended, so calling this twice registers both and each runs on every
        // SetValue.
        this.onSwitch += onSwitch;
    }

    public void SetValue(bool value)
    {
        this.value = value;
        UpdateLabel();
        onSwitch(value);
    }

    public void SetEnable(bool enable)
    {
        this.enable = enable;
    }

    public void SetHoldState(bool isHold)
    {
    }

    public void SetVisibility(bool isVisible)
    {
        this.isVisible = isVisible;
    }

    void UpdateLabel(){
        // A true value shows "Grab", a false value shows "Draw".
        label = value ? "Grab" : "Draw";
    }
}
