/*
 * Base for components that an owner initialises with a QuestionElement through Init.
 */
using UnityEngine;

/// <summary>
/// 問題のクリア判定に合わせて動く処理の基底（QuestionElementObject、QuestionJudgeManagerObjectが初期化する）
/// </summary>
public abstract class OnClearBehavior : MonoBehaviour
{
	public abstract void Init( QuestionElement pElement );
}
