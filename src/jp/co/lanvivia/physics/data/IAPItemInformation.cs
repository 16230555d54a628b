/*
 * Unity asset describing one in-app purchase item: its sku, price and consume type, its display
 * text and thumbnail, and what it applies. The applied part is either a list of stage assets to
 * unlock or free-form string parameters.
 */
using System.Collections.Generic;
using jp.co.zenvelia.resman.res;
using UnityEngine;

namespace jp.co.lanvivia.physics.data
{
	public class IAPItemInformation : ScriptableObject
	{
		/// <summary>
		/// 課金タイプ.
		/// </summary>
		public enum PurchaseType {
			/// <summary>消費型</summary>
			Consumable,
			/// <summary>非消費型</summary>
			NonConsumable
		};

		/// <summary>
		/// フラグ適応タイプ.
		/// </summary>
		public enum ApplyType {
			/// <summary>禁止ステージの解除.</summary>
			UnlockStage,
			/// <summary>広告削除.</summary>
			RemoveAds,
			/// <summary>ポイント付与.</summary>
			AddPoint,
		};

		public string          			itemName;
		public string					displayedItemName;
		public PurchaseType             consumeType;
		public string                   sku;
		/// <summary>
		/// Unsigned, so a negative price cannot be stored. Nothing in this class records a currency
		/// or unit.
		/// </summary>
		public uint                 	price;

		public Color            		frameColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

		[Multiline]
		public string					itemDescription;

		[Multiline]
		public string					freeDescription;

		public AssetInformation         thumbnail;
		public ApplyType				applyType;

		public List<StageInformation>	applyUnlockStage = new List<StageInformation>();
		public List<string>				applyOtherParams = new List<string>();
	}
}
