/*
 * Load sets CoroutineForLoadReady first, then passes the base class's LoadFromStreamingAssets
 * routine to StartCoroutineForLoad.
 */
namespace jp.co.zenvelia.resman.res.loader {
/// <summary>
/// StreamingAssetsのファイルから読み込むローダー
/// </summary>
public class StreamingAssetsLoader : AbstractAssetLoader {

	public override void Load() {
		CoroutineForLoadReady = true;
		StartCoroutineForLoad(LoadFromStreamingAssets());
	}
}
}
