/*
 * Turns the left mouse button into one PhysicsTouch at a time. In Wait, a press creates it with
 * the next id and reports OnCreateInput. In Input, each frame updates its world position, marks it
 * Moved or Stationary, and reports OnUpdateStatus. A release marks it Ended, reports
 * OnDisposeInput and returns to Wait.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class PhysicsMouseInputHandler : PhysicsInputHandler
	{
		
		private MyState state;
		private int id;

		private Vector2 mousePosition;

		private PhysicsTouch input;

		private void Update()
		{
			switch (state)
			{
				case MyState.Wait:
					UpdateOnWait();
					break;
				case MyState.Input:
					UpdateOnInput();
					break;

			}


		}

		private void UpdateOnWait()
		{
			if (input != null)
			{
				input = null;
			}

			if (Input.GetMouseButtonDown(0))
			{
				input = new PhysicsTouch(id);
				input.position = MousePositionToWorldPosition();
				input.phase = TouchPhase.Began;
				id++;
				observer.OnCreateInput(input);

				mousePosition = input.position;


				state = MyState.Input;
			}
		}

		private void UpdateOnInput()
		{
			input.position = MousePositionToWorldPosition();

			// Distance is measured from the press position rather than the last frame, so once the
			// pointer drifts it stays Moved even if it stops.
			var distance = Vector2.Distance(input.position, mousePosition);


			if (Input.GetMouseButtonUp(0))
			{
				input.phase = TouchPhase.Ended;
				observer.OnDisposeInput(input);
				state = MyState.Wait;
			}
			else if (distance <= 0)
			{
				input.phase = TouchPhase.Stationary;
			}
			else
			{
				input.phase = TouchPhase.Moved;
			}

			observer.OnUpdateStatus();

		}

		private Vector2 MousePositionToWorldPosition()
		{
			return mainCamera.ScreenToWorldPoint(Input.mousePosition);
		}

		enum MyState
		{
			Wait,
			Input,
		}

	}
}
