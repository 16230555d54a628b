using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PolygonCollider2D))]
public class PolygonCollider2DOffset : MonoBehaviour
{

	private PolygonCollider2D polygonCollider;

	/// <summary>
	/// Cached original outline; offsets and scales are always applied to this, never compounded on
	/// prior results. It is serialized so that a reload or a copy keeps it.
	/// </summary>
	[SerializeField, HideInInspector]
	private Vector2[] points;

	public Vector2 offset = Vector2.zero;
	public Vector2 scale = Vector2.one;

	private void OnEnable()
	{
		polygonCollider = gameObject.GetComponent<PolygonCollider2D>();
		if (points == null || points.Length == 0)
		{
			Debug.Log("INIT");
			points = polygonCollider.points;
		}
	}

	private void OnValidate()
	{
		if (polygonCollider == null)
		{
			polygonCollider = gameObject.GetComponent<PolygonCollider2D>();
			if (points == null || points.Length == 0)
			{
				Debug.Log("INIT");
				points = polygonCollider.points;
			}
		}
	}

	public void ApplyOffsetAndScale()
	{
		var results = new List<Vector2>();
		foreach (var pos in points)
		{
			// Offset is added before scaling: point (1,0), offset (1,0), scale (2,1) gives (4,0).
			var target = new Vector2((pos.x + offset.x) * scale.x, (pos.y + offset.y) * scale.y);
			results.Add(target);

			// Assigned inside the loop, so the collider holds a partial outline until the last
			// point is added.
			polygonCollider.points = results.ToArray();
		}
	}



}
