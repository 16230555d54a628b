/**
 * ファイル形式.
 */
namespace jp.co.zenvelia.resman.res
{
/// <summary>
/// The default value is AssetBundle, because it is the first member.
/// </summary>
public enum FileType {
	/** Unity AssetBundle. */
	AssetBundle,
	/** Unity Asset. */
	Asset,
	/** Unity AssetBundle packed TAR-LZMA4. */
	PackedAssetBundle,
	/** Binary Data. */
	Binary,
} // enum FileType
}
