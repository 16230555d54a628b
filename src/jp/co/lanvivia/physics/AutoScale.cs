/*
 * Changes this transform's local scale every physics step at a constant rate from data, clamped
 * per axis. Reset restores the start scale.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class AutoScale : MonoBehaviour
	{
		public AutoScaleData data;

		private Vector2 startScale;

		// Use this for initialization
		public void Start () {
			// Only x and y are kept; writing the Vector2 back sets the local z scale to 0.
			startScale = transform.localScale;
		}
		
		// Update is called once per frame
		public void FixedUpdate ()
		{
			if (this.data == null)
			{
				return;
			}

			Vector2 scale = transform.localScale;
			// Example: velocity (0.5, 0), fixedDeltaTime 0.02 and scale (1, 1) give (1.01, 1) per
			// step. Min is applied last, so maxScale wins if it is below minScale.
			scale += this.data.velocity * Time.fixedDeltaTime;
            scale.x = Mathf.Max( scale.x, this.data.minScale.x );
            scale.y = Mathf.Max( scale.y, this.data.minScale.y );
            scale.x = Mathf.Min( scale.x, this.data.maxScale.x );
            scale.y = Mathf.Min( scale.y, this.data.maxScale.y );
			transform.localScale = scale;
		}

		public void Reset()
		{
			transform.localScale = startScale;
            Debug.Log(startScale + " / " + transform.localScale);
		}
	}
}
