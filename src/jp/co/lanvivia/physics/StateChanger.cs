/*
 * Moves an object one frame's step toward param.data. Scale, renderer colour, mass, gravity scale,
 * wet and attribute each advance by at most Time.deltaTime times their rate in param.velocity, and
 * stop exactly at the target. It reads the Rigidbody2D, PhysicsObject and PhysicsObjectRenderer on
 * the manager's GameObject.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class StateChanger
	{
		public void Execute(StateChangeManager manager, StateChangeParam param)
		{
			Rigidbody2D body = manager.gameObject.GetComponent<Rigidbody2D>();
			PhysicsObject physicsObject = manager.gameObject.GetComponent<PhysicsObject> ();
			PhysicsObjectRenderer renderer = manager.gameObject.GetComponent<PhysicsObjectRenderer> ();

			Vector2 newSize = Vector3.MoveTowards ((Vector2)manager.transform.localScale, param.data.scale, Time.deltaTime * param.velocity.size);
			manager.transform.localScale = newSize;

			// Each channel moves on its own; for example, a colour rate of 1 at 60 fps takes red
			// from 0.2 to about 0.217 toward a target of 1. Assigning through Color repaints every
			// renderer.
			Color c = MoveTowardsColor (renderer.Color, param.data.color, Time.deltaTime * param.velocity.color);
			renderer.Color = c;
			body.mass = Mathf.MoveTowards (body.mass, param.data.mass, Time.deltaTime * param.velocity.mass);
			body.gravityScale = Mathf.MoveTowards (body.gravityScale, param.data.gravityScale, Time.deltaTime * param.velocity.gravityScale);
			physicsObject.wet = Mathf.MoveTowards (physicsObject.wet, param.data.wet, Time.deltaTime * param.velocity.wet);
			physicsObject.attribute = Mathf.MoveTowards (physicsObject.attribute, param.data.attribute, Time.deltaTime * param.velocity.attribute);
		}

		private Color MoveTowardsColor(Color current, Color target, float maxDistanceDelta)
		{
			return new Color (Mathf.MoveTowards (current.r, target.r, maxDistanceDelta),
				Mathf.MoveTowards (current.g, target.g, maxDistanceDelta),
				Mathf.MoveTowards (current.b, target.b, maxDistanceDelta),
				Mathf.MoveTowards (current.a, target.a, maxDistanceDelta));
		}
	}
}
