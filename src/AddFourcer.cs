/*
 * Applies the stored force when play starts in a game, and again from a reset delegate registered
 * on the quest_main object.
 */
using UnityEngine;

public class AddFourcer : MonoBehaviour
{
	public Vector3 fource;

	private void Start()
	{
		//ゲーム中以外は実行しない
		if (!ExtendUtil.IsInGame())
			return;


		//力を加える
		ExtendUtil.GetRigidbody(this.gameObject).AddForce(fource);
		GameObject.FindGameObjectWithTag("quest_main").
							GetComponent<QuestionBase>().
							RegisterResetDelegate(() =>
		{
			//力を加える
			var rigid = ExtendUtil.GetRigidbody(this.gameObject);
			// Kinematic bodies ignore AddForce, so physics is re-enabled first.
			rigid.isKinematic = false;
			rigid.AddForce(fource);
		});
	}
}
