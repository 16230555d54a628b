/*
 * Unity asset tying the tutorial to a stage asset, a count, and a list of stage assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics.data
{
	public class TutorialInformation : ScriptableObject
	{
		public StageInformation stage;
		
		public int count;
		
		public List<StageInformation> unlockStages= new List<StageInformation>();
	}
}
