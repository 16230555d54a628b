/*
 * Settings for a drawn connection: material, start and end colours, width, and a break distance
 * that has no limit by default.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[System.Serializable]
	public class ObjectConnectionData
	{
		public Material material;

		public Color startColor;
		public Color endColor;
		public float width = 1;

		public float breakDistace = Mathf.Infinity;

	}

}
