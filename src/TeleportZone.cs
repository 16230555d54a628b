/// <summary>
/// Moves physics bodies that enter this trigger to a randomly chosen linked zone, and keeps them
/// from being sent straight back. A shared static list holds the names or tags of objects allowed
/// to teleport, and CreateRelation fills each zone's target list, either one-way or both ways. On
/// entry the zone finds the nearest Rigidbody2D owner and checks it against that list and its own
/// received-ID list. It then moves the object and records its instance ID in the target's received
/// list. Leaving the target zone removes that ID, so an object can teleport again only after it
/// exits its arrival zone.
/// </summary>
public class TeleportZone : UnityEngine.MonoBehaviour {
    /// <summary>
    /// 座標 
    /// </summary>
  public UnityEngine.Vector2 position;
    /// <summary>
    /// Shared by every zone. Entries are matched against both an object's name and its tag.
    /// Duplicates are harmless because only IndexOf is used to check them.
    /// </summary>
    private static System.Collections.Generic.List<string> teleportObjects;
    private System.Collections.Generic.List<TeleportZone> targets;
    /// <summary>
    /// Instance IDs of objects that arrived here by teleport. While an ID is listed, that object
    /// cannot teleport out of this zone.
    /// </summary>
    private System.Collections.Generic.List<int> receiveId;
    /// <summary>
    /// Guards OnEnable so the lists, and the relations stored in them, survive the component being
    /// disabled and enabled again.
    /// </summary>
    private bool isInit;
  //=====================================================================
  // public
  //=====================================================================
    public static System.Collections.Generic.List<string> TeleportObjects {
        get {
            // Created lazily so names and tags can be registered before any zone exists.
            if ((object)teleportObjects == null) {
                teleportObjects = new System.Collections.Generic.List<string>();
            }
            return teleportObjects;
        }
    }
    public static void RegisterTeleportObjectTagOrName(string pTagOrName) {
        TeleportObjects.Add(pTagOrName);
    }
    public static void RegisterTeleportObjectTagOrName(string[] pTagOrNames) {
        for (int i = 0; i < pTagOrNames.Length; i++) {
            RegisterTeleportObjectTagOrName(pTagOrNames[i]);
        }
    }
    public static void CreateRelation(TeleportZone pT0, TeleportZone pT1, bool pIsInteractive) {
        // Both zones need the lists that OnEnable builds before they can be linked. Without
        // pIsInteractive the link is one-way: pT0 sends to pT1, but pT1 does not send back.
        pT0.targets.Add(pT1);
        if (pIsInteractive) {
            pT1.targets.Add(pT0);
        }
    }
    public static void CreateRelation(TeleportZone pT0, TeleportZone pT1) {
        CreateRelation(pT0, pT1, false);
    }
    public void Reset() {
        // The editor may call this before OnEnable has built the list.
        if ((object)this.receiveId != null) {
            this.receiveId.Clear();
        }
    }
    private void OnEnable() {
        if (!this.isInit) {
            this.isInit = true;
            this.targets = new System.Collections.Generic.List<TeleportZone>();
            this.receiveId = new System.Collections.Generic.List<int>();
            this.position = (UnityEngine.Vector2)base.gameObject.transform.position;
        }
    }
  //=====================================================================
  // add / remove
  //=====================================================================
    private void OnTriggerEnter2D(UnityEngine.Collider2D pCollider) {
        // The nearest object carrying a Rigidbody2D is what gets moved, even when a child collider
        // touched the trigger. The object itself is checked first, then its ancestors.
        UnityEngine.GameObject body = this.getGameObjectWidthRigidBody(pCollider.gameObject);
        UnityEngine.Rigidbody2D rigidBody = body.GetComponent<UnityEngine.Rigidbody2D>();
        bool isValid = this.IsValidObject(body);
     // 今回見つけた物体のID
        int bodyId = body.GetInstanceID();
    UnityEngine.Transform bodyTransform = body.transform;
    bool isChildReceived = false;
    int i;
    // If a child of the body already arrived here, the touching collider is recorded too. Its own
    // exit then matches, and the body is not sent on.
    for (i = 0; i < bodyTransform.childCount; i++) {
      if (this.receiveId.IndexOf(bodyTransform.GetChild(i).gameObject.GetInstanceID()) > -1) {
        isChildReceived = true;
        break;
      }
    }
    int colliderId = pCollider.gameObject.GetInstanceID();
    if (isChildReceived && this.receiveId.IndexOf(colliderId) == -1) {
      this.receiveId.Add(colliderId);
    }
        if (isValid && this.targets.Count > 0) {
            // The int overload of Random.Range excludes the upper bound, so each linked zone can
            // be picked with equal chance.
            TeleportZone target = this.targets[UnityEngine.Random.Range(0, this.targets.Count)];
            // A body named DRAW_ROOT is not moved itself. Instead its children are shifted, so the
            // touching collider lands on the target and the other children keep their layout.
            // Example: a target at (5,2) and a collider at (1,1) give offset (4,1), so a child at
            // (0,3) moves to (4,4).
            if (body.name.Equals("DRAW_ROOT")) {
                // The collider's ID, not the body's, is recorded here. This matches the ID that
                // OnTriggerExit2D picks for DRAW_ROOT.
                target.receiveId.Add(pCollider.gameObject.GetInstanceID());
                float offsetX, offsetY;
                int childIndex;
                UnityEngine.Transform child;
                UnityEngine.Vector3 childPosition;
                UnityEngine.Vector3 targetPosition = target.transform.position;
                offsetX = targetPosition.x - pCollider.gameObject.transform.position.x;
                {
                    UnityEngine.Vector3 targetPos = target.transform.position;
                    offsetY = targetPos.y - pCollider.gameObject.transform.position.y;
                    for (childIndex = 0; childIndex < body.transform.childCount; childIndex++) {
                        child = body.transform.GetChild(childIndex);
                        childPosition = child.position;
                        childPosition.x = childPosition.x + offsetX;
                        childPosition.y = childPosition.y + offsetY;
                        child.position = childPosition;
                    }
                }
            } else {
                target.receiveId.Add(bodyId);
                // The full position, z included, is copied from the target.
                body.transform.position = target.transform.position;
            }
            // The velocity is cleared so the body does not keep its old motion after arriving.
            rigidBody.velocity = UnityEngine.Vector2.zero;
        }
    }
    private void OnTriggerExit2D(UnityEngine.Collider2D pCollider) {
        UnityEngine.GameObject body = this.getGameObjectWidthRigidBody(pCollider.gameObject);
        int id = body.GetInstanceID();
        // Uses the same ID choice as the entry path, so the ID the sending zone recorded is the
        // one removed here.
        if (body.name.Equals("DRAW_ROOT")) {
            id = pCollider.gameObject.GetInstanceID();
        }
        if (this.receiveId.IndexOf(id) > -1) {
            this.receiveId.Remove(id);
        }
    }
  private bool IsValidObject(UnityEngine.GameObject pObject)
  {
    bool notReceived = this.receiveId.IndexOf(pObject.GetInstanceID()) == -1;
    bool nameMatched = TeleportZone.TeleportObjects.IndexOf(pObject.name) > -1;
    bool tagMatched = TeleportZone.TeleportObjects.IndexOf(pObject.tag) > -1;
    // For DRAW_ROOT, one received child blocks the whole body, because arrivals for DRAW_ROOT are
    // recorded by collider ID.
    if (pObject.name.Equals("DRAW_ROOT")) {
      for (int i = 0; i < pObject.transform.childCount; i++) {
        int childId = pObject.transform.GetChild(i).gameObject.GetInstanceID();
        if (this.receiveId.IndexOf(childId) > -1) {
          notReceived = false;
          break;
        }
      }
    }
    // Allowed only when the object has not been received here and either its name or its tag is
    // registered.
    return notReceived && (nameMatched ? true : tagMatched);
  }
  private UnityEngine.GameObject getGameObjectWidthRigidBody(UnityEngine.GameObject pObject)
  {
    // Walks up the parents until a Rigidbody2D is found, checking the object itself first.
    UnityEngine.Rigidbody2D rigidBody = pObject.GetComponent<UnityEngine.Rigidbody2D>();
    if (rigidBody != null)
      return pObject;
    return this.getGameObjectWidthRigidBody(pObject.transform.parent.gameObject);
  }
}
