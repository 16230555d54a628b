/*
 * Unity asset for one question: its ids, prefab and thumbnail references, a hint movie id and a
 * title in ten variants. GetQuestionTextBySystemLanguage returns titleJa when the device language
 * key is ja_JP and titleEn in every other case.
 */
using jp.co.zenvelia.resman.res;
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.data
{
	public class QuestionInformation : ScriptableObject {
		public uint                 questionUID;
		public int displayedQuestionId;

		public AssetInformation     questionPrefabInformation;
		public bool                 collabo;
		public AssetInformation     thumbnail;

		public string hintMovieID;

		[Multiline]
		public string     titleJa;
		
		[Multiline]
		public string     titleEn;

		[Multiline]
		public string     titleFr;
		
		[Multiline]
		public string     titleIt;
		
		[Multiline]
		public string     titleDe;

		[Multiline]
		public string     titleEs;
		
		[Multiline]
		public string     titlePr;
		
		[Multiline]
		public string     titleZh;
		
		[Multiline]
		public string     titleTw;

		[Multiline]
		public string     titleKr;

		
		private static Dictionary<string, int> keyLang;  
		public string GetQuestionTextBySystemLanguage(){
			string key = SystemLanguageManager.GetDeviceLanguage();

			if(key != null)
			{
				// The static map is built lazily on first call and shared by all instances. Its
				// only entry is ja_JP, so any other key, or a null key, falls through to titleEn.
				if(keyLang == null)
				{
					keyLang = new Dictionary<string, int>(1);
					keyLang.Add("ja_JP", 0);
				}
				
				int index = 0;
				if(keyLang.TryGetValue(key, out index))
				{
					if(index == 0) return titleJa;
				}
			}
			
			return titleEn;
		}

	}
}
