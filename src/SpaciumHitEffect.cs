/*
 * Plays a particle effect while a collider tagged targetTag is inside this trigger, and stops it
 * when that collider leaves. On question reset the effect is stopped and its object toggled off
 * and on.
 */
using UnityEngine;

public class SpaciumHitEffect : MonoBehaviour {


	void Start()
	{
		var question = FindObjectOfType<QuestionBase> ();
		if (question == null) {
			return;
		}
		question.RegisterResetDelegate (delegate() {
			effect.Stop();
			// Toggling the object off and on clears what the stopped effect still shows.
			effect.gameObject.SetActive(false);
			effect.gameObject.SetActive(true);
		});
	}
	public string targetTag;
	public ParticleSystem effect;
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!collider.gameObject.tag.Equals (targetTag)) {
			return;
		}
		effect.Play ();
	}

	void OnTriggerExit2D(Collider2D collider)	
	{
		if (!collider.gameObject.tag.Equals (targetTag)) {
			return;
		}
		effect.Stop ();
	}
}
