/*
 * Widens or narrows the attached camera's viewport so the preferred aspect is kept, but only when
 * the screen is wider than screenSize; it runs once in Awake.
 */
using UnityEngine;

public class AspectProtector : MonoBehaviour {
	[SerializeField] private Vector2 screenSize;
	[SerializeField] private Vector2 preferrdSize;
	/// <summary>
	/// メインカメラの自動補正を行います。
	/// </summary>
	void Awake () {
        //ビュー調整
        float preferdRate = (screenSize.x / screenSize.y);
        float nowRate = ((float)Screen.width / (float)Screen.height);
        if (nowRate <= preferdRate)
        {
            return;
        }
		Camera camera = gameObject.GetComponent<Camera>();
		float preferd = preferrdSize.y / preferrdSize.x;
		float now = (float)Screen.height / (float)Screen.width;
		// Example: preferrdSize 9x16 gives preferd 1.78, and a 1920x1080 screen gives now 0.5625,
		// so abort is about 0.32 and the viewport becomes a centered column.
		if(preferd > now) {
			float abort = now / preferd;
			camera.rect = new Rect((1f-abort)*0.5f, 0f, abort, 1f);
		} else {
			float abort = preferd / now;
			camera.rect = new Rect(0f, (1f-abort)*0.5f, 1f, abort);
		}
	}
}
