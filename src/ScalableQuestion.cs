/*
 * Applies per-question settings to the shared scalable view. At start it finds the manager on the
 * object tagged scalable_root, starts the question and sets the scale, and can also set the camera
 * culling mask and hide the latter objects. When disabled, it asks the manager to restore the
 * normal view.
 */
using UnityEngine;

public class ScalableQuestion : MonoBehaviour
{
    // スケール率.
    public float scale = 1f;

    // カメラのカリングを変える場合(true)
    public bool useCullMask;

    // カメラのCullMask設定.
    public LayerMask cullMask;

	// 後ろを隠すか.
	public bool hideLatter;

    // 管理クラス.
    ScalableQuestionManager micro;

    void Start()
    {
        var obj = GameObject.FindGameObjectWithTag("scalable_root");
        // With no tagged root, micro stays null, which makes OnDisable and OnValidate do nothing.
        if (obj == null)
        {
            return;
        }

        micro = obj.GetComponent<ScalableQuestionManager>();

        // スケール拡大.
        micro.OnStartQuestion();
        micro.SetScale(scale);

        if (useCullMask)
        {
            micro.Camera.cullingMask = cullMask;
        }

		if (hideLatter)
		{
			micro.SetLatterState(false);
		}
    }

    void OnDisable()
    {
        if (micro == null)
        {
            return;
        }

        // スケールを戻す.
        micro.OnQuitQuestion();
    }

    void OnValidate()
    {
        if (micro == null)
        {
            return;
        }

        micro.SetScale(scale);
    }
}
