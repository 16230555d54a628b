/*
 * Describes one asset as a ScriptableObject: its name and path, location, file and asset kind,
 * checksum text, version, an optional parent entry, and flags for asynchronous and array loading.
 * The Resources loaders read assetPath, assetType and asArrayAssets to pick their call. CopyTo
 * writes every field to another instance. HaveChildrenSupported is false here, and subclasses may
 * override it.
 */
using System;
using UnityEngine;

namespace jp.co.zenvelia.resman.res
{
	/// <summary>
	/// アセット1件の情報（名前、パス、場所、形式、種別、バージョン）
	/// </summary>
	[Serializable]
	public class AssetInformation : ScriptableObject {
		public string assetName;
		public string assetPath;
		public AssetLocation assetLocation;
		public FileType fileType;
		public AssetType assetType;
		public string crc32;
		public int version;
		public AssetInformation parent;
		public bool enabledLoadAsync;
		public bool asArrayAssets;

		public AssetInformation() { }

		/// <summary>
		/// 子アセットを持つパッケージかどうか
		/// </summary>
		public virtual bool HaveChildrenSupported() {
			return false;
		}

		/// <summary>
		/// 全項目を複製先にコピーする
		/// </summary>
		public void CopyTo(AssetInformation dst) {
			dst.assetName = assetName;
			dst.assetPath = assetPath;
			dst.assetLocation = assetLocation;
			dst.fileType = fileType;
			dst.assetType = assetType;
			dst.crc32 = crc32;
			dst.version = version;
			// The copy points at the same parent instance; the parent entry itself is not
			// duplicated.
			dst.parent = parent;
			dst.enabledLoadAsync = enabledLoadAsync;
			dst.asArrayAssets = asArrayAssets;
		}
	}
}
