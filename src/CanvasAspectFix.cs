/*
 * On Awake, raises the CanvasScaler's reference height for screens proportionally taller than
 * 1136×640. Wider screens leave the scaler untouched.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class CanvasAspectFix : MonoBehaviour
{
    const int TARGET_WIDTH  = 1136;
    const int TARGET_HEIGHT = 640;

    [SerializeField]
    private Vector2 referenceResolution;

    private void Awake()
    {
        float windowAspect  = (float)Screen.height / (float)Screen.width;
        float targetAspect  = (float)TARGET_HEIGHT / (float)TARGET_WIDTH;
        CanvasScaler scaler = this.gameObject.GetComponent<CanvasScaler>();

        if(windowAspect < targetAspect )
            return;

        // For example, 1024×768 gives 0.75/0.563≈1.33, so a 1136×640 reference becomes about
        // 1136×852.
        float scaleWidth = windowAspect / targetAspect;

        scaler.referenceResolution = new Vector2(
            referenceResolution.x,
            referenceResolution.y * scaleWidth);
    }
}
