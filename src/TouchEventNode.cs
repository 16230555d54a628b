/// <summary>
/// Holds per-phase lists of touch listeners and calls them when TouchEventManager reports a start,
/// move or end on this node. The listeners live in an array of three lists indexed by TouchType.
/// The virtual On methods can be overridden to change how events are dispatched.
/// </summary>
public class TouchEventNode : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Index 0 is START, 1 is MOVE and 2 is END. The constructor creates each list, so none is
    /// null.
    /// </summary>
    private System.Collections.Generic.List<System.Action<UnityEngine.Vector2>>[] onTouchDelegate;
    public TouchEventNode() {
        this.onTouchDelegate = new System.Collections.Generic.List<System.Action<UnityEngine.Vector2>>[3];
    int pType =0;
        for (; pType < 3; pType++) {
        this.onTouchDelegate[pType] = new System.Collections.Generic.List<System.Action<UnityEngine.Vector2>>();
        }
    }
    public virtual void OnTouchStart(UnityEngine.Vector2 pCoords) {
        this.CallEventListeners<UnityEngine.Vector2>(this.onTouchDelegate[(int)TouchEventNode.TouchType.START], pCoords);
    }
    public virtual void OnTouchMove(UnityEngine.Vector2 pCoords) {
        this.CallEventListeners<UnityEngine.Vector2>(this.onTouchDelegate[(int)TouchEventNode.TouchType.MOVE], pCoords);
    }
    public virtual void OnTouchEnd(UnityEngine.Vector2 pCoords) {
        this.CallEventListeners<UnityEngine.Vector2>(this.onTouchDelegate[(int)TouchEventNode.TouchType.END], pCoords);
    }
    /// <summary>
    /// Adding the same listener twice makes it run twice per event.
    /// </summary>
    public void AddTouchListener(TouchEventNode.TouchType pPhase, System.Action<UnityEngine.Vector2> pListener) {
        if (pPhase <= TouchEventNode.TouchType.COUNT) {
            this.AddDelegate<System.Action<UnityEngine.Vector2>>(this.onTouchDelegate[(int)pPhase], pListener);
        }
    }
    public void RemoveTouchListener(TouchEventNode.TouchType pPhase, System.Action<UnityEngine.Vector2> pListener) {
        if (pPhase <= TouchEventNode.TouchType.COUNT) {
            this.RemoveDelegate<System.Action<UnityEngine.Vector2>>(this.onTouchDelegate[(int)pPhase], pListener);
        }
    }
    /// <summary>
    /// The list is copied first, so listeners added or removed during the call count only from the
    /// next event.
    /// </summary>
    private void CallEventListeners<T>(System.Collections.Generic.List<System.Action<T>> pList, T pCoords) {
        foreach (System.Action<T> listener in pList.ToArray()) {
            listener.Invoke(pCoords);
        }
    }
    private void AddDelegate<T>(System.Collections.Generic.List<T> pList, T pDelegate) {
        pList.Add(pDelegate);
    }
    private void RemoveDelegate<T>(System.Collections.Generic.List<T> pList, T pDelegate) {
        // Delegates compare equal by target and method, so a separately created delegate for the
        // same method can remove a listener. Only the first match is removed.
        int index = pList.IndexOf(pDelegate);
        if (index >= 0) {
            pList.Remove(pDelegate);
        }
    }
  //=====================================================================
  // enum
  //=====================================================================
  public enum TouchType {
    START,
    MOVE,
    END,
    /// <summary>
    /// Counts the phases; it is not a phase itself.
    /// </summary>
    COUNT,
  }
}
