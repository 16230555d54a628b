/*
 * Unity asset describing an extra unlock condition for an item: which of two condition kinds
 * applies, display names and descriptions, frame styling, a thumbnail, and two lists of stage
 * assets.
 */
using System.Collections.Generic;
using jp.co.zenvelia.resman.res;
using UnityEngine;

namespace jp.co.lanvivia.physics.data
{
	public class ExtUnlockCondition : ScriptableObject
	{
		public enum Condition
		{
			SNS_5Posts,
			Specify_Stage_Unlock
		}
		
		public string           itemName;
		public string   		displayedItemName;
		public Condition        condition;
		/// <summary>
		/// Defaults to opaque black when a new asset is created.
		/// </summary>
		public Color            frameColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		public bool				isGoldFrame = false;
		[Multiline]
		public string			topDescription;

		[Multiline]
		public string			bottomDescription;

		public List<StageInformation> specifyStages = new List<StageInformation>();
		public List<StageInformation> satisfyStages = new List<StageInformation>();
		public AssetInformation       thumbnail;
	}
}
