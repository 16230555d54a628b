/*
 * Picks one random playback speed between min and max at Awake and applies it to the Animators
 * under this object.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour {

    [SerializeField]private float min;
    [SerializeField]private float max;

	// Use this for initialization
	void Awake () {
        // One draw is shared by all, so every animator gets the same rate.
        float rate = Random.Range(min, max);
        Animator[] animCen = base.gameObject.GetComponentsInChildren<Animator>();
        foreach(Animator anim in animCen)
        {
            anim.speed = rate;
        }
    }
	
}
