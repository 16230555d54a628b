using UnityEngine;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// A finger body that follows its touch. On Init it grabs the body under the touch, joins it
	/// through PhysicsFingerConnectTarget and carries it with the touch until disposed.
	/// </summary>
	public class PhysicsFinger : MonoBehaviour
	{
		private PhysicsTouch touch;
		private PhysicsFingerParam param;
		private Rigidbody2D body;
		private PhysicsFingerConnectTarget target;
		private Vector2 grabOffset;

		/// <summary>
		/// True once the grabbed object reports it can no longer be held.
		/// </summary>
		public bool IsDisable
		{
			get { return target != null && target.IsDisabled; }
		}

		/// <summary>
		/// Returns the grabbed target, or null when the touch is on nothing that can be grabbed.
		/// </summary>
		public PhysicsFingerConnectTarget Init(PhysicsFingerParam param, PhysicsTouch touch)
		{
			this.param = param;
			this.touch = touch;
			transform.position = new Vector3(touch.position.x, touch.position.y, 0);

			body = gameObject.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			body.mass = param.mass;

			Rigidbody2D grabbed = FindTarget(touch.position);
			if (grabbed != null)
			{
				grabOffset = (Vector2)grabbed.transform.position - (Vector2)touch.position;
				target = grabbed.gameObject.AddComponent<PhysicsFingerConnectTarget>();
				target.Connect(body, param, false);
			}

			var sprite = gameObject.GetComponentInChildren<PhysicsFingerSpriteManager>();
			if (sprite != null)
			{
				sprite.SetEnable(true);
				sprite.SetState(target != null);
			}
			return target;
		}

		public void SetMoterStrength(float power)
		{
			if (target != null) target.SetMoterStrength(power);
		}

		public void ClearMoterStrength()
		{
			if (target != null) target.ClearMoterStrength();
		}

		public void Dispose()
		{
			if (target != null)
			{
				target.Release();
				target = null;
			}
			Destroy(gameObject);
		}

		void FixedUpdate()
		{
			Vector2 position = touch.position;
			body.transform.position = new Vector3(position.x, position.y, 0);

			if (target != null && target.Rigidbody != null)
			{
				Vector2 current = target.Rigidbody.transform.position;
				target.Rigidbody.velocity = (position + grabOffset - current) / Time.fixedDeltaTime;
			}
		}

		/// <summary>
		/// The nearest dynamic body under the touch that is not ignored by tag or by layer and tag.
		/// </summary>
		private Rigidbody2D FindTarget(Vector2 position)
		{
			Rigidbody2D nearest = null;
			float nearestDistance = float.MaxValue;
			foreach (var collider in Physics2D.OverlapCircleAll(position, param.radius + param.positionMargin))
			{
				Rigidbody2D candidate = collider.gameObject.GetRigidbody();
				if (candidate == null || candidate == body || candidate.isKinematic || IsIgnored(collider.gameObject))
				{
					continue;
				}
				float distance = Vector2.Distance(position, candidate.transform.position);
				if (distance < nearestDistance)
				{
					nearest = candidate;
					nearestDistance = distance;
				}
			}
			return nearest;
		}

		private bool IsIgnored(GameObject obj)
		{
			if (param.ignoreTags != null && System.Array.IndexOf(param.ignoreTags, obj.tag) >= 0)
			{
				return true;
			}
			if (param.disableObjects != null)
			{
				foreach (var ignore in param.disableObjects)
				{
					if (LayerMask.LayerToName(obj.layer) == ignore.layer && obj.CompareTag(ignore.tag))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
