/*
 * Plays a clear animation before a question is cleared: the clear callback registered with the
 * judge manager turns off input, calls PreventGameClear and fires the Animator's Start trigger,
 * and the listener's animation-end action turns input back on and calls GameClear.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationEventListener))]
public class ClearAnimationController : MonoBehaviour {
    /// <summary>
    /// クリア時に書いた絵を消すかどうか
    /// </summary>
    public bool isRemoveDrawObjects = false;

    void Start () {
        QuestionBase _question = this.gameObject.GetComponent<QuestionBase>();
        Animator _anim = this.gameObject.GetComponent<Animator>();
        AnimationEventListener _listener = this.gameObject.GetComponent<AnimationEventListener>();
        // All four components are read from this same GameObject, and none of them is checked for
        // null.
        QuestionJudgeManager _manager = this.gameObject.GetComponent<QuestionJudgeManager>();

        _manager.RegisterOnGameClearDelegate(() =>
        {
            if (isRemoveDrawObjects)
            {
                SingletonScript<PhysicsDrawManagerScript>.Instance.ClearDrewObjects();
            }
            _question.SetIsReceiveInput(false);
            _manager.PreventGameClear();
            _anim.SetTrigger("Start");
        });

        _listener.onAnimationEndAction += () =>
        {
            _question.SetIsReceiveInput(true);
            _manager.GameClear();
        };
        
    }
}
