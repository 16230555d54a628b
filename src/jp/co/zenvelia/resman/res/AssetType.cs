/**
 * アセットの種別.
 */
namespace jp.co.zenvelia.resman.res
{
/// <summary>
/// Asset kinds numbered from 1 upward, so the default value 0 matches no member.
/// </summary>
public enum AssetType {
	AllAssetInformations = 1,
	PackedAsset,
	AssetBundleManifest,
	AssetBundle,
	ScriptableObject,
	Binary,
	UI,
	Question,
	Audio,
	Sprite,
	StageComposition,
	CraftPartsMaster,
	CraftParts,
	CraftAudioMaster,
}
}
