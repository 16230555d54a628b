/*
 * Forwards every 2D trigger and collision message on this object, including the stay messages, to
 * each registered listener in registration order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// Relays its collider's trigger and collision messages to every registered listener.
	/// </summary>
	public class PhysicsCollisionObserver : MonoBehaviour
	{
		/// <summary>
		/// The order of this list is the order in which listeners are notified.
		/// </summary>
		private List<IPhysicsCollisionListener> listeners = new List<IPhysicsCollisionListener>();

		/// <summary>
		/// A listener already registered is not added twice.
		/// </summary>
		public void AddListener(IPhysicsCollisionListener listener)
		{
			// Contains uses the listener's equality, so registering the same instance again has no
			// effect.
			if (!listeners.Contains(listener))
			{
				listeners.Add(listener);
			}
		}

		void OnTriggerEnter2D(Collider2D collider)
		{
			// A snapshot is iterated so a listener may call AddListener during dispatch; a
			// listener added that way is first called on the next message.
			foreach (var listener in listeners.ToArray()) listener.OnTriggerEnter2DAction(collider);
		}

		void OnTriggerStay2D(Collider2D collider)
		{
			foreach (var listener in listeners.ToArray()) listener.OnTriggerStay2DAction(collider);
		}

		void OnTriggerExit2D(Collider2D collider)
		{
			foreach (var listener in listeners.ToArray()) listener.OnTriggerExit2DAction(collider);
		}

		void OnCollisionEnter2D(Collision2D collision)
		{
			foreach (var listener in listeners.ToArray()) listener.OnCollisionEnter2DAction(collision);
		}

		void OnCollisionStay2D(Collision2D collision)
		{
			foreach (var listener in listeners.ToArray()) listener.OnCollisionStay2DAction(collision);
		}

		void OnCollisionExit2D(Collision2D collision)
		{
			foreach (var listener in listeners.ToArray()) listener.OnCollisionExit2DAction(collision);
		}
	}
}
