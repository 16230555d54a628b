/*
 * Target values that StateChanger moves an object's attribute, colour, scale, mass, gravity scale
 * and wet toward.
 */
using System;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public class StateChangeStateData
	{
		public float attribute;

		public Color color;

		public Vector2 scale;

		public float mass;

		public float gravityScale;

		public float wet;
	}
}
