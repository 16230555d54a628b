/*
 * A glue piece. When a target collider has stayed inside its trigger longer than data.adhereTime,
 * it stops the bodies involved and turns the colliders of one hierarchy into AdheredObjects
 * parented to a transform. It glues only once until OnReset. OnReset restores and removes those
 * AdheredObjects, clears the timers and returns the collected draw objects to the pool. Both glued
 * sides get an OnAdhereObject message carrying the other's tag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// ここで貼り付けに必要な物体を生成
	/// </summary>
	public class Adhesive : MonoBehaviour
	{
		/// <summary>
		/// Set by Adhere; it blocks further gluing until OnReset.
		/// </summary>
		private bool isDone;
		private AdhesiveData data;
		List<AdheredObject> generated = new List<AdheredObject>();
		private Dictionary<Collider2D, float> stayPool = new Dictionary<Collider2D, float>();

		List<GameObject> drawObjects = new List<GameObject>();

		public void Init( AdhesiveData data )
		{
			this.data = data;
		}

		/// <summary>
		/// 貼り付けを開始
		/// </summary>
		public void Adhere( Transform target, Collider2D[] colliderList )
		{

			// 物体を貼り付ける
			Rigidbody2D trgRigidbody = gameObject.GetComponentInParent<Rigidbody2D>();
			// Stops the body that owns this glue piece.
			if (trgRigidbody != null) {
				trgRigidbody.velocity = Vector2.zero;
				trgRigidbody.angularVelocity = 0f;
			}

			isDone = true;

			foreach( var col in colliderList )
			{
				// Adhesive自信は例外
				if( col.gameObject.GetComponent<Adhesive>() != null )
				{
					continue;
				}

				// 貼り付けが終わったらそのエリア内の物を描写しない
				if (col.transform.parent != null && col.transform.parent.gameObject.tag == "draw_root") {
					drawObjects.Add (col.gameObject);
				}

				// A collider that already carries AdheredObject is skipped, so each one is
				// recorded once; colliders with no Rigidbody2D above them are left alone.
				if (col.gameObject.GetComponent<AdheredObject> () == null && col.gameObject.GetComponentInParent<Rigidbody2D> () != null) {
					AdheredObject adhered = col.gameObject.AddComponent <AdheredObject> ();
					adhered.OnAdhere (target);
					generated.Add (adhered);
				}
			}
		}

		public void OnReset()
		{
			Debug.LogWarning(gameObject.transform.parent.gameObject.name);
			foreach( var adhered in generated )
			{
				adhered.OnReset();
				// Only the component is destroyed; its game object stays.
				Destroy( adhered );
			}
			generated.Clear();

			stayPool.Clear();
			isDone = false;

			foreach (var obj in drawObjects) {
				SingletonScript<ObjectPoolManagerScript>.Instance.ReleaseObject (ObjectPoolManagerScript.ObjKind.DRAW_OBJ, obj);
			}
			drawObjects.Clear ();
		}

		/// <summary>
		/// 指定秒数以内に衝突すると貼り付け開始
		/// </summary>
		void OnTriggerStay2D( Collider2D collider )
		{
			// A collider that entered before stayPool was cleared starts again from zero.
			float stay;
			stayPool.TryGetValue( collider, out stay );
			// Time adds up per collider on each stay call; with adhereTime 0.5 and a 0.25 second
			// step, gluing is checked from the third call, at 0.75.
			stayPool[ collider ] = stay + Time.deltaTime;
			if( stayPool[ collider ] > data.adhereTime )
			{
				CheckAdhere( collider );
			}

		}

		/// <summary>
		/// 衝突を開始した物体の滞在時間をリセットする
		/// </summary>
		void OnTriggerEnter2D( Collider2D collider )
		{
			if( stayPool.ContainsKey( collider ) )
			{
				stayPool.Remove( collider );
			}
			// Entering again restarts that collider's timer at zero.
			stayPool.Add( collider, 0f );
		}

		/// <summary>
		/// 貼り付けを開始できるか調べる
		/// </summary>
		private void CheckAdhere( Collider2D collider )
		{
			if( !data.IsTarget (collider.gameObject) )
			{
				return;
			}
			

			if( isDone )
			{
				return;
			}
			// 輪ゴム同士が反応しないように
			
			GameObject target = collider.gameObject;
			if( target.GetComponent<AdhesiveArea>() != null )
			{
				return;
			}
			if( target.GetComponent<Adhesive>() != null )
			{
				return;
			}
			if( target.GetComponent<AdhesiveDispatcher>() != null )
			{
				return;
			}

			// RigidBodyを持っていないオブジェクトに貼り付くときは一回落ちて本当にそこにあるやつに貼り付けるためアップデートしなさそう。
			// なのでそういうときはAreaを呼ぶ。
			Rigidbody2D trgRigidbody = collider.gameObject.GetComponentInParent<Rigidbody2D>();
			// A static or kinematic target leaves this piece's body free, and the colliders under
			// this object's grandparent are glued to the hit transform. Otherwise the hit body is
			// stopped, and its hierarchy is glued under this piece.
			if( trgRigidbody == null || trgRigidbody.isKinematic == true )
			{
				Adhere( collider.transform, transform.parent.parent.gameObject.GetComponentsInChildren<Collider2D>() );
			}
			else
			{
				trgRigidbody.velocity = Vector2.zero;
				trgRigidbody.angularVelocity = 0f;
				// A collider on a root object is glued with its own hierarchy.
				Transform root = collider.transform.parent != null ? collider.transform.parent : collider.transform;
				Adhere( transform, root.gameObject.GetComponentsInChildren<Collider2D>() );
			}


			// Sent after gluing; objects without an OnAdhereObject receiver ignore it.
			transform.parent.gameObject.SendMessage( "OnAdhereObject", collider.gameObject.tag, SendMessageOptions.DontRequireReceiver );
			collider.gameObject.SendMessage( "OnAdhereObject", transform.parent.gameObject.tag, SendMessageOptions.DontRequireReceiver );
		}

	}
}
