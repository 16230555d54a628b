/// <summary>
/// Routes screen touches to TouchEventNode components in the scene. Each frame every touch is
/// turned into a world point with viewCamera. On the Began phase a 2D raycast picks a node, which
/// stays bound to that finger ID until the touch ends or is cancelled. Move and end events go to
/// the bound node even after the finger leaves it. A modal layer name, when set, restricts the hit
/// test to that layer.
/// </summary>
public class TouchEventManager : UnityEngine.MonoBehaviour {
    public UnityEngine.Camera viewCamera;
    private static TouchEventManager instance;
    /// <summary>
    /// Maps each finger ID to the node its touch started on. An entry exists only while that touch
    /// is active.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, TouchEventNode> touchedNode;
    /// <summary>
    /// Empty means the hit test has no layer restriction.
    /// </summary>
    private string modalLayer = string.Empty;
    public TouchEventManager() {
        this.touchedNode = new System.Collections.Generic.Dictionary<int, TouchEventNode>();
    }

    public static TouchEventManager Instance {
        get {
            if (TouchEventManager.instance == null) {
                // Found once and then cached. It is null when no manager exists in the scene.
                TouchEventManager.instance = UnityEngine.Object.FindObjectOfType<TouchEventManager>();
            }
            return TouchEventManager.instance;
        }
    }
    public static TouchEventNode SearchTouchedNode(UnityEngine.Vector2 pPosition) {
        UnityEngine.Transform hitTransform = null;
        TouchEventNode node = null;
        if (TouchEventManager.Instance.modalLayer.Equals(string.Empty)) {
            UnityEngine.RaycastHit2D hit = UnityEngine.Physics2D.Raycast(pPosition, -UnityEngine.Vector2.up);
            hitTransform = hit.transform;
        } else {
            // Only colliders on the modal layer can be hit: NameToLayer gives the layer index, and
            // 1 << index gives its mask bit.
            hitTransform = UnityEngine.Physics2D.Raycast(pPosition, (UnityEngine.Vector2) (-UnityEngine.Vector3.forward), float.PositiveInfinity, 1 << UnityEngine.LayerMask.NameToLayer(TouchEventManager.instance.modalLayer)).transform;
        }
        if (hitTransform != null && hitTransform != null) {
            node = hitTransform.gameObject.GetComponent<TouchEventNode>();
            if (node == null) {
                // Falls back to a node on a child of the hit object.
                node = hitTransform.gameObject.GetComponentInChildren<TouchEventNode>();
            }
        }
        return node;
    }
    private void Awake() {
        if (this.viewCamera == null) {
            // When no camera is set in the inspector, the main camera is used.
            this.viewCamera = UnityEngine.Camera.main;
        }
    }
    private void Update() {
        this.CheckTouchEvent();
    }
    public void SetModalLayer(string pLayerName) {
        this.modalLayer = pLayerName;
    }
    public void ClearModalLayer() {
        this.modalLayer = string.Empty;
    }
    private void CheckTouchEvent() {
    int count = UnityEngine.Input.touchCount;
    int i = 0;
        for (; i < count; i++) {
      UnityEngine.Touch touch = UnityEngine.Input.GetTouch(i);
      UnityEngine.Vector2 worldPosition = (UnityEngine.Vector2) this.viewCamera.ScreenToWorldPoint((UnityEngine.Vector3) touch.position);
            // A node is looked up only when a finger starts. A touch that began on nothing is
            // never tracked, so its later phases are skipped.
            if (!this.touchedNode.ContainsKey(touch.fingerId) && touch.phase == UnityEngine.TouchPhase.Began) {
                TouchEventNode node = TouchEventManager.SearchTouchedNode(worldPosition);
                if (node != null) {
                 this.touchedNode.Add(touch.fingerId, node);
                 node.OnTouchStart(worldPosition);
                }
            } else {
                if (!this.touchedNode.ContainsKey(touch.fingerId)) {
                    continue;
                }
        // Stationary and repeated Began phases match no case and send nothing.
        switch (touch.phase) {
                case UnityEngine.TouchPhase.Moved:
                    this.touchedNode[touch.fingerId].OnTouchMove(worldPosition);
                    break;
                case UnityEngine.TouchPhase.Ended:
                case UnityEngine.TouchPhase.Canceled:
                    this.touchedNode[touch.fingerId].OnTouchEnd(worldPosition);
                    // Removing the entry frees the finger ID, so the next touch with the same ID
                    // starts a fresh lookup.
                    this.touchedNode.Remove(touch.fingerId);
                    break;
                }
            }
        }
    }
}
