/*
 * In game, adds an AutoScale carrying the serialized data and registers its Reset with the
 * question, so the scale returns to its start value.
 */
using jp.co.lanvivia.physics;
using UnityEngine;

public class AutoScaleBridge : MonoBehaviour
{
	[SerializeField]
	private AutoScaleData data;

	private AutoScale autoScale;
	
	// Use this for initialization
	private void Start ()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}

		autoScale = gameObject.AddComponent<AutoScale>();
		autoScale.data = data;

		// リセット時のコールバックを登録
		var question = FindObjectOfType<QuestionBase>();
		question.RegisterResetDelegate(Reset);
	}

	public void Reset()
	{
		autoScale.Reset();
	}
}
