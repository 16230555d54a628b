/*
 * Unity asset holding one stage's unlock rules: an extra condition, a purchase item, two open
 * counts, an event-page flag and a list of next stages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics.data
{
	public class UnlockStageCondition : ScriptableObject
	{
		public ExtUnlockCondition extUnlockCondition;
		
		public IAPItemInformation purchaseItem;

		public int  nextOpenQCount;
		
		public int  nextOpenStageCount;

		public bool hasEventPage = false;
		
		public List<StageInformation> nextStages = new List<StageInformation>();
	}
}
