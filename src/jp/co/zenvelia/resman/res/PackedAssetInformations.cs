/*
 * Asset information that carries a list of child entries and reports child support, so
 * AssetLoadManager treats it as a package rather than a single file.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

using System.Collections.Generic;
using jp.co.zenvelia.resman.res.loader;

namespace jp.co.zenvelia.resman.res
{
	[System.Serializable]
	public class PackedAssetInformations : AssetInformation {

		[HideInInspector]
		public List<AssetInformation> assetList = new List<AssetInformation>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PackedAssetInformations() : base () { }

		/// <inheritdoc />
		public override bool HaveChildrenSupported() {
			return true;
		}
	}
}
