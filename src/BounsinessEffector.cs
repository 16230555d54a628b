/*
 * In game, switches the shared PhysicsDrawManagerScript into bounciness mode at start.
 */
using UnityEngine;

public class BounsinessEffector : MonoBehaviour {

	void Start () {
		if (!ExtendUtil.IsInGame ())
			return;

		PhysicsDrawManagerScript manager = SingletonScript<PhysicsDrawManagerScript>.Instance;
	    manager.BouncinessMode = true;
	}
}
