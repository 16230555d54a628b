/*
 * In game, moves the "Result" child of the object tagged "game" to displayPosition, and moves it
 * back to the origin when disabled.
 */
using UnityEngine;

public class ResultEffectController : MonoBehaviour
{
	public Vector2 displayPosition;

	private GameObject result;

	void Start()
	{
		if( ! ExtendUtil.IsInGame() )  return;
		GameObject gameObject = GameObject.FindGameObjectWithTag( "game" );
		result = gameObject.transform.FindChild( "Result" ).gameObject;
		result.transform.position = displayPosition;
	}

	private void OnDisable()
	{
		// result stays null when Start returned early outside the game.
		if( result == null )  return;
		result.transform.position = Vector2.zero;
	}
}
