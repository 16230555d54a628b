/*
 * Drives the parent Rigidbody2D along this transform's up direction while a collider tagged
 * targetTag overlaps the trigger. Entering such a trigger sets isIn, and leaving any one clears
 * it, after which Update stops writing the velocity.
 */
using UnityEngine;

public class Q2Fish : MonoBehaviour{

	public string targetTag;

	public float speed;
	private Rigidbody2D rigidbody2d;

	private bool isIn;

	private void Start()
	{
		rigidbody2d = gameObject.GetComponentInParent<Rigidbody2D> ();
	}

	private void Update()
	{
		if (isIn) {
			rigidbody2d.velocity = this.transform.up.normalized * speed * Time.deltaTime;
		}
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag != targetTag) {
			return;
		}
		isIn = true;
	}

	private void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject.tag != targetTag) {
			return;
		}
		if (isIn) {
			isIn = false;
		}
	}
}
