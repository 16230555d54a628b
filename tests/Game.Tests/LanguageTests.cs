/*
 * Checks that system texts follow the host's device language, that the two-byte check accepts only
 * strings made wholly of full-width characters, and that other strings are read per language. The
 * language is changed by setting Host.SystemLanguage between assertions, with no reload, so each
 * GetText call reflects the language current at that moment.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LanguageTests : EngineTest
	{
		/// <summary>
		/// Drains a coroutine in one go. MoveNext is called until it returns false and yielded
		/// values are ignored, so any waits inside InitData take no frames.
		/// </summary>
		private static void Run(IEnumerator routine)
		{
			while (routine.MoveNext()) { }
		}

		[Fact]
		public void SystemTextsFollowTheDeviceLanguage()
		{
			Run(SystemLanguageManager.InitData());

			Assert.Equal("ja_JP", SystemLanguageManager.GetDeviceLanguage());
			Assert.Equal("ヒント", SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.HINT_DIALOG_TITLE));

			Host.SystemLanguage = SystemLanguage.English;
			Assert.Equal("en_US", SystemLanguageManager.GetDeviceLanguage());
			Assert.Equal("Hint", SystemLanguageManager.GetText((int)SystemLanguageManager.TextIndex.HINT_DIALOG_TITLE));

			Host.SystemLanguage = SystemLanguage.Korean;
			// For Korean the language index is "kr", yet the hint title below is expected to come
			// back in English.
			Assert.Equal("kr", SystemLanguageManager.getLanguageIndex());
			Assert.Equal("Hint", SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.HINT_DIALOG_TITLE));
		}

		[Fact]
		public void OnlyTextWhollyOfFullWidthCharactersIsTwoByteText()
		{
			Screens.Booted();
			UtilityManagerScript utility = UtilityManagerScript.Instance;

			Assert.True(utility.Check2byteString("てんさいのＱ"));
			Assert.False(utility.Check2byteString("aあ"));
			Assert.False(utility.Check2byteString("ﾃﾝｻｲ"));
		}

		[Fact]
		public void OtherStringsComeFromTheStreamingAssetsXml()
		{
			OtherStringDataFactory.Load();

			Assert.Equal("機種変更の前に購入情報の復元をお願いします", OtherStringDataFactory.GetText(OtherStringDataFactory.RESTORE_CAUTION));
			Host.SystemLanguage = SystemLanguage.English;
			Assert.Equal("New questions are ready to play.", OtherStringDataFactory.GetText(OtherStringDataFactory.NEW_QUESTION_SUGGEST));
		}
	}
}
