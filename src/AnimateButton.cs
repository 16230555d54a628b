/*
 * Extends the UI Button to play the Animator's ButtonDown state from its start on press, and
 * ButtonUp on release or exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent(typeof(Animator))]
public class AnimateButton : Button
{
	bool pressed;

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		pressed = true;
		gameObject.GetComponent<Animator>().Play("ButtonDown", 0, 0.0f);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		OnButtonUp();
	}


	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		OnButtonUp();
	}


	void OnButtonUp()
	{
		// Without the pressed flag, an exit after a release, or a hover that never pressed, would
		// replay ButtonUp.
		if(!pressed)
			return;		

		pressed = false;

		gameObject.GetComponent<Animator>().Play("ButtonUp", 0, 0.0f);
	}
}
