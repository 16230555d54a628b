/*
 * Creates a PhysicsFinger object for each input reported by a platform-specific input handler,
 * keyed by the input's identifier. It disposes that finger when the input ends or the finger
 * reports itself disabled. Init must run before SetCamera, since it creates the handler, picks the
 * camera, registers this manager as observer and applies the hold mode. A static flag carries the
 * chosen hold or draw mode to other instances unless the param forces a mode. A new input that
 * grabs nothing while another finger exists toggles hold mode for every finger, if it lands inside
 * the tagged area box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class PhysicsFingerManager : MonoBehaviour, IPhysicsInputHandlerObserver
    {
        /// <summary>
        /// When false, new inputs create no finger; existing fingers are left alone.
        /// </summary>
        public bool isActive = true;

        [SerializeField]
        private Camera mainCamera;
        [SerializeField]
        private PhysicsFingerParam defaultFingerParam;
        [SerializeField]
        public GameObject finger;

        [SerializeField]
        private bool scalable;

        [SerializeField]
        private string areaTag = "draw_area";

        private Dictionary<int, PhysicsFinger> fingerPool
            = new Dictionary<int, PhysicsFinger> ();

        private PhysicsInputHandler handler;
        public event Action onCreateFinger = () => {  };
        /// <summary>
        /// Builds a new list on each read, so changing it does not affect the pool.
        /// </summary>
        public List<PhysicsFinger> CurrentFinger{
            get{
                var list = new List<PhysicsFinger>();
                foreach (var finger in fingerPool)
                {
                    list.Add(finger.Value);
                }
                return list;
            }
        }
        private bool isInitialized = false;

        /// <summary>
        /// Static, so a mode chosen by toggling is shared by every instance of this manager.
        /// </summary>
        private static bool useHoldMode = false;
        private bool useHold = false;

        /// <summary>
        /// Start and Init both call this, so listeners can receive onHoldModeChanged twice.
        /// </summary>
        void Start() {
            InitHoldState();
        }

        void InitHoldState(){
            if(defaultFingerParam.fourceHoldMode){
                useHold = defaultFingerParam.defaultPinch;
            }else{
                useHold = useHoldMode;
            }
            onHoldModeChanged(useHold);
        }

        public event Action<bool> onHoldModeChanged = (bool isHold) => {};

        public event Action onGrabStart = () => {};

        /// <summary>
        /// Disposes and forgets every finger; isInitialized stays true, so Init will not create a
        /// second handler later.
        /// </summary>
        private void OnDisable() {
            foreach (var finger in fingerPool)
            {
                if(finger.Value != null){
                    finger.Value.Dispose();
                }
            }
            fingerPool.Clear();
        }

        void Update() {
            // Ids are gathered first because removing from a Dictionary while enumerating it
            // throws.
            var disposed = new List<int>();
            foreach (var finger in fingerPool)
            {
                if(finger.Value.IsDisable){
                    disposed.Add(finger.Key);
                }
            }
            foreach (var id in disposed)
            {
                fingerPool[id].Dispose();
                fingerPool.Remove(id);
            }
        }

        public void Init()
        {
            // Repeated calls return here so no extra input handler component is added.
            if (isInitialized) return;

            isInitialized = true;
            handler = CreateInputHandler();

            // When scalable, the last MainCamera-tagged object on the ScalableDefault layer wins;
            // if none matches, the serialized camera is kept, or Camera.main if that is null.
            if (scalable == true){
                var cameras = GameObject.FindGameObjectsWithTag("MainCamera");
                foreach (var camera in cameras) {
                    if (camera.layer == LayerMask.NameToLayer("ScalableDefault")) {
                        mainCamera = camera.GetComponent<Camera>();
                    }
                }
            }
            handler.Init(mainCamera != null ? mainCamera : Camera.main);
            handler.SetObserver(this);
            InitHoldState();
        }

        public void SetCamera(Camera camera){
            handler.Init(camera);
        }

        public void OnCreateInput(PhysicsTouch created)
        {
            if(!isActive){
                return;
            }

            var obj = new GameObject("finger_" + created.identifier);
            var connector = obj.AddComponent<PhysicsFinger>();
            var instance = GameObject.Instantiate(finger);
            instance.layer = gameObject.layer;
            instance.transform.parent = connector.transform;
            instance.transform.localPosition = Vector3.zero;
            var target = connector.Init(defaultFingerParam, created);
            // A null target means the new finger grabbed nothing, which with another finger
            // present is read as a mode switch.
            if(target == null && fingerPool.Count > 0){
                SwitchHoldMode(created);
            }else if(target != null){
                onGrabStart();
            }

            // The new finger is not in the pool yet, so SwitchHoldMode skips it and its motor is
            // set here from the current mode.
            if(!useHold){
                connector.ClearMoterStrength();
            }else{
                connector.SetMoterStrength(defaultFingerParam.holdPower);
            }

            // Dictionary.Add throws if the identifier is already in the pool.
            fingerPool.Add (created.identifier, connector);
            onCreateFinger();
        }

        public void OnDisposeInput(PhysicsTouch finished)
        {
            // Inputs that created no finger, such as those arriving while inactive, are ignored.
            if (!fingerPool.ContainsKey(finished.identifier))
                return;

            var connector = fingerPool[finished.identifier];
            connector.Dispose();
            fingerPool.Remove (finished.identifier);
        }

        public void OnUpdateStatus()
        {
        }

        private PhysicsInputHandler CreateInputHandler()
        {
            // iPhone and Android builds read touches; every other platform, the editor included,
            // reads the mouse.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    return gameObject.AddComponent<PhysicsTouchInputHandler>();
                default:
                    return gameObject.AddComponent<PhysicsMouseInputHandler>();
            }
        }

        void SwitchHoldMode(PhysicsTouch created){
            // A forced mode keeps the value chosen by InitHoldState and never toggles.
            if(defaultFingerParam.fourceHoldMode){
                return;
            }

            // With a null input the area test is skipped and the mode toggles unconditionally.
            if (created != null) {
                var areaObject = GameObject.FindGameObjectWithTag (areaTag);
                if (areaObject == null)
                    return;
                var area = areaObject.GetComponent<BoxCollider2D> ();
                if (area == null)
                    return;
                // The box centre is position plus offset and its size is local scale times
                // collider size, e.g. position (0,0), offset (1,0), size (4,2), scale (2,1) give
                // centre (1,0), size (8,2), so x must be in (-3,5] and y in (-1,1].
                var areaPosition = new Vector2 (
                    areaObject.transform.position.x + area.offset.x,
                    areaObject.transform.position.y + area.offset.y);
                var areaSize = new Vector2 (
                    areaObject.transform.localScale.x * area.size.x,
                    areaObject.transform.localScale.y * area.size.y);
                var isInX = created.position.x > areaPosition.x - areaSize.x / 2.0f
                    && created.position.x <= areaPosition.x + areaSize.x / 2.0f;
                var isInY = created.position.y > areaPosition.y - areaSize.y / 2.0f
                    && created.position.y <= areaPosition.y + areaSize.y / 2.0f;
                if (!isInX || !isInY)
                    return;
            }
            useHold = !useHold;
            foreach (var finger in fingerPool)
            {
                if(finger.Value != null){
                    if(!useHold){
                        finger.Value.ClearMoterStrength();
                    }else{
                        finger.Value.SetMoterStrength(defaultFingerParam.holdPower);
                    }
                }
            }
            if(!defaultFingerParam.fourceHoldMode){
                useHoldMode = useHold;
            }
            onHoldModeChanged(useHold);
        }
    }
}
