using UnityEngine;
using System.Collections;

/// <summary>
/// Holds this object's rigidbody kinematic for `time` seconds after start, and again after every
/// reset of the main question.
/// </summary>
public class RigidbodyReleaseTimer : MonoBehaviour
{
	public float time = 0.1f;		//Rigidbody2Dを外す時間

	void Start()
	{
		StartCoroutine(Relase()); //Relase()関数を動かす  Update()みたいな感じ

		//メインクエストのリセットイベント登録
		GameObject mainQuestion = GameObject.FindGameObjectWithTag("quest_main");
		QuestionBase question = mainQuestion.GetComponent<QuestionBase>();
		// Without a QuestionBase on the tagged object, the hold happens only once, at start.
		if (question != null)
		{
			question.RegisterResetDelegate(ResetAction);
		}
	}

	private void ResetAction()
	{
		// Stops any earlier wait so it cannot release the body partway through the new hold.
		StopAllCoroutines();
		StartCoroutine(Relase());
	}

	IEnumerator Relase()
	{
		ExtendUtil.GetRigidbody(gameObject).isKinematic = true;
		yield return new WaitForSeconds(time); //指定した時間を待つ　制限時間的な
		ExtendUtil.GetRigidbody(gameObject).isKinematic = false;
	}
}
