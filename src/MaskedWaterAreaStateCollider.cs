/*
 * Each frame, activates the collider's object only while the container holds more poured-in liquid
 * than value.
 */
using UnityEngine;

public class MaskedWaterAreaStateCollider : MonoBehaviour 
{
	[SerializeField]
	private MaskedWaterAreaContents area;

	[SerializeField]
	private float value;

	[SerializeField]
	private Collider2D collider;


	void Update()
	{
		collider.gameObject.SetActive(area.Additional > value);
	}
}
