/*
 * During play, keeps the target object hidden until a collider with the configured tag hits this
 * object, and hides it again on every question reset.
 */
using UnityEngine;

/// <summary>
/// ぶつかると有効化
/// </summary>
public class ActivateOnCollision : MonoBehaviour
{
	// この値に無いやつだと反応しない
	[SerializeField] private string targetTag;
	[SerializeField] private GameObject target;

	void Start()
	{
		if( !ExtendUtil.IsInGame() )
		{
			return;
		}

		target.SetActive( false );
		var quest = GameObject.FindObjectOfType<QuestionBase>();
		quest.RegisterResetDelegate( () => 
		{
			target.SetActive( false );
		} );
	}

	void OnCollisionEnter2D( Collision2D collision )
	{
		if( !ExtendUtil.IsInGame() )
		{
			return;
		}

		// Other tags leave the target unchanged.
		if( collision.collider.gameObject.tag != targetTag )
		{
			return;
		}

		target.SetActive( true );
	}
}
