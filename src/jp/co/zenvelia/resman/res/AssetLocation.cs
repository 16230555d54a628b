/**
 * アセットの場所.
 */
namespace jp.co.zenvelia.resman.res
{
/// <summary>
/// The default value is Local, because it is the first member.
/// </summary>
public enum AssetLocation {
	/** ローカルファイルに保存された差分アセット. */
	Local,
	/** ダウロードで取得したアセット. */
	Downloaded,
	/** Streaming Assetに保存されたアセット. */
	StreamingAssets,
}
}
