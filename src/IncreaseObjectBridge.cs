/*
 * Adds an IncreaseObject to its own GameObject at start and copies the three serialized settings
 * into it. It also hooks that object's reset into the scene's QuestionBase reset delegate, so
 * copies made during play are cleared on reset.
 */
using UnityEngine;

public class IncreaseObjectBridge : MonoBehaviour
{
    [SerializeField]
    private bool increaseBySelf;

    private jp.co.lanvivia.physics.IncreaseObject increase;

    [SerializeField]
    private string targetTag = "draw_root";
    [SerializeField]
    private bool isCopyTag = true;

    private void Start()
    {
        if (!ExtendUtil.IsInGame())
        {
            return;
        }

        this.increase = this.gameObject.AddComponent<jp.co.lanvivia.physics.IncreaseObject>();
        this.increase.targetTag = this.targetTag;
        this.increase.isCopyTag = this.isCopyTag;
        this.increase.increaseBySelf = this.increaseBySelf;

        // In game, a QuestionBase must exist in the scene, since its result is used without a null
        // check.
        var question = GameObject.FindObjectOfType<QuestionBase>();
        question.RegisterResetDelegate(this.OnReset);
    }

    public void OnReset()
    {
        this.increase.OnReset();
    }
}
