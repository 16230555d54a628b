/*
 * Slides this object left at a speed that grows by accelerate per second up to a cap of speed, and
 * never moves it past x = -42. The first in-game Update registers a reset delegate, which sets
 * only the speed back to 0.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class RaceCource : MonoBehaviour
	{
		public float speed;

		public float accelerate;

		private float curretSpeed;

		private bool isInitialized = false;
		private void Update()
		{
			if (!ExtendUtil.IsInGame ()) {
				return;
			}
			if (!isInitialized) {
				isInitialized = true;
				FindObjectOfType<QuestionBase> ().RegisterResetDelegate (() => {
					curretSpeed = 0f;
				});
			}
			Vector2 pos = (Vector2)gameObject.transform.position;
			pos += new Vector2 (-curretSpeed * Time.deltaTime, 0f);
			pos.x = Mathf.Max(pos.x, -42.0f);
			gameObject.transform.position = pos;
			curretSpeed += accelerate * Time.deltaTime;
			curretSpeed = Mathf.Min (curretSpeed, speed);
		}
	}
}
