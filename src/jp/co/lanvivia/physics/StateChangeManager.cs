/*
 * Gradually changes an object's state when configured triggers fire. Start records the starting
 * values and subscribes to the PhysicsObject's collision observers. areaList holds the tags of
 * overlapped triggers, while collision exits and particle hits add tags to collisionList for a
 * single frame. In LateUpdate, Check combines the speed, area, collision and temperature tests
 * with And or Or; on success, StateChanger moves the state one step and onChange fires. OnReset
 * restores the recorded values.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	public class StateChangeManager : MonoBehaviour, IPhysicsCollisionListener
	{
		public UnityEvent onChange;

		public StateChangeParam param;

		private Rigidbody2D body;
		private PhysicsObject physicsObject;

		private float startAttribute;
		private float startWet;

		private float startMass;
		private float startGravityScale;

		private Vector2 startSize;

		/// <summary>
		/// This is a list rather than a set, so two triggers with the same tag add it twice, and it
		/// stays until both have been left.
		/// </summary>
		[SerializeField]
		private List<string> areaList = new List<string>();
		private List<string> collisionList = new List<string> ();

		private void Start()
		{
			body = gameObject.GetComponent<Rigidbody2D>();
			physicsObject = gameObject.GetComponent<PhysicsObject> ();

			startSize = gameObject.transform.localScale;

			startAttribute = physicsObject.attribute;
			startWet = physicsObject.wet;
			startMass = body.mass;
			startGravityScale = body.gravityScale;

			InitCollision ();
		}

		private void LateUpdate()
		{
			if (Check ()) {
				StateChanger changer = new StateChanger ();
				changer.Execute (this, param);
				onChange.Invoke ();
			}
			// Cleared after the check, so collision and particle tags count only in the LateUpdate
			// that follows them.
			collisionList.Clear ();
		}

		public void OnReset()
		{
			physicsObject.attribute = startAttribute;
			physicsObject.wet = startWet;
			body.mass = startMass;
			body.gravityScale = startGravityScale;
			body.transform.localScale = new Vector3 (startSize.x, startSize.y, 1f);
			areaList.Clear ();

			var colliders = gameObject.GetComponentsInChildren<Collider2D> ();
			foreach (var collider in colliders) {
				collider.enabled = false;
				collider.enabled = true;
			}
		}

		public void OnTriggerEnter2DAction(Collider2D collider)
		{
			areaList.Add (collider.gameObject.tag);
		}

		public void OnTriggerStay2DAction(Collider2D collider)
		{
		}

		public void OnTriggerExit2DAction(Collider2D collider)
		{
			areaList.Remove (collider.gameObject.tag);
		}

		public void OnCollisionEnter2DAction(Collision2D collision)
		{
		}

		public void OnCollisionStay2DAction(Collision2D collision)
		{
		}

		public void OnCollisionExit2DAction(Collision2D collision)
		{
			collisionList.Add (collision.collider.gameObject.tag);
		}

		public void OnParticleCollision(GameObject other)
		{
			collisionList.Add (other.tag);
		}

		private bool Check()
		{
			if (param.condition == StateChangeParam.TriggerCondition.Or) {
				return CheckSpeed () || CheckArea () || CheckCollision () || CheckTemperature ();
			}
			return CheckSpeed () && CheckArea () && CheckCollision () && CheckTemperature ();
		}

		private bool CheckSpeed()
		{
			if (!((param.trigger & StateChangeTrigger.Speed) == StateChangeTrigger.Speed)) {
				// A trigger that is not selected is neutral: it returns true under And so it
				// cannot block, and false under Or so it cannot pass alone.
				return param.condition == StateChangeParam.TriggerCondition.And;
			}
			// Linear speed is tested against a tenth of the limit; for example, requireSpeed 50
			// needs more than 5 units per second and more than 50 degrees per second of spin.
			return body.velocity.magnitude  > param.requireSpeed / 10.0f && Mathf.Abs (body.angularVelocity) > param.requireSpeed;
		}

		private bool CheckArea()
		{
			if (!((param.trigger & StateChangeTrigger.Area) == StateChangeTrigger.Area)) {
				return param.condition == StateChangeParam.TriggerCondition.And;
			}
			// With no area tag and no trigger overlapped, the area test is neutral, like an
			// unselected trigger.
			if (string.IsNullOrEmpty (param.areaTag) && areaList.Count == 0) {
				return param.condition == StateChangeParam.TriggerCondition.And;
			}

			return CheckTagCollision (param.areaTag, areaList);
		}

		private bool CheckCollision()
		{
			if (!((param.trigger & StateChangeTrigger.Collision) == StateChangeTrigger.Collision)) {
				return param.condition == StateChangeParam.TriggerCondition.And;
			}
			return CheckTagCollision (param.collisionTag, collisionList, true);
		}

		private bool CheckTemperature()
		{
			if (!((param.trigger & StateChangeTrigger.Temperature) == StateChangeTrigger.Temperature)) {
				return param.condition == StateChangeParam.TriggerCondition.And;
			}

			TemperatureObject temp = gameObject.GetComponent<TemperatureObject>();

			// Without a TemperatureObject, the test fails under both And and Or.
			if (temp == null) {
				return false;
			}
			bool isPassed = (param.isAboveTemperature) ? temp.temperature > param.temperature
				: temp.temperature < param.temperature;
			return isPassed;
		}

		private void InitCollision()
		{
			List<PhysicsCollisionObserver> observerList = gameObject.GetComponent<PhysicsObject> ().GetCollisionObservers ();

			foreach (var observer in observerList) {
				observer.AddListener (this);
			}
		}

		/// <summary>
		/// Reads a comma-separated tag list against container. A '!' entry fails the test if its
		/// tag is present. In And mode, every plain tag must be present. In Or mode, entries are
		/// read left to right, and the first present plain tag passes before any later '!' entry is
		/// checked. For example, "Fire,!Water" with {Fire, Water} fails in And mode but passes in
		/// Or mode.
		/// </summary>
		private bool CheckTagCollision(string param, List<string> container, bool isOr = false)
		{
			string[] array = param.Split(','); 
			foreach(string arg in array) {	
				string a = arg;
				// An empty entry, such as an empty tag or a doubled comma, asks for nothing.
				if (arg.Length == 0) {
					continue;
				}
				if (arg [0] == '!') {
					a = arg.Substring (1);
					if (container.Contains (a)) {
						return false;
					}
				} else {
					if (!container.Contains (a)) {
						if (!isOr) {
							return false;
						}
					} else {
						if (isOr) {
							return true;
						}
					}
				}
			}
			// When no entry decides, as with an empty tag string, And mode passes and Or mode
			// fails.
			return !isOr;
		}
	}
}
