using UnityEngine;
using jp.co.lanvivia.physics;


public class DrawObjectBreakAreaBridge : MonoBehaviour
{
	public bool IsTrigger;



	private DrawObjectBreakArea obj;

	/// <summary>
	/// Outside a running game no area is added, so OnReset would hit a null obj and OnDestroy has nothing to release.
	/// </summary>
	private void Start()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}

		obj = gameObject.AddComponent<DrawObjectBreakArea>();
		obj.isTrigger = IsTrigger;

		QuestionBase qb = GameObject.FindObjectOfType<QuestionBase>();
		qb.RegisterResetDelegate(OnReset);
	}

	public void OnReset()
	{
		obj.OnReset();
	}

    /// <summary>
    /// On destroy, split pieces are released so they are not lost with their Divided parents.
    /// </summary>
    private void OnDestroy()
    {
        if (obj != null)
        {
            obj.ReleaseDrawObjects();
        }
    }
}
