/*
 * Serializable scale settings: per-axis change per second, bounded by default from 0 to 999.
 */
using System;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public class AutoScaleData
	{
		public Vector2 velocity;
		public Vector2 maxScale = new Vector2(999.0f, 999.0f);
		public Vector2 minScale = new Vector2(0.0f, 0.0f);
	}
}
