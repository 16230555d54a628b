/*
 * When in game, grabs the HeroThrowManager on the same object and has the scene's QuestionBase
 * call its OnReset on every question reset.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

public class HeroThrowBridge : MonoBehaviour {

    private HeroThrowManager obj;
	// Use this for initialization
	void Start () {
        if (!ExtendUtil.IsInGame())
        {
            return;
        }
        obj = gameObject.GetComponent<HeroThrowManager>();
        var qb = FindObjectOfType<QuestionBase>();
        qb.RegisterResetDelegate(OnReset);
	}
	
    public void OnReset()
    {
        obj.OnReset();
    }
}
