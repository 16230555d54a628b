/*
 * Keeps a locked object yellow and, after it is hit by a draw_root object, releases it three
 * updates later and switches it to moveColor. Locking and releasing recolor only when the
 * IsKinematic state is changing. The reset hook clears the hit flag and countdown.
 */
using UnityEngine;

public class StandStillObject : LockedObject {

    public Color moveColor;

    bool released;
    int counter = -1;

    /// <summary>
    /// ê√é~ÉIÉuÉWÉFÉNÉgÇÕîÕàÕÅXÇÃèÍçáÇ≈
    /// </summary>
    /// <returns>The all.</returns>
    /// <param name="pTag">P tag.</param>
    public static StandStillObject[] InitAll(string pTag) {

        GameObject[] _objects = GameObject.FindGameObjectsWithTag(pTag);
        StandStillObject[] _array = new StandStillObject[_objects.Length];

        for (int i = 0; i < _objects.Length; i++) {

            // The color is read before AddComponent because Awake at once paints the sprite
            // yellow.
            Color _moveColor = _objects[i].GetComponent<SpriteRenderer>().color;
            StandStillObject _object = _objects[i].AddComponent<StandStillObject>();

            _object.moveColor = _moveColor;

            _array[i] = _object;
        }

        return _array;
    }

    public override void ReleaseRigidbody() {

        if (IsKinematic) { SetColor(moveColor); }

        base.ReleaseRigidbody();
    }

    public override void LockRigidbody() {

        if (!IsKinematic) { SetColor(Color.yellow); }

        base.LockRigidbody();
    }

    void Awake() {

        SetColor(Color.yellow);
    }

    protected override void Start() {

        if (!ExtendUtil.IsInGame()) { return; }

        base.Start();

        SetColor(Color.yellow);
    }

    void OnCollisionEnter2D(Collision2D pCollision) {

        if (pCollision.gameObject.tag.Equals("draw_root") && !released) {

            released = true;

            counter = 2;
        }
    }

    public override void OnResetAction() {

        released = false;
        counter = -1;
    }

    /// <summary>
    /// Trace: a hit sets 2; updates take it to 1, then 0, and at 0 the release runs and the counter
    /// idles at -1.
    /// </summary>
    void Update() {

        if (counter == -1) {
            return;
        }

        if (counter == 0) {

            ReleaseRigidbody();
        }

        counter--;
    }
}
