/*
 * Tracks the colliders that overlap this trigger, so AdhesiveArea can limit gluing to them;
 * OnReset empties the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class AdhesiveAreaCollision : MonoBehaviour
	{
		[ SerializeField ]
		List<Collider2D> collidedList = new List<Collider2D>();

		public void OnReset()
		{
			collidedList.Clear();
		}

		public bool Contains( Collider2D collider )
		{
			return collidedList.Contains( collider );
		}

		void OnTriggerEnter2D( Collider2D collider )
		{
			// Entries are not deduplicated, so a collider that entered twice needs two exits to
			// leave.
			collidedList.Add(collider);
		}

		void OnTriggerExit2D( Collider2D collider )
		{
			if( !collidedList.Contains(collider) )
			{
				return;
			}
			collidedList.Remove(collider);
		}
	}
}
