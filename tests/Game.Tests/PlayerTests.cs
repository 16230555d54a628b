/*
 * Runs the whole boot from the save folder. The splash gives way to the title, and the title
 * menu's confirmed cache clear deletes the downloaded-asset folder. After the intro, a tap loads
 * the composition and opens the tutorial's question select, whose one question leads into the game
 * layer. A second boot on the same folder then finds the first-launch flag already cleared and the
 * texts loaded in English.
 */
using System.IO;
using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using jp.co.zenvelia.resman.util;
using UnityEngine;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;
using static Game.Tests.Screens;

namespace Game.Tests
{
	public class PlayerTests : EngineTest
	{
		[Fact]
		public void TheBootRunsFromTheTitleMenuAndItsTapToTheTutorialsFirstQuestionAndASecondRunFindsTheRecords()
		{
			Player.Boot.Start(SaveFolder);
			// StepUntil advances frames until the condition holds or the 300-frame bound runs out.
			// It returns false on timeout, so the assert fails instead of hanging.
			Assert.True(Host.StepUntil(() => GameObject.Find("TitleView") != null, 300));
			Assert.Null(GameObject.Find("SplashView"));
			Assert.Contains(Host.Log, l => l.StartsWith("Log: SystemLanguageManager: "));

			// Menu, cache clear, confirmed: the downloaded assets' folder goes.
			string downloaded = AssetUtil.GetDownloadedAssetPath(null);
			// A fake bundle file makes the folder non-empty, so that its removal is observable.
			Directory.CreateDirectory(Path.Combine(downloaded, "bundles"));
			File.WriteAllText(Path.Combine(downloaded, "bundles", "ui.bundle"), "{}");
			Press("MenuButton");
			Press("CacheClearButton");
			Assert.Equal("Close", GameObject.Find("TitleView/Dialogs/Dialog0").GetComponent<Animator>().CurrentState);
			// The first dialog is closing, but nothing is deleted until the yes button is pressed.
			Assert.True(Directory.Exists(downloaded));
			Press("CacheClearYesButton");
			Assert.False(Directory.Exists(downloaded));
			Assert.NotNull(GameObject.Find("TitleView/Dialogs/Dialog2"));
			Press("CacheClearedCloseButton");
			Assert.Null(GameObject.Find("TitleView/Dialogs/BG"));

			// The first launch's intro takes no tap; once it has played, a tap goes on.
			GameObject.Find("TitleView/Title").GetComponent<Animator>().Play("Anim");
			// During the first launch's intro the tap is ignored: ten frames later no composition
			// has been loaded.
			Press("TitleScreen");
			Host.Step(10);
			Assert.Null(StageCompositionManager.Instance.compositionData);
			// 120 more frames let the intro finish, so the next tap is taken.
			Host.Step(120);
			Press("TitleScreen");
			Assert.True(Host.StepUntil(() => Host.ActiveScene == Player.Boot.MAIN_SCENE, 300));
			Assert.Equal(5, GameData.Composition.stageList.Count);
			Assert.Equal(MainLayer.QUESTION_SELECT, LayerManagerScript.Instance.ActiveLayer);
			Assert.True(GameData.IsTutorial);
			Assert.True(GameData.IsOpenQuestion(1));
			Assert.False(GameData.GameInitialActivation);
			Host.Step(10);

			// The tutorial holds the scroll; its one open question takes the tap all the same.
			Assert.True(GameData.IsScrollLock);
			Assert.Single(Object.FindObjectsOfType<QuestionItemBaseScript>());
			Press("QuestionButton");
			CurtainIn();
			Host.Step(2);
			Assert.Equal(1u, QuestionManagerScript.Instance.currentQuestion.questionUID);
			Assert.Equal(MainLayer.GAME, LayerManagerScript.Instance.ActiveLayer);
			NoErrors();
			Host.Pause(true);

			// Started again on the same folder, with the device in English.
			Restart();
			Player.Boot.Start(SaveFolder, SystemLanguage.English);
			// The flag is already false right after Start, read from the records the first run
			// saved.
			Assert.False(SaveDataManaged.systemData.initialActivation);
			// Waits for the log line reporting seven texts in "en", which shows the second boot
			// took the device language as English.
			Assert.True(Host.StepUntil(() => Host.Log.Contains("Log: SystemLanguageManager: 7 texts, language en"), 300));
		}
	}
}
