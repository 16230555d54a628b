/*
 * Picks up tagged rigid bodies that stay in contact with this object's colliders for longer than
 * data.requireTime. Child colliders relay their collisions through DredgeCollision. Contact time
 * is summed per collider instance ID and dropped on exit. A picked-up body's children move into a
 * DredgedTarget holder parented here. OnReset restores every holder and empties the list, and
 * Count reports how many are held.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	public class Dredge : MonoBehaviour
	{
		public DredgeData data;

		private Dictionary<int, float> collisionTime = new Dictionary<int, float>();

		private List<DredgedTarget> targetList = new List<DredgedTarget>();


		public int Count
		{
			get
			{
				return targetList.Count;
			}
		}

		void Start()
		{
			InitCollision();
		}

		public void OnCollisionStayAction(Collision2D collision)
		{
			var target = collision.collider.gameObject;
			var id = target.GetInstanceID();
			if (!collisionTime.ContainsKey(id))
			{
				collisionTime.Add(id, 0);
			}
			// Time adds up over each stay call; with requireTime 0.5 and 0.1-second steps, the
			// sixth call reaches 0.6 and triggers a pickup.
			collisionTime[id] += Time.deltaTime;

			if (target.tag == data.targetTag && collisionTime[id] > data.requireTime)
			{
				OnDredge(collision);

			}


		}

		public void OnCollisionExitAction(Collision2D collision)
		{
			var target = collision.collider.gameObject;
			var id = target.GetInstanceID();
			if (!collisionTime.ContainsKey(id))
			{
				return;
			}

			collisionTime.Remove(id);
		}

		public void OnDredge(Collision2D collision)
		{
			var rigidbody = collision.collider.gameObject.GetComponentInParent<Rigidbody2D>();
			if (rigidbody == null)
			{
				return;
			}

			// Only a collider that is a direct child of the body is accepted; a collider on the
			// body itself, or nested deeper, is ignored.
			if (collision.collider.transform.parent != rigidbody.transform)
			{
				return;
			}

			var target = new DredgedTarget();
			var contents = target.Create(rigidbody);
			contents.transform.parent = transform;

			// The holder is placed between 0 and 20 percent of the way from the body toward this
			// object.
			contents.transform.position =
				Vector2.Lerp(
				rigidbody.transform.position,
				transform.position,
				Random.Range(0.0f, 0.2f)
				);

			targetList.Add(target);

		}

		public void OnReset()
		{
			foreach (var target in targetList)
			{
				target.Restore();
			}
			targetList.Clear();
		}

		private void InitCollision()
		{
			var colliders = gameObject.GetComponentsInChildren<Collider2D>();
			foreach (var collider in colliders)
			{
				// Each child collider forwards its collision events here through DredgeCollision;
				// a relay left by an earlier Dredge on the same body is kept, not doubled.
				if (collider.gameObject.GetComponent<DredgeCollision>() == null)
				{
					collider.gameObject.AddComponent<DredgeCollision>();
				}
			}
		}
	}
}
