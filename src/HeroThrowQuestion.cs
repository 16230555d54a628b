/*
 * Ties a throw challenge to question judging: it registers a QuestionElement with the judge
 * manager, forwards resets to the HeroThrowManager, and marks the element clear once the throw has
 * ended with a score at or above requireScore.
 */
using UnityEngine;

public class HeroThrowQuestion : MonoBehaviour {

    [SerializeField]
    private int requireScore;
    [SerializeField]
    private jp.co.lanvivia.physics.HeroThrowManager manager;

    private QuestionElement element;
    // Use this for initialization
    void Start () {
        if (!ExtendUtil.IsInGame())
        {
            return;
        }
        element = QuestionElement.Create(gameObject);
        element.AllDeleteOnClearEvents();
        var jm = FindObjectOfType<QuestionJudgeManager>();
        jm.AddElement(element);

        var qb = FindObjectOfType<QuestionBase>();
        qb.RegisterResetDelegate(OnReset);
    }
    public void OnReset()
    {
        manager.OnReset();
    }

    void Update()
    {
        if(manager.IsDone && manager.Score >= requireScore)
        {
            if (element != null)
            {
                element.IsClear = true;
            }
            // Runs on every frame while the condition holds, not only on the first.
            manager.OnClear();
        }
    }
}
