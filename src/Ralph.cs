/*
 * Makes three named arm parts ignore collisions with every "quest_item" object. In game, it then
 * lets each item's parent Rigidbody2D move under physics.
 */
using UnityEngine;
using System;
public class Ralph : MonoBehaviour
{	
	void Start()
	{
		//手足のパーツ取る
		GameObject[] hands = new GameObject[3]
		{
			GameObject.Find("parts_ralph_ninoude"),
			GameObject.Find("parts_ralph_ude"),
			GameObject.Find("parts_ralph_te")
		};

		//食べれるオブジェクトを取る
		GameObject[] foods = GameObject.FindGameObjectsWithTag("quest_item");

		//手足と食べれる物との当たり判定を無視させる
		for (int i = 0; i < hands.Length; i++)
		{
			Collider2D hand = hands[i].GetComponent< Collider2D >();

			for (int f = 0; f < foods.Length; f++)
			{
				// Skips an item that is itself one of the arm parts.
				if (Array.IndexOf(hands, foods[f]) == -1)
				{
					Collider2D food = foods[f].GetComponent< Collider2D >();
					
					Physics2D.IgnoreCollision(hand, food);
				}
			}
		}

		// ゲーム外では処理を止める
		if (! ExtendUtil.IsInGame())  return;


		for (int i = 0; i < foods.Length; i++)
		{
			// Each item needs a parent with a Rigidbody2D for this line to work.
			foods[i].transform.parent.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
		}
	}
}
