/*
 * Waits until ExtendUtil.IsInGame() is true, then once initializes the serialized manager and
 * subscribes to its grab start, which adds to the draw count on the PhysicsDrawManagerScript
 * singleton.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class PhysicsFingerManagerBridge : MonoBehaviour {
    [SerializeField]
    private PhysicsFingerManager manager;

    private bool isInitialized = false;

    void Update() {
        if (!ExtendUtil.IsInGame ()) {
            return;
        }

        if (isInitialized)
        {
            return;
        }

        // Set before Init so every later frame returns early and the handler is added only once.
        isInitialized = true;
        manager.Init();
        manager.onGrabStart += OnGrabStart;
    }

    void OnGrabStart(){
        var drawManager = SingletonScript<PhysicsDrawManagerScript>.Instance;
        drawManager.AddDrawCount();
    }
}
