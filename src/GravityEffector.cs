/*
 * Sets the gravity manager's mode once at startup, but only while in game.
 */
using UnityEngine;

public class GravityEffector : MonoBehaviour {
    public GravityManagerScript.Gravity mode;

    void Start () {
        if (!ExtendUtil.IsInGame())
            return;
        SingletonScript<GravityManagerScript>.Instance.SetGravity (mode);
    }
}
