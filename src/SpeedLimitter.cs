/*
 * Caps the speed of the parent's Rigidbody2D each physics step while keeping its direction; a
 * limit of 0 or less means no cap. Example: velocity (6, 8), speed 10, limit 5 becomes (3, 4).
 */
using UnityEngine;

public class SpeedLimitter : MonoBehaviour {

    public float limit;

    Rigidbody2D mRigidbody;

    void Awake() {

        if (limit <= 0) { limit = float.PositiveInfinity; }

        mRigidbody = transform.parent.gameObject.GetComponent<Rigidbody2D>();
    }

    void FixedUpdate() {

        Vector2 _velocity = mRigidbody.velocity;
        float _magnitude = _velocity.magnitude;

        if (_magnitude > limit) {

            Debug.Log("[SpeedLimitter # Update] Over speed ... --> " + _magnitude);

            Vector2 _normalized = mRigidbody.velocity.normalized;

            _normalized.x *= limit;
            _normalized.y *= limit;

            mRigidbody.velocity = _normalized;
        }
    }
}
