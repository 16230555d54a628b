/*
 * Builds the file paths for reading source XML and question assets and for writing
 * ScriptableObject assets, all rooted in directories from AssetInformationConstants. The directory
 * fields are chained together during static initialization, and the getter methods append file
 * names formatted from numeric ids. ExistCheck only logs missing files.
 */
using jp.co.zenvelia.resman.constants;
using System.IO;
namespace jp.co.lanvivia.physics.data
{
	public static class CompositionConstants
	{
		/// <summary>
		/// These three fields are not readonly, so they can be reassigned. However, each derived
		/// field was combined once at type initialization and does not follow a later change to the
		/// field it was built from.
		/// </summary>
		public static string COMPOSITIONDATA_DIR = Path.Combine( AssetInformationConstants.QASSETS_BASEDIR_IN_PROJECT, "CompositionData" );
		
		/// <summary>
		/// Static initializers run in declaration order. Moving a field above one it combines would
		/// hand Path.Combine a null and throw during type initialization.
		/// </summary>
		public static string XLS_MIGRATION_DIR = Path.Combine(COMPOSITIONDATA_DIR, "XLSMigration");
		
		public static string XMLBASE_DIR = Path.Combine(XLS_MIGRATION_DIR, "XML");
		
		public static readonly string SRC_QUESTIONDIR = Path.Combine(AssetInformationConstants.ASSETINFO_LOCAL_DATA_BASEDIR_IN_PROJECT, "Question");
		public static readonly string SRC_QUESTION_THUMBDIR = Path.Combine(AssetInformationConstants.ASSETINFO_LOCAL_DATA_BASEDIR_IN_PROJECT, "Sprite");

		public static readonly string DESTDIR = AssetInformationConstants.ASSET_LOCAL_DATA_BASEDIR_IN_PROJECT;
		
		public static readonly string DEST_SCRIPTABLEOBJECT_DIR = Path.Combine(DESTDIR, "ScriptableObject");
		
		public static readonly string DEST_COMPOSITION_ROOTDIR = Path.Combine(DEST_SCRIPTABLEOBJECT_DIR, "CompositionData");
		
		public static readonly string DEST_STAGEDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "Stage");
		public static readonly string DEST_QUESTIONDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "Question");
		public static readonly string DEST_TUTORIALDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "Tutorial");
		
		public static readonly string DEST_UNLOCKDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "UnlockCondition");
		public static readonly string DEST_EXUNLOCKDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "ExtUnlockCondition");
		public static readonly string DEST_IAPDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "IAPInformation");
		public static readonly string DEST_COMPOSITIONDIR = Path.Combine(DEST_COMPOSITION_ROOTDIR, "Composition");

		/// <summary>
		/// These are bare file names, without directories. Stage_000000.asset is what
		/// GetOutputStageInformationPath(0) would produce, and Unlock_Stage_000000.asset matches
		/// the unlock getter the same way.
		/// </summary>
		public static readonly string NEW_STAGE_NAME = "Stage_000000.asset";
		public static readonly string NEW_QUESTION_NAME = "Question_000000.asset";
		public static readonly string NEW_TUTORIAL_NAME = "Tutorial_000000.asset";
		public static readonly string NEW_UNLOCK_NAME = "Unlock_Stage_000000.asset";
		public static readonly string NEW_EXUNLOCK_NAME = "00_NewCondition.asset";
		public static readonly string NEW_IAP_NAME = "00_NewIAP.asset";
		public static readonly string NEW_COMPOSITION_NAME = "New_Composition.asset";
			
		public static string GetXmlAssetPath(string fileName)
		{
			return Path.Combine( XMLBASE_DIR, fileName );
		}

		// QID
		#region QuestionLocalDataInformation
		public static string GetQuestionInfoPath(uint quid)
		{
			// {0:D} adds no padding, so quid 7 gives Question7.asset and quid 1234 gives
			// Question1234.asset.
			return Path.Combine( SRC_QUESTIONDIR, string.Format("Question{0:D}.asset",quid) );
		}
		#endregion

		#region Thumbnail
		public static string GetQuestionThumbnailPath(uint quid)
		{
			// {0:D4} pads to at least four digits. For example, quid 7 gives
			// sprite_thumb_no0007.asset, while 12345 keeps all five digits.
			return Path.Combine( SRC_QUESTION_THUMBDIR, string.Format("sprite_thumb_no{0:D4}.asset",quid) );
		}
		#endregion

		#region ExistCheck
		/// <summary>
		/// Accepts any number of paths and warns in the Unity log for each one File.Exists rejects,
		/// which includes directory paths. It never returns a result or throws for a missing file.
		/// </summary>
		public static void ExistCheck(params string[] path)
		{
			foreach(string p in path)
			{
				if(!File.Exists(p)) UnityEngine.Debug.LogWarning(p + ": NOT FOUND");
			}
		}
		#endregion

		#region QuestionInformation
		public static string GetOutputQuestionInformationFileName(uint quid)
		{
			return Path.GetFileName( GetOutputQuestionInformationPath(quid) );
		}

		public static string GetOutputQuestionInformationPath(uint quid)
		{
			return Path.Combine( DEST_QUESTIONDIR, string.Format("Question{0:D}.asset",quid) );
		}
		#endregion

		#region StageInformation
		public static string GetOutputStageInformationFileName(int stageId)
		{
			return Path.GetFileName( GetOutputStageInformationPath(stageId) );
		}
		
		public static string GetOutputStageInformationPath(int stageId)
		{
			// {0:D6} pads to six digits, so stageId 12 gives Stage_000012.asset. A negative id
			// keeps its sign, so -12 gives Stage_-000012.asset.
			return Path.Combine( DEST_STAGEDIR, string.Format("Stage_{0:D6}.asset",stageId) );
		}
		#endregion

		#region UnlockStageInformation
		public static string GetOutputUnlockInformationFileName(string platformName, int index)
		{
			return Path.GetFileName( GetOutputUnlockInformationPath(platformName, index) );
		}
		
		public static string GetOutputUnlockInformationPath(string platformName, int index)
		{
			// Unlock assets are grouped by platform: platformName becomes a subfolder, so
			// ("Android", 3) ends in Android/Unlock_Stage_000003.asset under DEST_UNLOCKDIR.
			string unlockRootDir = Path.Combine( DEST_UNLOCKDIR, platformName );
			return Path.Combine( unlockRootDir, string.Format("Unlock_Stage_{0:D6}.asset",index) );
		}
		#endregion

		#region TutorialInformation
		public static string GetOutputTutorialInformationFileName(string platformName)
		{
			return Path.GetFileName( GetOutputTutorialInformationPath(platformName) );
		}
		
		public static string GetOutputTutorialInformationPath(string platformName)
		{
			// One tutorial asset per platform, named after the platform itself, for example
			// Android.asset.
			return Path.Combine( DEST_TUTORIALDIR, platformName + ".asset" );
		}
		#endregion
	}
}
