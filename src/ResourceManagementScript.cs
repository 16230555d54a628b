/*
 * Keeps one instance across scene loads and destroys any later duplicate in Awake.
 */
using UnityEngine;

public class ResourceManagementScript : SingletonScript<ResourceManagementScript> {

	// シーン間をまたがせましょう。ゲームオブジェクトになっています。
	// Use this for initialization
	void Awake(){
		if (this != Instance) {
			GameObject.Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}
}
