/*
 * Holds an object's attribute and wet values and hands out collision observers.
 * GetCollisionObservers walks each Collider2D in the object and its children and skips those in
 * ignoreCollisions. It returns each remaining collider's PhysicsCollisionObserver, adding the
 * component where it is missing, so repeat calls reuse the same observers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	public class PhysicsObject : MonoBehaviour
	{
		public float attribute;

		public float wet;

		public List<Collider2D> ignoreCollisions = new List<Collider2D>();

		public List<PhysicsCollisionObserver> GetCollisionObservers()
		{
			List<PhysicsCollisionObserver> collisionObservers = new List<PhysicsCollisionObserver> ();
			Collider2D[] colliders = base.gameObject.GetComponentsInChildren<Collider2D> ();

			foreach (Collider2D collider in colliders) {
				if (ignoreCollisions.Contains (collider)) {
					continue;
				}
				PhysicsCollisionObserver observer = collider.gameObject.GetComponent<PhysicsCollisionObserver> ();
				if (observer == null) {
					observer = collider.gameObject.AddComponent<PhysicsCollisionObserver> ();
				}
				collisionObservers.Add (observer);
			}
			return collisionObservers;
		}
	}
}
