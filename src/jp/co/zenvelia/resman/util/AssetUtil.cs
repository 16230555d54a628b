/*
 * Maps asset entries to file locations and Unity types. Downloaded files sit under a
 * DownloadedAssets folder in the persistent data path, joined with the entry's assetPath.
 * Streaming paths join a given path to the streaming assets folder. The type map gives the class
 * that the Resources loaders pass to Load and LoadAll.
 */
using System;
using System.IO;
using UnityEngine;
using jp.co.zenvelia.resman.res;

namespace jp.co.zenvelia.resman.util
{
	/// <summary>
	/// アセットのパスと型のユーティリティ
	/// </summary>
	public static class AssetUtil {
		private const string DOWNLOADED_ASSET_DIR = "DownloadedAssets";

		/// <summary>
		/// ダウンロード済みのファイルがあるか
		/// </summary>
		public static bool ExistDownloadedAsset(AssetInformation info) {
			// A null info resolves to the folder itself, and File.Exists is false for a directory,
			// so null gives false.
			return File.Exists(GetDownloadedAssetPath(info));
		}

		/// <summary>
		/// ダウンロードしたアセットのパス（nullならダウンロードフォルダ）
		/// </summary>
		public static string GetDownloadedAssetPath(AssetInformation info) {
			string dir = Path.Combine(Application.persistentDataPath, DOWNLOADED_ASSET_DIR);
			// With null, for example, the result is persistentDataPath/DownloadedAssets; otherwise
			// assetPath is appended below that folder.
			return info == null ? dir : Path.Combine(dir, info.assetPath);
		}

		public static string GetStreamingAssetsPath(string path) {
			return Path.Combine(Application.streamingAssetsPath, path);
		}

		/// <summary>
		/// アセット種別に対応するUnityの型
		/// </summary>
		public static Type GetUnityObjectType(AssetInformation info) {
			switch(info.assetType) {
			case AssetType.Sprite:              return typeof(Sprite);
			case AssetType.Audio:               return typeof(AudioClip);
			// UI and Question both load as GameObject, and AssetBundle and PackedAsset both load
			// as AssetBundle. Any kind not listed falls back to ScriptableObject.
			case AssetType.UI:
			case AssetType.Question:            return typeof(GameObject);
			case AssetType.AssetBundle:
			case AssetType.PackedAsset:         return typeof(AssetBundle);
			case AssetType.AssetBundleManifest: return typeof(AssetBundleManifest);
			default:                            return typeof(ScriptableObject);
			}
		}
	}
}
