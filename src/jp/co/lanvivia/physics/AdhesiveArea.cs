/*
 * A trigger area that spawns glue. Colliders that data accepts are queued on trigger enter and
 * handled in LateUpdate. Hits under an AdhesiveDispatcher spawn a child AdhesiveArea from
 * areaPrefab. Other hits spawn an Adhesive from adherePrefab, but only in a non-infinite area.
 * Spawned objects are parented to the hit collider and listed, so that OnReset can reset and
 * destroy them and then re-arm the trigger.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using jp.co.lanvivia.physics;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// 対象物への貼り付けが発生すると、生成する
	/// </summary>
	public class AdhesiveArea : MonoBehaviour
	{
		public AdhesiveData data;
		/// <summary>
		/// Infinite areas keep spawning; a non-infinite area spawns once, then sets isDone and
		/// hides its sprite.
		/// </summary>
		public bool isInfinite = true;
		bool isDone = false;

		List<AdhesiveArea> areaList = new List<AdhesiveArea>();
		List<Adhesive> adhesiveList = new List<Adhesive>();

		/// <summary>
		/// Colliders that already got glue; they are ignored until they leave the trigger.
		/// </summary>
		List<Collider2D> enterList = new List<Collider2D>();

		List<Collider2D> triggerQueue = new List<Collider2D>();

		public void OnReset()
		{
			// Returns quietly if this object is already destroyed.
			if( ExtendUtil.IsUnityObjectNull(gameObject) )
			{
				return;
			}

			if( data.areaCollider != null )
			{
				data.areaCollider.OnReset();
			}

			// エリアリセット
			foreach( var area in areaList )
			{
				area.OnReset();
				Destroy( area.gameObject );
			}

			// 付着リセット
			foreach( var adhere in adhesiveList )
			{
				adhere.OnReset();
				adhere.transform.localScale = new Vector3( 2f, 2f, 1f );
				Destroy( adhere.gameObject );
			}

			areaList.Clear();
			adhesiveList.Clear();
			enterList.Clear();
			triggerQueue.Clear();
			var col = gameObject.GetComponent<Collider2D>();
			// Turning the collider off and on lets objects still inside be reported again by
			// OnTriggerEnter2D once the lists are clear.
			col.enabled = false;
			col.enabled = true;
			var rigid = gameObject.GetComponentInParent<Rigidbody2D>();
			if( rigid != null )
			{
				// Wakes the parent body so the physics engine simulates it again.
				rigid.WakeUp();
			}
		}

		void OnTriggerEnter2D( Collider2D collider )
		{
			OnTrigger( collider );
		}

		void OnTriggerExit2D( Collider2D collider )
		{
			if( !enterList.Contains(collider) )
			{
				return;
			}
			enterList.Remove(collider);
		}

		void LateUpdate()
		{
			foreach( var collder in triggerQueue )
			{
				CheckTrigger(collder);
			}
			triggerQueue.Clear();
		}

		/// <summary>
		/// 衝突した物体を貼り付け候補としてキューに積む
		/// </summary>
		void OnTrigger( Collider2D collider )
		{
			// 親にRigidbody無し => 固定オブジェクト
			var rigid = this.gameObject.GetComponentInParent<Rigidbody2D>();
			// Areas with no Rigidbody2D above them never glue anything.
			if ( rigid == null )
			{
				return;
			}
			// 貼り付けが完了したら何もしない
			if( isDone )
			{
				return;
			}
			if( !data.IsTarget (collider.gameObject) )
			{
				return;
			}

			// 既に衝突済みはポイり
			if( enterList.Contains(collider) )
			{
				Debug.LogWarning("@" + collider.gameObject );
				return;
			}
			// 即席更新
			triggerQueue.Add( collider );
		}
		/// <summary>
		/// 指定コライダを貼り付ける/位置はそこから取得
		/// </summary>
		private void CheckTrigger( Collider2D collider )
		{
			var dispatcher = collider.gameObject.GetComponentInParent<AdhesiveDispatcher>();
			Vector2 trgPosition = new Vector2();
			if( isInfinite )
			{
				// In an infinite area, only hits under a dispatcher get past this block, placed at
				// the dispatcher's position.
				if( GetContactPosition( collider, ref trgPosition ) == false && dispatcher == null )
				{
					return;
				}
				if( dispatcher != null )
				{
					trgPosition = dispatcher.transform.position;
				}
				else
				{
					return;
				}
			}
			else
			{
				// 動かしていない場合は無条件で付着させる
				trgPosition = new Vector2(transform.position.x, transform.position.y);
			}

			if( collider.GetComponent<Adhesive>() != null )
			{
				return;
			}
			if( collider.GetComponent<AdhesiveArea>() != null )
			{
				return;
			}

			//複数の対象物から１つを選んで貼る機能
			if( data.areaCollider != null && data.areaCollider.Contains(collider) == false )
			{
				return;
			}

			GameObject generated = null;
			if( dispatcher != null )
			{
				generated = Instantiate( data.areaPrefab );
				var adhesive = generated.AddComponent<AdhesiveArea>() as AdhesiveArea;
				adhesive.data = data;
				adhesive.data.areaCollider = null;
				// The child area is non-infinite, so it spawns at most one Adhesive and then
				// stops.
				adhesive.isInfinite = false;
				areaList.Add( adhesive );
			}
			else
			{
				generated = Instantiate( data.adherePrefab );
				var adhere = generated.AddComponent<Adhesive>() as Adhesive;
				adhere.Init( data );
				adhesiveList.Add( adhere );
			}

			enterList.Add(collider);

			// スケールを反映する。
			var local = collider.transform.localScale;
			// The hit collider's z scale is forced to 1 before the spawned object becomes its
			// child.
			local.z = 1f;
			collider.transform.localScale = local;

			generated.transform.parent = collider.transform;
			// The world position is set after parenting, so the spawned object lands on
			// trgPosition whatever the parent's transform.
			generated.transform.position = trgPosition;

			if( !isInfinite )
			{
				isDone = true;
				// レンダラ切る
				gameObject.GetComponent<SpriteRenderer>().enabled = false;
			}
		}

		/// <summary>
		/// 当たった場所を取得
		/// </summary>
		private bool GetContactPosition( Collider2D collider, ref Vector2 point )
		{
			var box = gameObject.GetComponent<BoxCollider2D>();
			var size = box.size;
			size.x *= this.transform.localScale.x;
			size.y *= this.transform.localScale.y;

			// The box size is scaled only by this object's local scale; the zero-distance cast
			// returns every collider overlapping the box, and the hit collider's point is
			// reported.
			var rays = Physics2D.BoxCastAll( (Vector2)transform.position + box.offset, size, transform.eulerAngles.z, Vector2.zero );
			foreach( var ray in rays )
			{
				if( ray.collider.gameObject.GetInstanceID() == collider.gameObject.GetInstanceID() )
				{
					point = ray.point;
					return true;
				}
			}

			return false;
		}

		private GameObject CreateAdhesiveObject()
		{
			return Instantiate( data.adherePrefab );
		}
	}
}
