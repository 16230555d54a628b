using System;

/**
 * 資源をロードするローダーインターフェイス.
 */
namespace jp.co.zenvelia.resman.res.loader
{
/// <summary>
/// Disposable, so the caller should dispose each loader once it has taken the asset out.
/// </summary>
public interface IAssetLoader : IDisposable {
	/**
	 * ロード済み資源を返す.
	 */
	GameAsset
	GetAsset();

	/**
	 * 資源のロードを開始する.
	 */
	void
	Load();

	/**
	 * 資源のロードが完了したかチェックする.
	 */
	bool
	IsFinished();

	/**
	 * ロード結果を返す.
	 */
	AssetErrorCode
	GetResult();

	/**
	 * 資源情報を登録する.
	 */
	void
	SetAssetInformation(AssetInformation info);

	/**
	 * 資源情報を返す.
	 */
	AssetInformation
	GetAssetInformation();

} // interface IAssetLoader
} // namespace jp.co.zenvelia.resman.res.loader
