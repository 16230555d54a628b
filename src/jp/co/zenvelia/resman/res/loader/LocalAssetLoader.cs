/*
 * Reads the entry from Resources synchronously, so Result and Finished are set before Load
 * returns. Array entries use LoadAll and others use Load. An empty array or a null asset gives
 * NOT_FOUND.
 */
using UnityEngine;
using jp.co.zenvelia.resman.util;

namespace jp.co.zenvelia.resman.res.loader {
/// <summary>
/// Resourcesから同期で読み込むローダー（Load内で完了する）
/// </summary>
public class LocalAssetLoader : AbstractAssetLoader {

	public override void Load() {
		var info = GetAssetInformation();
		var type = AssetUtil.GetUnityObjectType(info);

		if(info.asArrayAssets) {
			asset.AllAssets = Resources.LoadAll(info.assetPath, type);
			asset.Result = asset.AllAssets.Length > 0 ? AssetErrorCode.NONE : AssetErrorCode.NOT_FOUND;
		} else {
			asset.Asset = Resources.Load(info.assetPath, type);
			asset.Result = asset.Asset != null ? AssetErrorCode.NONE : AssetErrorCode.NOT_FOUND;
		}
		asset.Finished = true;
	}
}
}
