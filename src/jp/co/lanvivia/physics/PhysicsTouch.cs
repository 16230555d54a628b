/*
 * One tracked pointer: its identifier, its Unity touch phase and its world position.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class PhysicsTouch
	{

		public int identifier;
		public TouchPhase phase;
		public Vector3 position;

		public PhysicsTouch(int identifier)
		{
			this.identifier = identifier;
		}

	}
}
