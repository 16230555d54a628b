/*
 * Trigger area that turns entering tagged bodies into dredgers. It adds a Target to the body, and
 * the Target attaches a Dredge and tints the body. OnReset disposes every Target, so each Dredge
 * restores its pickups and is removed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	public class GiveDredgeArea : MonoBehaviour
	{
		public GiveDredgeAreaData data;

		private List<Target> targetList = new List<Target>();


		void OnTriggerEnter2D(Collider2D collider)
		{

			var rigidbody = collider.gameObject.GetComponentInParent<Rigidbody2D>();
			Debug.Log(rigidbody);
			// The body is accepted when either it or the entering collider carries the tag. A body
			// that already has a Target is skipped, so each body gets at most one.
			if (rigidbody == null || rigidbody.tag != data.targetTag && collider.gameObject.tag != data.targetTag)
			{
				return;
			}

			if (rigidbody.gameObject.GetComponent<Target>() != null)
			{
				return;
			}

			var target = rigidbody.gameObject.AddComponent<Target>();

			target.Init(data.dredgeData);
			
			target.SetColor(data.color);

			targetList.Add(target);
		}

		public void OnReset()
		{
			foreach (var target in targetList)
			{
				target.Dispose();
				Destroy(target);
			}
			targetList.Clear();
		}

		public class Target : MonoBehaviour
		{

			private Dredge dredge;

			public void Init(DredgeData data)
			{
				dredge = gameObject.AddComponent<Dredge>();
				dredge.data = data;
			}

			public void Dispose()
			{
				dredge.OnReset();

				Destroy(dredge);
			}

			public void SetColor(Color color)
			{


				gameObject.GetComponent<PhysicsObjectRenderer>().Color = color;

			}

		}

	}
}
