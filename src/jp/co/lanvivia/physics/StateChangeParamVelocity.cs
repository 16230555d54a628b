/*
 * Per-second rates at which StateChanger moves each property toward its target; a rate of 1 means
 * one unit per second.
 */
using System;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public class StateChangeParamVelocity
	{
		public float color = 1.0f;

		public float size = 1.0f;

		public float mass = 1.0f;

		public float gravityScale = 1.0f;

		public float wet = 1.0f;

		public float attribute = 1.0f;
	}
}
