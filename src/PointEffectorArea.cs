/*
 * At start, tints every child sprite by the sign of the PointEffector2D force: a positive
 * magnitude gets positiveColor, and zero or negative gets negativeColor.
 */
using UnityEngine;

public class PointEffectorArea : MonoBehaviour
{


	public static readonly Color32 positiveColor = new Color32(122, 150, 178, 255);
	public static readonly Color32 negativeColor = new Color32(178, 122, 178, 255);


	void Start()
	{
		var point = gameObject.GetComponent<PointEffector2D>();

		var color = point.forceMagnitude > 0 ? positiveColor : negativeColor;

		var renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

		foreach (var renderer in renderers)
		{
			renderer.color = color;
		}
	}

}
