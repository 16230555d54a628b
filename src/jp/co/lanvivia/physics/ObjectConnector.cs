/*
 * Draws a line for a joint and breaks it past a set distance. Each frame, Update works out both
 * anchor points. CheckBreak latches isDisable once they are farther apart than data.breakDistace.
 * UpdateLine then either hides the line and disables the joint, or redraws the line between the
 * points. OnReset clears the latch and re-enables the joint and LineRenderer with data's material
 * and colours.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[RequireComponent(typeof(LineRenderer))]
	public class ObjectConnector : MonoBehaviour
	{
		public ObjectConnectionData data;

		private AnchoredJoint2D joint;

		private LineRenderer lineRenderer;

		private bool isDisable;

		public bool IsDisable
		{
			get {
				return isDisable;
			}
		}

		private void Start()
		{
			OnReset ();
		}

		private void Update()
		{
			Vector2 p0 = (Vector2)base.transform.position + joint.anchor;
			Vector2 p1 = (Vector2)joint.connectedBody.transform.position + joint.connectedAnchor;
			CheckBreak (p0, p1);
			UpdateLine (p0, p1);
		}

		private void CheckBreak(Vector2 p0, Vector2 p1)
		{
			if (isDisable) {
				return;
			}
			if (Vector3.Distance (p0, p1) > data.breakDistace) {
				isDisable = true;
			}
		}

		private void UpdateLine(Vector2 p0, Vector2 p1)
		{
			if (isDisable) {
				lineRenderer.SetWidth (0f, 0f);
				joint.enabled = false;
				return;
			}
			lineRenderer.SetPosition (0, new Vector3 (p0.x, p0.y, 1f));
			lineRenderer.SetPosition (1, new Vector3 (p1.x, p1.y, 1f));
			// Each end's width is data.width times that end's x scale; for example, width 0.2 with
			// scales 2 and 1 tapers from 0.4 to 0.2.
			lineRenderer.SetWidth (data.width * base.transform.localScale.x, data.width * joint.connectedBody.transform.localScale.x);
		}

		public void OnReset()
		{
			isDisable = false;
			if (joint == null) {
				joint = base.gameObject.GetComponent<AnchoredJoint2D>();
			}
			joint.enabled = true;
			if (lineRenderer == null) {
				lineRenderer = base.gameObject.GetComponent<LineRenderer> ();
			}
			lineRenderer.enabled = true;
			lineRenderer.material = data.material;
			lineRenderer.SetColors (data.startColor, data.endColor);
		}
	}
}
