/*
 * Toggles a switch on each touch start, shows the on or off sprite for the state, and invokes
 * onChangeState. SetState changes the state and sprite without invoking the event.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(TouchEventNode))]
[RequireComponent(typeof(SpriteRenderer))]
public class QuestionUIToggle : MonoBehaviour
{
	public  bool	   state = false;
	[ SerializeField ]
	private Sprite	   on;
	[ SerializeField ]
	private Sprite	   off;
	[ SerializeField ]
	private UnityEvent onChangeState;
	
	private SpriteRenderer spriteRenderer;
	
	private void Start()
	{
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		Debug.Log(spriteRenderer);
		// Uses this object's own layer name as the modal layer.
		TouchEventManager.Instance.SetModalLayer(LayerMask.LayerToName(gameObject.layer));
		
		TouchEventNode touchEventNode = gameObject.GetComponent<TouchEventNode>();
		touchEventNode.AddTouchListener(TouchEventNode.TouchType.START, OnTouchStartAction);
		
		// Makes the first sprite match the serialized state.
		OnChangeState();
	}
	
	/// <summary>スイッチの状態を変更する。</summary>
	public void SetState(bool state)
	{
		this.state = state;
		OnChangeState();
	}
	
	private void OnTouchStartAction(Vector2 position)
	{
		state = !state;
		OnChangeState();
		// Invoked only for touches, after the sprite is updated.
		onChangeState.Invoke();
	}
	
	private void OnChangeState()
	{
		spriteRenderer.sprite = state ? on : off;
	}
}
