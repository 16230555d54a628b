/*
 * Swaps between two sprites to act as a button. Touch start shows the pressed sprite, and touch
 * end restores the normal sprite and invokes onPressed.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(TouchEventNode))]
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class QuestionUIButton : MonoBehaviour
{
	[ SerializeField ]
	private Sprite normal;
	[ SerializeField ]
	private Sprite pressed;
	[ SerializeField ]
	private UnityEvent onPressed;
	
	private SpriteRenderer spriteRenderer;
	
	private void Start()
	{
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = normal;
		
		// Sets the touch manager's modal layer to "QuestionLayer" whenever this button starts.
		TouchEventManager.Instance.SetModalLayer("QuestionLayer");
		
		TouchEventNode touchEventNode = gameObject.GetComponent<TouchEventNode>();
		touchEventNode.AddTouchListener(TouchEventNode.TouchType.START, OnTouchStartAction);
		touchEventNode.AddTouchListener(TouchEventNode.TouchType.END, OnTouchEndAction);
	}
	
	private void OnTouchStartAction(Vector2 position)
	{
		spriteRenderer.sprite = pressed;
	}
	
	private void OnTouchEndAction(Vector2 position)
	{
		spriteRenderer.sprite = normal;
		// The event runs after the sprite is restored, so listeners see the button in its normal
		// state.
		onPressed.Invoke();
	}
}
