/*
 * Maps Unity touches to PhysicsTouch objects pooled by finger id. Each frame, a Began touch is
 * pooled and reported through OnCreateInput. Pooled touches get a world position and Unity's
 * phase; Ended or Canceled ones are reported through OnDisposeInput and removed. OnUpdateStatus
 * follows every frame that has touches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	public class PhysicsTouchInputHandler : PhysicsInputHandler
	{
		
		private int id;

		/// <summary>
		/// タッチイベントを持つプール。
		/// </summary>
		private Dictionary<int, PhysicsTouch> touchPool = new Dictionary<int, PhysicsTouch>();


		private void Update()
		{

			if (Input.touches.Length <= 0)
			{
				return;
			}

			for (int i = 0; i < Input.touches.Length; i++)
			{
				var touch = Input.touches[i];

				if (touch.phase == TouchPhase.Began)
				{
					//プールに登録
					var newInput = CreateNewInput(touch);
					if (newInput != null)
					{
						observer.OnCreateInput(newInput);
					}
				}

				// A touch that is not in the pool, such as one whose Began was missed, ends the
				// loop, so any later touches in that frame are skipped.
				if (touchPool.ContainsKey(touch.fingerId))
				{
					PhysicsTouch input = touchPool[touch.fingerId];
					input.position = TouchPositionToWorldPosition(touch.position);

					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						input.phase = TouchPhase.Ended;
						observer.OnDisposeInput(input);
						touchPool.Remove(input.identifier);
						continue;
					}

					// A touch still held takes Unity's own phase.
					input.phase = touch.phase;
					continue;
				}

				//遅れてイベントをキャッチすることがあるので、その場合のreturn
				break;
			}

			observer.OnUpdateStatus();
		}

		private PhysicsTouch CreateNewInput(Touch touch)
		{
			var input = new PhysicsTouch(touch.fingerId);
			input.position = TouchPositionToWorldPosition(touch.position);
			input.phase = TouchPhase.Began;

			touchPool.Add(touch.fingerId, input);
			id++;

			return input;
		}


		private Vector2 TouchPositionToWorldPosition(Vector2 position)
		{
			return mainCamera.ScreenToWorldPoint(position);
		}




	}
}
