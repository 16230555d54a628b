/*
 * Load sets CoroutineForLoadReady first, then hands the base class's LoadAssetFromAssetBundleFile
 * routine to StartCoroutineForLoad.
 */
namespace jp.co.zenvelia.resman.res.loader {
/// <summary>
/// ダウンロード済みのアセットバンドルファイルから読み込むローダー
/// </summary>
public class DownloadedAssetLoader : AbstractAssetLoader {

	public override void Load() {
		CoroutineForLoadReady = true;
		StartCoroutineForLoad(LoadAssetFromAssetBundleFile());
	}
}
}
