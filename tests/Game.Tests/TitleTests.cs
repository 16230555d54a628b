using System.IO;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.resman.util;
using UnityEngine;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	public class TitleTests : EngineTest
	{
		[Fact]
		public void TheBootTitleClearsTheCacheAndItsTapLoadsTheGameIntoQuestionSelect()
		{
			Screens.Managers();
			GameObject view = Screens.TitleView("BootTitle");
			InitLayerScript init = new GameObject("Init").AddComponent<InitLayerScript>();
			AssetBundleLoaderLayerScript loader = Screens.Inactive<AssetBundleLoaderLayerScript>(new GameObject("Loader")).Set("m_GameInitScript", init);
			loader.gameObject.SetActive(true);
			Screens.Utility(view.GetComponent<TitleView>(), loader);
			Host.RegisterPrefab("Question/Question1", new GameObject("Question1"));
			LayerManagerScript layers = null;
			Host.RegisterScene("01_Q_Main", () => layers = Screens.Layers());
			Assert.True(Host.StepUntil(() => view.activeSelf, 200));
			TitleView title = view.GetComponent<TitleView>();
			Animator titleAnimator = view.transform.Find("Title").GetComponent<Animator>();
			titleAnimator.Play("Anim");

			// Menu, cache clear, confirmed: the downloaded assets' folder goes.
			string downloaded = AssetUtil.GetDownloadedAssetPath(null);
			Directory.CreateDirectory(Path.Combine(downloaded, "bundles"));
			File.WriteAllText(Path.Combine(downloaded, "bundles", "ui.bundle"), "{}");
			Transform dialogs = view.transform.Find("Dialogs");
			title.OnPressMenu();
			title.OnPressCacheClear();
			Assert.Equal("Close", dialogs.Find("Dialog0").GetComponent<Animator>().CurrentState);
			Assert.True(Directory.Exists(downloaded));
			title.OnPressCacheClearConfirmed();
			Assert.False(Directory.Exists(downloaded));
			Assert.True(dialogs.Find("Dialog2").gameObject.activeSelf);
			title.OnPressMenuClose();
			Assert.False(dialogs.Find("BG").gameObject.activeSelf);

			// The first launch's intro takes no tap; once it has played, a tap goes on.
			title.OnPressScreen();
			Host.Step(10);
			Assert.Null(StageCompositionManager.Instance.compositionData);
			titleAnimator.Play("Idle");
			title.OnPressScreen();
			Host.Step();
			NavigationTests.CurtainIn();
			Assert.True(Host.StepUntil(() => layers != null, 60));
			Assert.Equal("01_Q_Main", Host.ActiveScene);
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Assert.True(GameData.IsTutorial);
			Assert.True(GameData.IsOpenQuestion(1));
			Assert.False(GameData.GameInitialActivation);
			Assert.Null(GameObject.Find("BootTitle"));
			Host.Step(10);

			// The tutorial holds the scroll; its one open question takes the tap all the same.
			Assert.True(GameData.IsScrollLock);
			QuestionItemBaseScript[] tiles = Object.FindObjectsOfType<QuestionItemBaseScript>();
			Assert.Single(tiles);
			tiles[0].QuestionButton.name = "Tile";
			Assert.True(Host.PressButton("Tile"));
			NavigationTests.CurtainIn();
			Host.Step(2);
			Assert.Equal(1u, QuestionManagerScript.Instance.currentQuestion.questionUID);
			Assert.Equal(MainLayer.GAME, layers.ActiveLayer);
			Screens.NoErrors();
		}
	}
}
