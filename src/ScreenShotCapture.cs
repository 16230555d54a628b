/*
 * Forwards a capture request to the utility manager's CaptureScreenshot.
 */
using UnityEngine;

public class ScreenShotCapture : MonoBehaviour {

    public void Capture()
    {
        UtilityManagerScript.Instance.CaptureScreenshot();
    }
}
