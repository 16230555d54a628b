/*
 * Checks that the objects in order are hit, by a collider with the target tag, in list sequence.
 * Each first hit appends the object to correction. Update compares correction with the matching
 * part of order, fades matched sprites to transparent, and resets on a mismatch. The element is
 * clear once every object has been hit in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class KendamaClearElement : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> order;

	[SerializeField]
	private string target;

	private QuestionElement element;

	private List<GameObject> correction = new List<GameObject>();

	void Start()
	{

		if (!ExtendUtil.IsInGame())
		{
			return;
		}

		foreach (GameObject o in order)
		{
			var _e = o.AddComponent<EventTarget>();
			_e.AddOnHitAction(delegate(Collider2D collider)
			{
				if (collider.gameObject.tag != target)
				{
					return;
				}
				// Hitting a recorded object that is not the latest one resets progress, and that
				// hit is not recorded; hitting the latest one again changes nothing.
				var contain = correction.Contains(_e.gameObject);

				if (contain && correction[correction.Count - 1].GetInstanceID() != _e.gameObject.GetInstanceID())
				{
					//不正解
					ResetClear();
				}
				if (!contain)
				{
					correction.Add(_e.gameObject); ;
				}
			});

			var question = FindObjectOfType<QuestionBase>();
			question.RegisterResetDelegate(delegate
			{
				ResetClear();
			});
		}


	}
	void Update()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		if (element == null)
		{
			element = QuestionElement.Create(gameObject);
			element.AllDeleteColliderEvents();
			FindObjectOfType<QuestionJudgeManager>().AddElement(element);
		}

		// The loop stops at the shorter list. For example, with order A,B,C and correction A,C, A
		// fades, then C fails to match B, so everything resets.
		for (int i = 0; i < order.Count; i++)
		{
			if (i > correction.Count - 1)
			{
				break;
			}

			if (order[i].GetInstanceID() != correction[i].GetInstanceID())
			{
				ResetClear();
				break;
			}

			var render = correction[i].GetComponent<SpriteRenderer>();
			render.color = new Color(render.color.r, render.color.g, render.color.b, 0);
		}

		element.IsClear = correction.Count == order.Count;
	}

	private void ResetClear()
	{
		foreach (var c in correction)
		{
			var render = c.GetComponent<SpriteRenderer>();
			render.color = new Color(render.color.r, render.color.g, render.color.b, 1);
		}
		correction.Clear();
	}

}
