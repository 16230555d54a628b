/*
 * Drives stage select on the shipped composition: which icons show their art, a round trip to the
 * shop, and choosing a stage. A second test breaks a UI group's asset location and checks that the
 * screen still takes input. Each stage gets a year image named after its UID, so an icon's sprite
 * name shows which art loaded.
 */
using System.Linq;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.resman.res;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	public class StageSelectTests : EngineTest
	{
		[Fact]
		public void StagesShowOpenOrLockedAndChoosingOneOpensItsQuestions()
		{
			Screens.Booted();
			foreach (StageComposition.Data data in GameData.Composition.stageList)
			{
				data.stage.yearImage = ScriptableObject.CreateInstance<AssetInformation>();
				data.stage.yearImage.assetPath = "Texture/year/year" + data.stage.stageUID;
				data.stage.yearImage.assetType = AssetType.Sprite;
			}
			// Clearing questions 1 to 3 ends the tutorial. With Stage2 unlocked, the first two
			// icons show art and the third, still locked, shows none.
			for (uint uid = 1; uid <= 3; uid++) GameData.SetClearQuestion(uid);
			GameData.IsTutorial = false;
			GameData.UnlockQuestion("Stage2");
			LayerManagerScript layers = Player.Boot.BuildMainScene();
			Host.Step(10);
			Screens.Press("StageSelectButton");
			Host.Step(10);

			CustomParamButtonScript[] icons = Object.FindObjectsOfType<CustomParamButtonScript>();
			Assert.Equal(GameData.Composition.stageList.Count, icons.Length);
			// Icons are found by the stage index that begins their button arguments.
			CustomParamButtonScript Icon(int stage) => icons.Single(b => b.ButtonArgs.StartsWith(stage + ","));
			Assert.Equal("year1", Icon(0).GetComponent<Image>().sprite.name);
			Assert.Equal("year2", Icon(1).GetComponent<Image>().sprite.name);
			Assert.Null(Icon(2).GetComponent<Image>().sprite);

			// An icon released and set again loads its art anew.
			StageSelectIconScript year1 = Icon(0).GetComponent<StageSelectIconScript>();
			// Releasing the art and setting it again loads it anew within two frames.
			year1.DisposeIconAsset();
			year1.SetIconImage(GameData.Composition.stageList[0]);
			Host.Step(2);
			Assert.True(year1.IsLoadComplete);
			Assert.Equal("year1", Icon(0).GetComponent<Image>().sprite.name);

			// To the shop by the header and back (the shop header's back): the list is refreshed, not
			// built again.
			Screens.Press("Shop");
			Assert.Equal(MainLayer.SHOP, layers.ActiveLayer);
			// Unlocked while the shop is open, so the refresh on return must show the third
			// stage's art.
			GameData.UnlockQuestion("Stage3");
			Host.Step(3);
			Screens.Press("Back");
			Assert.Equal(MainLayer.STAGE_SELECT, layers.ActiveLayer);
			Host.Step(10);
			// The same icon objects, so the list was refreshed, not rebuilt.
			Assert.Equal(icons, Object.FindObjectsOfType<CustomParamButtonScript>());
			Assert.Equal("year3", Icon(2).GetComponent<Image>().sprite.name);

			// The second button named bg (indices count from one, as Screens.Press builds them),
			// which picks stage index 1.
			Assert.True(Host.PressButton("bg", 2));
			Assert.Equal(1, GameData.PlayStageIndex);
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Assert.False(layers.m_Layers[(int)MainLayer.STAGE_SELECT].activeSelf);
			Host.Step(10);
			QuestionCustomScrollRect scroll = Object.FindObjectOfType<QuestionCustomScrollRect>();
			// Question select opens centred on that stage's page.
			Assert.Equal(1, Object.FindObjectOfType<InfiniteScroll>().m_ScriptList[scroll.GetCenterItemIndex()].PageIndex);
			Screens.NoErrors();
		}

		[Fact]
		public void AGroupTheLoaderCannotGiveLeavesTheScreenTakingInput()
		{
			Screens.Booted();
			GameData.IsTutorial = false;
			// Location 99 matches no member the loader handles, so the first group cannot load.
			SystemAssets.GetUIInfo(SystemAssetsEnum.UI.StageSelect_FirstGroup).assetLocation = (AssetLocation)99;
			LayerManagerScript layers = Player.Boot.BuildMainScene();
			Host.Step(10);
			Screens.Press("StageSelectButton");
			Host.Step(10);
			// The failed group must not leave input blocked; the Menu press then reaches the
			// option layer.
			Assert.False(InputManagerScript.Instance.IsInvalidMode);
			Screens.Press("Menu");
			Screens.CurtainIn();
			Assert.Equal(MainLayer.OPTION, layers.ActiveLayer);
		}
	}
}
