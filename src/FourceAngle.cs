/*
 * Sets the object's world rotation to angle every frame, after Update runs.
 */
using UnityEngine;

public class FourceAngle : MonoBehaviour {
    public Vector3 angle;

    void LateUpdate () {
        gameObject.transform.eulerAngles = angle;
    }
}
