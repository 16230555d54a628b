using UnityEngine;

public class AutoRotate : MonoBehaviour {
	[SerializeField]
	private float speed;

	// Update is called once per frame
	void Update () {
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
        // speed is degrees per second about Z, paused outside the game.
        transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
	}
}
