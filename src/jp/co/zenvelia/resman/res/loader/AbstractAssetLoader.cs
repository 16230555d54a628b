/*
 * Base for loader components that fill a GameAsset from a downloaded file, streaming assets or
 * memory. Each loader owns one GameAsset, which GetAsset hands out at once and the coroutines here
 * fill later, setting Result and then Finished. Subclasses implement Load. AssetLoadManager polls
 * IsFinished and then calls Dispose, which destroys the loader's GameObject while the GameAsset
 * stays with whoever holds it. SetAssetInformation can only follow AddComponent, because Awake
 * creates the records it writes into.
 */
using System.Security.Cryptography;
using System;
using System.Collections;
using UnityEngine;
using jp.co.zenvelia.resman.res;
using jp.co.zenvelia.resman.util;

namespace jp.co.zenvelia.resman.res.loader {
/// <summary>
/// 各ローダーの基底クラス
/// アセットローダで使われる抽象クラスです。
/// </summary>
public abstract class AbstractAssetLoader : MonoBehaviour, IDisposable, IAssetLoader {

	protected GameAsset asset;
	protected AssetInformation assetInformation;

	/// <summary>
	/// Load this instance.
	/// </summary>
	public abstract void Load();

	/// <summary>
	/// Init the specified asset and assetInformation.
	/// </summary>
	protected virtual void Awake() {
		// Awake runs during AddComponent, so these objects exist before CreateLoader calls
		// SetAssetInformation.
		asset = new GameAsset();
		assetInformation = ScriptableObject.CreateInstance<AssetInformation>();
	}

	protected virtual void Start() {
	}

	/// <summary>
	/// リソース(コンポーネント)の破棄
	/// 破棄(GameObject.Destroy)します
	/// </summary>
	public void Dispose() {
		try {
			// Destroy takes effect at the end of the frame; any exception it throws is ignored.
			Destroy(base.gameObject);
		} catch {
			// なにもしない
		}
	}

	// コルーチンを起動します
	protected virtual void StartCoroutineForLoad(IEnumerator func) {
		// The flag starts false, so nothing starts until a subclass sets it; clearing it stops a
		// second call from starting another coroutine.
		if (CoroutineForLoadReady) {
			CoroutineForLoadReady = false;
			StartCoroutine(func);
		}
	}

	/// <summary>
	/// Loads the asset from asset bundle.
	/// </summary>
	/// <returns>The asset from asset bundle.</returns>
	/// <param name="assetBundle">Asset bundle.</param>
	/// <param name="asset">Asset.</param>
	/// <param name="assetInformation">Asset information.</param>
	public static IEnumerator LoadAssetFromAssetBundle(AssetBundle assetBundle, GameAsset asset, AssetInformation assetInformation) {

	// Waits one frame before touching the bundle.
	yield return null;

	bool async = assetInformation.enabledLoadAsync;

	try {
		string assetName = assetInformation.assetName;
		// Preset so that an exception while loading leaves UNKNWON as the result.
		asset.Result = AssetErrorCode.UNKNWON;

		// アセットバンドル自体を返す
		if( assetInformation.assetType == AssetType.AssetBundle ) {
			// When the bundle itself is requested it is returned, and the check in finally keeps
			// it loaded.
			asset.Asset = assetBundle;
			asset.Finished = true;
			asset.Result = AssetErrorCode.NONE;
			yield break;
		}

		Type unityAssetType = AssetUtil.GetUnityObjectType(assetInformation);

		if(assetInformation.asArrayAssets) {
		// Sprites load with their sub-assets from the named entry; other types load every asset of
		// that type in the bundle.
		if(unityAssetType == typeof(Sprite)) {
			if(async) {
				asset.AllAssets = assetBundle.LoadAssetWithSubAssets(assetName);
			}
			else {
				asset.AllAssets = assetBundle.LoadAssetWithSubAssets(assetName);
			}
				asset.Result = asset.AllAssets == null ? AssetErrorCode.NOT_FOUND : AssetErrorCode.NONE;
		} else {
				if(async) {
					asset.AllAssets = assetBundle.LoadAllAssets(unityAssetType);
			} else {
					asset.AllAssets = assetBundle.LoadAllAssets(unityAssetType);
			}
				asset.Result = asset.AllAssets == null ? AssetErrorCode.NOT_FOUND : AssetErrorCode.NONE;
			}
		} else {
			if(async) {
				asset.Asset = assetBundle.LoadAsset(assetName, unityAssetType);
			} else {
				asset.Asset = assetBundle.LoadAsset(assetName, unityAssetType);
			}
			asset.Result = asset.Asset != null ? AssetErrorCode.NONE : AssetErrorCode.NOT_FOUND;
		}
	} finally {

		try {
			// Finished is set on every path, including an exception and the early exit for
			// bundles, so the manager's polling ends.
			asset.Finished = true;
		}
		catch {
			// 戻り値を書き換えるとエラー吐き始めるので、現時点は無視（do notが必要）
			// シーン移動に対応したため、エラーそのものは発生することはなくなり、単に「戻り値を書き換えるな」と怒られる
		}

		if(assetInformation.assetType != AssetType.AssetBundle) {
			try {
				// Unload(false) frees the bundle but keeps the objects already loaded from it.
				assetBundle.Unload(false);
			}
			catch {
				// 無視
			}
		}

	}

	}

	protected virtual IEnumerator LoadAssetBundleFromStreamingAssets(string path, System.Action<AssetBundle> callback) {
		using(var www = new WWW(path)) {
			yield return www;

			// On error the callback is not called, so the caller's bundle stays null;
			// LoadAssetFromAssetBundleFileOnStreamingAssets then replaces UNKNWON with NOT_FOUND.
			if(!String.IsNullOrEmpty(www.error)) {
				Debug.LogError("Failed to StreamingAssets Loading : " + www.error);
				asset.Finished = true;
				asset.Result = AssetErrorCode.UNKNWON;
				yield break;
			}

			callback(www.assetBundle);
		}
	}

	protected virtual void LoadAssetBundleFromMemory(byte[] memorySource, System.Action<AssetBundle> callback) {
		AssetBundle bundle = AssetBundle.LoadFromMemory(memorySource);
		callback(bundle);
	}

	protected virtual void LoadAssetBundleFromFile(string path, System.Action<AssetBundle> callback) {
		AssetBundle bundle = AssetBundle.LoadFromFile(path);
		callback(bundle);
	}

	private IEnumerator LoadAssetbundleAsyncImpl(AssetBundleCreateRequest request, System.Action<AssetBundle> callback) {
	// Polls isDone once per frame; the callback always runs, with null when the request is null or
	// reading the bundle throws.
	if(request == null)
	{
		callback(null);
		yield break;
	}

	while(!request.isDone) {
		yield return null;
	}

	AssetBundle ab = null;
	try
	{
		ab = request.assetBundle;
	}
	catch (Exception e)
	{
		Debug.LogError("LoadAssetbundleFromMemory: " + e.Message);
	}
	finally
	{
		callback(ab);
	}
	}

	protected bool CoroutineForLoadReady { get; set; }

	/// <summary>
	/// アセットバンドルのアセット(Unityオブジェクト)読み込み処理
	/// </summary>
	/// <returns>The asset from asset bundle file.</returns>
	protected virtual IEnumerator LoadAssetFromAssetBundleFile() {
		var info = GetAssetInformation();

		AssetBundle assetBundle = null;
		string path = AssetUtil.GetDownloadedAssetPath(info);

		Debug.Log("!!!! PATH : " + path);
		// The bundle is read once the WWW has completed; a null bundle becomes NOT_FOUND with
		// Finished set.
		using(var www = new WWW(path)) {
			yield return www;
			assetBundle = www.assetBundle;
		}

		if(assetBundle == null) {
			asset.Result = AssetErrorCode.NOT_FOUND;
			asset.Finished = true;
		} else {
			yield return LoadAssetFromAssetBundle(assetBundle, this.asset, info);
		}
	}

	/// <summary>
	/// アセットバンドルのアセット(Unityオブジェクト)読み込み処理
	/// </summary>
	/// <returns>The asset from asset bundle file on streaming assets.</returns>
	protected virtual IEnumerator LoadAssetFromAssetBundleFileOnStreamingAssets() {
		var info = GetAssetInformation();

		AssetBundle assetBundle = null;
		string path = AssetUtil.GetStreamingAssetsPath(info.assetPath);
		yield return LoadAssetBundleFromStreamingAssets(path, ab => { assetBundle = ab; });

		if(assetBundle == null) {
			asset.Result = AssetErrorCode.NOT_FOUND;
			asset.Finished = true;
		} else {
			yield return LoadAssetFromAssetBundle(assetBundle, this.asset, info);
		}		
	}

	protected virtual IEnumerator LoadAssetFromAssetBundleOnMemory(byte[] memorySource) {
		var info = GetAssetInformation();

		AssetBundle assetBundle = null;
		// Loads synchronously; the yield below still runs LoadAssetFromAssetBundle as a nested
		// coroutine.
		assetBundle = AssetBundle.LoadFromMemory(memorySource);

		if(assetBundle == null) {
			asset.Result = AssetErrorCode.NOT_FOUND;
			asset.Finished = true;
		} else {
			yield return LoadAssetFromAssetBundle(assetBundle, this.asset, info);
		}
	}

	protected virtual IEnumerator LoadFromStreamingAssets() {
	string path = AssetUtil.GetStreamingAssetsPath(this.assetInformation.assetPath);
	using(var www = new WWW(path)) {
		yield return www;

		if(!String.IsNullOrEmpty(www.error)) {
			Debug.LogError("Failed to StreamingAssets Loading : " + www.error);
			asset.Finished = true;
			asset.Result = AssetErrorCode.UNKNWON;
			yield break;
		}

		Type unityAssetType = AssetUtil.GetUnityObjectType(this.assetInformation);
		AssetType assetType = this.assetInformation.assetType;
		FileType  fileType  = this.assetInformation.fileType;

		// Set before branching so the plain audio path ends with NONE; the bundle branches
		// overwrite it.
		asset.Result = AssetErrorCode.NONE;

		// An audio file is taken straight from the download; an audio clip in an asset bundle is
		// loaded from the bundle by the later AudioClip branch.
		if(fileType == FileType.Asset && unityAssetType == typeof(AudioClip)) {
			asset.Asset = www.audioClip;
		} else if(unityAssetType == typeof(AssetBundleManifest)) {
			// The manifest, list files, bundles, bundled audio, and prefab or scriptable-object
			// files are all read as bundles from the downloaded bytes.
			yield return LoadAssetFromAssetBundleOnMemory(www.bytes);
		} else if(fileType == FileType.Asset && assetType == AssetType.AllAssetInformations) {
			yield return LoadAssetFromAssetBundleOnMemory(www.bytes);
		} else if(unityAssetType == typeof(AssetBundle)) {
			yield return LoadAssetFromAssetBundleOnMemory(www.bytes);
		} else if(fileType == FileType.AssetBundle && unityAssetType == typeof(AudioClip)) {
			yield return LoadAssetFromAssetBundleOnMemory(www.bytes);
		} else if(fileType == FileType.Asset && (unityAssetType == typeof(GameObject) || unityAssetType == typeof(ScriptableObject))) {
			yield return LoadAssetFromAssetBundleOnMemory(www.bytes);
		} else {
			asset.Finished = true;
			asset.Result = AssetErrorCode.UNKNWON;
			Debug.LogError("StreamingAssets not support : " + assetType);
			yield return null;
		}

		// アセットバンドルのUnloadが終わったら、自分自身でクリーンアップしておく
		var t = transform;
		// Destroy is deferred, so childCount does not shrink during the loop and every child is
		// reached by index.
		for(int i = 0; i < t.childCount; i++)
		{
			try {
				Destroy(t.GetChild(i).gameObject);
			}
			catch
			{
				// なにもしない
			}
		}
	}

		// Reached on every path except the WWW error exit; a plain audio clip, which no nested
		// load marks finished, is finished here.
		this.asset.Finished = true;
	}

	/// <summary>
	/// Determines whether this instance is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
	public bool IsFinished() {
		// The manager's Update polls this to decide when to dispose the loader.
		return this.asset.Finished;
	}

	/// <summary>
	/// Gets the asset.
	/// </summary>
	/// <returns>The asset.</returns>
	public virtual GameAsset GetAsset() {
		return this.asset;
	}

	/// <summary>
	/// Gets the result.
	/// </summary>
	/// <returns>The result.</returns>
	public AssetErrorCode GetResult() {
		return this.asset.Result;
	}

	/// <summary>
	/// Sets the asset information.
	/// </summary>
	/// <param name="info">Info.</param>
	public virtual void SetAssetInformation(AssetInformation info) {
		// Writes into both records, so the handed-out GameAsset carries the information that
		// ReleaseAssetRef and GC use to rebuild its cache key.
		info.CopyTo(this.assetInformation);
		info.CopyTo(this.asset.AssetInformation);
	}

	/// <summary>
	/// Gets the asset information.
	/// </summary>
	/// <returns>The asset information.</returns>
	public virtual AssetInformation GetAssetInformation() {
		return this.assetInformation;
	}
}

} // namespace jp.co.zenvelia.resman.res.loader
