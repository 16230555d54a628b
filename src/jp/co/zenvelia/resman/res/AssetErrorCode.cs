/**
 * アセットのエラーコード.
 */
namespace jp.co.zenvelia.resman.res
{
/// <summary>
/// NONE is the first member and so the default value; a result nobody has set reads as success.
/// </summary>
public enum AssetErrorCode {
	/** エラーなし. */
	NONE,
	/** 不明なエラー. */
	UNKNWON,
	/** アセットが見つからない. */
	NOT_FOUND,
	/** このプラットフォームで扱えないアセット. */
	NOT_SUPPORTED,
	/** 壊れたアセット. */
	BROKEN,
} // enum AssetErrorCode
} // namespace jp.co.zenvelia.resman.res
