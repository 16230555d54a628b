using UnityEngine;

/// <summary>
/// シーンが読み込まれた時にレイヤーマネージャーが機能して無い場合に機能させる
/// </summary>
public class SceneLoadCheckerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Runs in Start, after every Awake in the newly loaded scene.
        if (!LayerManagerScript.Instance.IsActive)
        {
            LayerManagerScript.Instance.EnableLayerManager();
        }
	}
}
