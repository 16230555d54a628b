/*
 * Load starts a routine that reads the entry from Resources. Array entries use LoadAll and single
 * entries use LoadAsync. Result ends as NONE or NOT_FOUND before Finished is set.
 */
using System.Collections;
using UnityEngine;
using jp.co.zenvelia.resman.util;

namespace jp.co.zenvelia.resman.res.loader {
/// <summary>
/// Resourcesから非同期で読み込むローダー
/// </summary>
public class LocalAssetAsyncLoader : AbstractAssetLoader {

	public override void Load() {
		CoroutineForLoadReady = true;
		StartCoroutineForLoad(LoadAsync());
	}

	private IEnumerator LoadAsync() {
		var info = GetAssetInformation();
		var type = AssetUtil.GetUnityObjectType(info);

		if(info.asArrayAssets) {
			// The array branch has no asynchronous Resources call, so this yield alone keeps it
			// from completing on the routine's first step.
			yield return null;
			asset.AllAssets = Resources.LoadAll(info.assetPath, type);
			asset.Result = asset.AllAssets.Length > 0 ? AssetErrorCode.NONE : AssetErrorCode.NOT_FOUND;
		} else {
			ResourceRequest request = Resources.LoadAsync(info.assetPath, type);
			yield return request;
			asset.Asset = request.asset;
			asset.Result = asset.Asset != null ? AssetErrorCode.NONE : AssetErrorCode.NOT_FOUND;
		}
		asset.Finished = true;
	}
}
}
