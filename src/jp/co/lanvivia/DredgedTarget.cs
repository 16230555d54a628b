/*
 * Moves a rigid body's children into a new holder object so that a dredger can carry them, and
 * later puts them back. Create records each child's local position by instance ID, reparents the
 * children to the holder and makes the body kinematic. Restore must follow Create: it returns the
 * children to their recorded positions, turns physics back on and destroys the holder.
 */
using UnityEngine;
using System.Collections.Generic;


namespace jp.co.lanvivia
{
	public class DredgedTarget
	{
		public const string NAME = "DredgedTarget";

		private Rigidbody2D rigidbody;

		private GameObject contents;
		private Collider2D[] colliders;

		private Dictionary<int, Vector2> positions = new Dictionary<int, Vector2>();

		public GameObject Create(Rigidbody2D rigidbody)
		{
			this.rigidbody = rigidbody;

			contents = new GameObject(NAME);
			contents.transform.position = rigidbody.transform.position;

			var num = rigidbody.transform.childCount;

			// Children are taken from the last index down, because reparenting removes each one
			// from the body's child list and would shift the lower indices.
			for (int i = num - 1; 0 <= i; i--)
			{
				var child = rigidbody.transform.GetChild(i);

				positions.Add(child.gameObject.GetInstanceID(), child.transform.localPosition);

				child.parent = contents.transform;

			}


			rigidbody.isKinematic = true;


			InitCollision();

			return contents;

		}

		public void Restore()
		{
			var num = contents.transform.childCount;
			for (int i = num - 1; 0 <= i; i--)
			{
				var child = contents.transform.GetChild(i);

				child.parent = rigidbody.transform;

				child.localPosition = positions[child.gameObject.GetInstanceID()];
			}

			rigidbody.isKinematic = false;

			GameObject.Destroy(contents);

		}

		private void InitCollision()
		{
			colliders = contents.GetComponentsInChildren<Collider2D>();
		}

		private void SetCollisionStatus(bool enable)
		{


			foreach (var collider in colliders)
			{
				collider.isTrigger = !enable;

			}
		}


	}
}
