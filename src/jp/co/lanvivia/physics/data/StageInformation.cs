/*
 * Unity asset for one stage: display names, year image, menu and game music, background art
 * references, the ordered question assets it contains, and flags and limits on how questions open.
 */
using System.Collections.Generic;
using jp.co.zenvelia.resman.res;
using UnityEngine;

namespace jp.co.lanvivia.physics.data
{
	public class StageInformation : ScriptableObject
	{
		public int stageUID;
		public string displayedStageName;
		public string displayedStageShortName;
		public string stageLabelSpritePath;
		public string aliasStageName;
		public bool IsLockYearImageGold;

		public AssetInformation yearImage;
		
		public AssetInformation menuBgm;
		public AssetInformation gameBgm;

		public List<QuestionInformation> questions = new List<QuestionInformation>();
		public AssetInformation defaultViewBG;
		public AssetInformation maskForDefaultViewBG;
		public AssetInformation thumbnailViewBG;
		public AssetInformation gameBg;
		public bool hintMovieIsReady;
		public bool showNewIcon;
		public int oneByOneOpenQuestionLimit;

		/// <summary>
		/// New assets start with 10 here, but assets that are already saved keep their stored
		/// value.
		/// </summary>
		public int openInitUnlockQuestionNum = 10;

		//アニメするかどうか
		public bool newStageAnimation;

		//アロー色設定
		public Color arrowColor = Color.white;

	}
}
