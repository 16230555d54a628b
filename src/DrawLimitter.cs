using UnityEngine;

/// <summary>
/// Turns drawing input off once the count of draw_root objects with a Rigidbody2D reaches limit.
/// </summary>
public class DrawLimitter : MonoBehaviour
{
    public int limit = 1;

    /// <summary>
    /// Follows the count each frame, so it comes back once the drawn objects are gone (a reset
    /// destroys them only at the end of its frame).
    /// </summary>
    private bool canDraw = true;

    private bool isCleared;

    private bool state;
	private void Start ()
    {
        state = true;
        QuestionBase questionBase = GameObject.FindGameObjectWithTag("quest_main").GetComponent<QuestionBase>();
        if (questionBase != null)
        {
            questionBase.RegisterResetDelegate(new System.Action(ClearDrawState));
            questionBase.gameObject.GetComponent<QuestionJudgeManager>().RegisterOnGameClearDelegate(() => {
                isCleared = true;
                ClearDrawState();
            });
        }
	}
	
	// Update is called once per frame
	private void LateUpdate ()
    {
        // After a game clear the limit stops being checked.
        if (isCleared)
        {
            return;
        }
        GameObject[] objs = GameObject.FindGameObjectsWithTag("draw_root");

        int count = 0;

        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].GetComponent<Rigidbody2D>() != null)
            {
                count++;
            }

        }
        canDraw = count < limit;
        // Input is set only when the state changes, and only while a PhysicsDrawManagerScript
        // exists.
        if (SingletonScript<PhysicsDrawManagerScript>.Instance != null && state != canDraw)
        {
            state = canDraw;
            InputValidator.Instance.Value = canDraw;
        }
    }

    /// <summary>
    /// Runs on reset and on clear; input is turned back on only if it had been turned off.
    /// </summary>
    private void ClearDrawState()
    {
        canDraw = true;
        if (SingletonScript<PhysicsDrawManagerScript>.Instance != null)
        {
            Debug.Log(state);
            if (!state)
            {
                InputValidator.Instance.Value = true;
            }
        }
        state = true;        
    }
}
