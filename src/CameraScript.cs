/*
 * Shrinks the attached camera's viewport in Start so the picture keeps a 1136×640 landscape
 * aspect, centred with bars on two sides.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    const int TARGET_WIDTH  = 1136;
    const int TARGET_HEIGHT = 640;

    void Awake () {
    }
	
	void Start () {
        Camera targetCamera = base.gameObject.GetComponent<Camera>();
        float targetAspect      = (float)TARGET_HEIGHT / (float)TARGET_WIDTH;
        float windowAspect      = (float)Screen.height / (float)Screen.width;
        float scaleWidth;

        // A wider screen such as 2000×900 (aspect 0.45) gives scaleWidth 0.45/0.563≈0.80, so there
        // are bars left and right and x starts at 0.10. A taller screen gets bars top and bottom
        // instead.
        if(targetAspect > windowAspect)
        {
            scaleWidth          = windowAspect / targetAspect;
            targetCamera.rect   = new Rect((1.0f - scaleWidth) / 2.0f, 0.0f, scaleWidth, 1.0f);
        }
        else
        {
            scaleWidth          = targetAspect / windowAspect;
            targetCamera.rect   = new Rect(0.0f, (1.0f - scaleWidth) / 2.0f, 1.0f, scaleWidth);
        }
    }
}
