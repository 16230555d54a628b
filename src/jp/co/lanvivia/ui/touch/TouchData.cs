/*
 * A plain, mutable record of one touch: finger id, phase and screen position.
 */
using UnityEngine;

namespace jp.co.lanvivia.ui.touch
{
	public class TouchData {
		public int identifier;
		public TouchPhase phase;
		public Vector2 position;
	}
}
