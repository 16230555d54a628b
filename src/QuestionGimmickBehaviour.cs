/*
 * Base class for gimmicks that run only in game. Start registers OnReset with the scene's
 * QuestionBase and then calls OnStart, and Update forwards to OnUpdate.
 */
using UnityEngine;

public abstract class QuestionGimmickBehaviour : MonoBehaviour
{
    void Start()
    {
        if (! IsInGame())  return;  // ゲーム中以外では動かさない

        // 既定動作
        FindObjectOfType<QuestionBase>().RegisterResetDelegate(OnReset);  // リセットイベントの登録

        // 個別の処理があれば呼び出す
        OnStart();
    }

    void Update()
    {
        if (! IsInGame())  return;  // ゲーム中以外では動かさない

        // 個別の処理があれば呼び出す
        OnUpdate();
    }

    protected bool IsInGame()
    {
        return ExtendUtil.IsInGame();
    }

    /// <summary>
    /// Creates a default element on this object with no clear listeners and adds it to the judge
    /// manager, so the manager's every-frame check includes it.
    /// </summary>
    protected QuestionElement CreateQuestionElement()
    {
        QuestionJudgeManager judgeManager  = FindObjectOfType<QuestionJudgeManager>();
        QuestionElement questionElement    = QuestionElement.Create(gameObject);

        questionElement.AllDeleteOnClearEvents();
        judgeManager.AddElement(questionElement);

        return questionElement;
    }

    protected abstract void OnStart();

    protected abstract void OnUpdate();

    protected abstract void OnReset();
}
