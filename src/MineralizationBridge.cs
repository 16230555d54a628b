/*
 * In game only, adds a Mineralization component to this object at start, gives it the configured
 * stone colour, and registers OnReset with the scene's question so that resets reach it.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class MineralizationBridge : MonoBehaviour
{
    [SerializeField]
    Color stoneColor;

    Mineralization area;

    void Start()
    {
        if (!ExtendUtil.IsInGame())
        {
            return;
        }

        area = this.gameObject.AddComponent<Mineralization>();
        area.stoneColor = stoneColor;

        var question = FindObjectOfType<QuestionBase>();
        question.RegisterResetDelegate(OnReset);
    }

    public void OnReset()
    {
        area.OnReset();
    }
}
