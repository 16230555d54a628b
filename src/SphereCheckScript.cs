/*
 * On 2D trigger entry, marks the current touch position invalid in the draw manager unless the
 * collider's tag is allowed.
 */
using UnityEngine;

public class SphereCheckScript : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void OnTriggerEnter2D(Collider2D _collider)
    {
        if( _collider == null )
        {
            return;
        }

        // On question 49, only "check_area" is ignored, so touching "clear_target" invalidates the
        // touch; on every other question both tags are ignored.
        if( GameData.QuestionConsecutiveNumbers != 49 )
        {
            if( _collider.gameObject.tag == "check_area" || _collider.gameObject.tag == "clear_target" )
            {
                return;
            }
        }
        else if( _collider.gameObject.tag == "check_area")
        {
            return;
        }

        SingletonScript<PhysicsDrawManagerScript>.Instance.InvalidTouchPos();
    }
}
