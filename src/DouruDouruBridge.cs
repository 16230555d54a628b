/*
 * In a running game, adds a DouruDouru component at start, gives it the serialized data and
 * elements, and relays the scene question's resets to it.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.lanvivia.physics;

public class DouruDouruBridge : MonoBehaviour
{
	[SerializeField]
	private DouruDouruData data;

	[SerializeField]
	private List<DouruDouruElement> element;

	private DouruDouru dourudouru;

	// Use this for initialization
	void Start()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}

		dourudouru = gameObject.AddComponent<DouruDouru>();
		dourudouru.data = data;
		dourudouru.element = element;

		QuestionBase qb = GameObject.FindObjectOfType<QuestionBase>();
		// Requires a QuestionBase in the scene, since its reset callbacks are what drive OnReset.
		qb.RegisterResetDelegate(OnReset);
	}

	public void OnReset()
	{
		dourudouru.OnReset();
	}
	
}
