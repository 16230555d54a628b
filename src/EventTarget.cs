/*
 * Dispatches this object's 2D collision and trigger messages, plus its own per-frame tick and
 * reset count, to lists of registered callbacks. With isDelayCollisionEnter set, collision-enter
 * messages are queued and delivered in the next Update. An exit for the same collider before then
 * cancels both the queued enter and the exit. Reset empties that queue and passes a growing count,
 * and AllDeleteColliderEvents drops every collision and trigger callback but keeps the reset and
 * update ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * 衝突イベントの受け口
 * 自分のオブジェクトの2D衝突・トリガーを登録された処理に振り分ける
 */
public class EventTarget : MonoBehaviour
{
	//衝突判定の種類（偶数は触れた時、奇数は離れた時。0,1はCollision、2,3はTrigger）
	public enum CollisionType
	{
		COLLISION_ENTER,
		COLLISION_EXIT,
		TRIGGER_ENTER,
		TRIGGER_EXIT,
	}

	//衝突開始の処理を1フレーム後に行う
	public bool isDelayCollisionEnter;

	private List<Action<Collision2D>>	onCollisionEnterEvents	= new List<Action<Collision2D>>();
	private List<Action<Collision2D>>	onCollisionExitEvents	= new List<Action<Collision2D>>();
	private List<Action<Collider2D>>	onTriggerEnterEvents	= new List<Action<Collider2D>>();
	private List<Action<Collider2D>>	onTriggerExitEvents		= new List<Action<Collider2D>>();
	private List<Action<int>>			onResetEvents			= new List<Action<int>>();
	private List<Action<int>>			onUpdateEvents			= new List<Action<int>>();

	//遅らせている衝突開始
	private List<Collision2D>	delayedCollisions	= new List<Collision2D>();
	/// <summary>
	/// Both counters go up by one per Reset or Update before dispatch and are never zeroed, so the
	/// first call receives 1.
	/// </summary>
	private int					resetCount;
	private int					updateCount;

	/// <summary>Collision時の処理を登録する。</summary>
	public void AddOnHitAction( Action<Collision2D> pEnterDelegate, Action<Collision2D> pExitDelegate = null )
	{
		AddDelegate(onCollisionEnterEvents, pEnterDelegate);
		AddDelegate(onCollisionExitEvents, pExitDelegate);
	}

	/// <summary>Trigger時の処理を登録する。</summary>
	public void AddOnHitAction( Action<Collider2D> pEnterDelegate, Action<Collider2D> pExitDelegate = null )
	{
		AddDelegate(onTriggerEnterEvents, pEnterDelegate);
		AddDelegate(onTriggerExitEvents, pExitDelegate);
	}

	/// <summary>リセット時の処理を登録する。引数はリセットの回数。</summary>
	public void AddOnResetAction( Action<int> pDelegate )
	{
		AddDelegate(onResetEvents, pDelegate);
	}

	/// <summary>毎フレームの処理を登録する。引数は経過フレーム数。</summary>
	public void AddOnUpdateDelegate( Action<int> pDelegate )
	{
		AddDelegate(onUpdateEvents, pDelegate);
	}

	public virtual void Reset()
	{
		delayedCollisions.Clear();
		resetCount++;
		CallEventListeners(onResetEvents, resetCount);
	}

	/// <summary>全ての衝突時の処理を削除する。</summary>
	public virtual void AllDeleteColliderEvents()
	{
		onCollisionEnterEvents.Clear();
		onCollisionExitEvents.Clear();
		onTriggerEnterEvents.Clear();
		onTriggerExitEvents.Clear();
		delayedCollisions.Clear();
	}

	/// <summary>
	/// Null delegates are ignored, so the optional exit handlers can be passed straight through.
	/// </summary>
	protected void AddDelegate<T>( List<T> pList, T pDelegate )
	{
		if (pDelegate != null)
		{
			pList.Add(pDelegate);
		}
	}

	/// <returns>削除した数。0の場合削除失敗。</returns>
	protected int RemoveDelegate<T>( List<T> pList, T pDelegate )
	{
		// Returns how many matching entries were removed; a delegate registered twice is removed
		// twice.
		return pList.RemoveAll(d => d.Equals(pDelegate));
	}

	protected void CallEventListeners<T>( List<Action<T>> pList, T pArg )
	{
		// Iterating a snapshot lets a listener add or remove listeners without breaking the loop;
		// such changes apply from the next dispatch.
		foreach (Action<T> listener in pList.ToArray())
		{
			listener(pArg);
		}
	}

	private void OnCollisionEnter2D( Collision2D pCollision )
	{
		if (isDelayCollisionEnter)
		{
			delayedCollisions.Add(pCollision);
			return;
		}
		CallEventListeners(onCollisionEnterEvents, pCollision);
	}

	private void OnCollisionExit2D( Collision2D pCollision )
	{
		// 遅らせている間に離れたものは触れなかったことにする
		if (delayedCollisions.RemoveAll(c => c.collider == pCollision.collider) > 0)
		{
			return;
		}
		CallEventListeners(onCollisionExitEvents, pCollision);
	}

	private void OnTriggerEnter2D( Collider2D pCollider )
	{
		CallEventListeners(onTriggerEnterEvents, pCollider);
	}

	private void OnTriggerExit2D( Collider2D pCollider )
	{
		CallEventListeners(onTriggerExitEvents, pCollider);
	}

	private void Update()
	{
		if (delayedCollisions.Count > 0)
		{
			// Copying and clearing first means a listener that calls Reset, or collisions queued
			// meanwhile, do not disturb this pass.
			Collision2D[] collisions = delayedCollisions.ToArray();
			delayedCollisions.Clear();
			foreach (Collision2D collision in collisions)
			{
				CallEventListeners(onCollisionEnterEvents, collision);
			}
		}

		// Delayed enters are delivered before the update callbacks of the same frame.
		updateCount++;
		CallEventListeners(onUpdateEvents, updateCount);
	}
}
