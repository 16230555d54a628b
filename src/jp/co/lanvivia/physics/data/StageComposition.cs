/*
 * Unity asset listing stages in order, each paired with an unlock condition and an event-page
 * flag, plus a tutorial asset and a stored stage count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics.data
{
	public class StageComposition : ScriptableObject
	{
		[System.Serializable]
		public class Data {		
			public UnlockStageCondition unlockCondition;
			public StageInformation stage;	
			public bool hasEventPage;
		}
		
		public List<Data> stageList = new List<Data>();
		
		public TutorialInformation tutorial;

		[jp.co.zenvelia.attribute.ReadonlyOnInspector]
		public int allPlatformStageCount;	//チュートリアルも含む、全プラットフォーム分のステージ数.
	}
	
}
