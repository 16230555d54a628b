/*
 * Creates one closed QuestionOpenData per question slot, for allPlatformStageCount stages ×
 * MENU_ITEM_MAX (20) slots; for example, 30 stages give 600 entries.
 */
using UnityEngine;
using jp.co.lanvivia.physics.data;
using System.Collections.Generic;
using System;

namespace jp.co.lanvivia.bakabonq.save
{
	[System.Serializable]
	public class QuestionOpenManaged
	{
		public  List<QuestionOpenData>	questions;
		
		public QuestionOpenManaged()
		{
			questions = new List<QuestionOpenData>();
			
			int lenght = GameData.Composition.allPlatformStageCount * GameData.MENU_ITEM_MAX;
				
			for(int i = 0; i < lenght;i++ ){
				questions.Add( new QuestionOpenData() );
			}
		}
		
		
	}
	
}
