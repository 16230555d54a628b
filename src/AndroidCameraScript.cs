/*
 * Does nothing at runtime: its only method, Awake, has an empty body.
 */
using UnityEngine;

public class AndroidCameraScript : MonoBehaviour
{
    private void Awake()
    {
    }
}
