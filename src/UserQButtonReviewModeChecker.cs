/*
 * In review mode, loads review sprites through the shared AssetLoadManager and passes them to this
 * object's ButtonScript as its default and pressed sprites. Both asset references are released
 * when the object is destroyed.
 */
using UnityEngine;
using jp.co.zenvelia.resman.res;

public class UserQButtonReviewModeChecker : MonoBehaviour {
	//レビュー時に変更するスプライト
	private GameAsset defaultAsset;
	//レビュー時に変更するスプライト
	private GameAsset downAsset;
	//データローダ
	private AssetLoadManager loadManager;

	// Use this for initialization
	void Start () {
		// Kept in a field so that OnDestroy releases the assets through the same manager.
		loadManager = AssetLoadManager.Instance;
		
		if( GameData.IsReviewMode == true ){
			defaultAsset = loadManager.GetAsset( SystemAssets.GetSpriteInfo( SystemAssetsEnum.Sprite.Q_Official_Review_posi ) );
			downAsset = loadManager.GetAsset( SystemAssets.GetSpriteInfo( SystemAssetsEnum.Sprite.Q_Official_Review_nega ) );
			ButtonScript script = this.gameObject.GetComponent<ButtonScript>();
			script.ChangeDefaultSprite( defaultAsset.Asset as Sprite, downAsset.Asset as Sprite );
		}
	}
	
	void OnDestroy(){
		// Both fields stay null outside review mode, so nothing is released then.
		if( defaultAsset != null ){
			defaultAsset = loadManager.ReleaseAssetRef( defaultAsset );
		}
		if( downAsset != null ){
			downAsset = loadManager.ReleaseAssetRef( downAsset );
		}
	}

}
