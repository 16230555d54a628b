/*
 * A toggle whose delegate gets the switched bool, with setters for value, enable, hold and
 * visibility.
 */
using System;

namespace jp.co.lanvivia.physics {
    public interface IPhysicsFingerToggle
    {
        void Init();
        void SetDelegate(Action<bool> onSwitch);
        void SetValue(bool value);
        void SetEnable(bool isActive);
        void SetHoldState(bool isHold);
        void SetVisibility(bool isVisible);
    }
}
