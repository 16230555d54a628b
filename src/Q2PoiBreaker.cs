/*
 * Wears an object down while a collider tagged targetTag stays in its trigger. current starts at 1
 * and falls toward 0. UpdateState maps 1 - current onto the sprite colour, between startColor and
 * endColor. It also maps it onto the HPObject's param.mass, between startDef and endDef. The reset
 * delegate sets current back to 1 and applies both again.
 */
using UnityEngine;

public class Q2PoiBreaker : MonoBehaviour{
	
	[SerializeField]
	private string targetTag;

	[SerializeField]
	private SpriteRenderer spriteRenderer;

	[SerializeField]
	private Color startColor;

	[SerializeField]
	private Color endColor;

	[SerializeField]
	private float value;

	[SerializeField]
	private GameObject hpObject;

	[SerializeField] private float startDef;
	[SerializeField] private float endDef;

	private float current = 1f;

	private void Start()
	{
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		UpdateState ();

		GameObject.FindObjectOfType<QuestionBase> ().RegisterResetDelegate (() => {
			current = 1f;
			UpdateState();
		});
	}

	private void OnTriggerStay2D(Collider2D collider)
	{
		if (!ExtendUtil.IsInGame()) {
			return;
		}
		if (collider.gameObject.tag != targetTag) {
			return;
		}
		// Clamped at 0 so both lerps stay in range; for example, value 0.5 at 60 fps removes about
		// 0.0083 per frame and reaches 0 after 2 seconds of contact.
		current = Mathf.Max (0f, current - value * Time.deltaTime);
		UpdateState ();
	}

	private void UpdateState()
	{
		spriteRenderer.color = Color.Lerp (startColor, endColor, 1f - current);

		jp.co.lanvivia.physics.HPObject hp = hpObject.GetComponent<jp.co.lanvivia.physics.HPObject> ();
		hp.param.mass = Mathf.Lerp (startDef, endDef, 1f - current);
	}
}
