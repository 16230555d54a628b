/*
 * Three fixed project-relative folders: the local-data folder lies inside the Assets/QAssets base
 * folder, while local asset data lies in Assets/Resources.
 */
namespace jp.co.zenvelia.resman.constants
{
	/// <summary>
	/// プロジェクト内のアセット情報の置き場所
	/// </summary>
	public static class AssetInformationConstants
	{
		public static readonly string QASSETS_BASEDIR_IN_PROJECT = "Assets/QAssets";
		public static readonly string ASSETINFO_LOCAL_DATA_BASEDIR_IN_PROJECT = "Assets/QAssets/LocalData";
		public static readonly string ASSET_LOCAL_DATA_BASEDIR_IN_PROJECT = "Assets/Resources";
	}
}
