using System.Collections;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	/// <summary>The scenes that the services stand on, as the start builds them.</summary>
	internal static class ServiceScene
	{
		public static void Run(IEnumerator routine)
		{
			while (routine.MoveNext()) { }
		}

		/// <summary>The boot objects and the loaded save data and texts, with the shipped composition.</summary>
		public static void Boot()
		{
			Screens.Booted();
			Run(SystemLanguageManager.InitData());
		}

		/// <summary>
		/// The play screen of the main scene on a question of the second stage (the fifth unless
		/// given), loaded as question select loads it (the stage's resources cached), then entered
		/// through the layers.
		/// </summary>
		public static GameLayerScript Game(int _question = 4)
		{
			const int STAGE = 1;
			LayerManagerScript layers = Player.Boot.BuildMainScene();
			Host.Step(10);
			StageInformation stage = GameData.Composition.stageList[STAGE].stage;
			StageselectResource resource = new StageselectResource();
			resource.Load(stage);
			GameData.GameAssetCacheList.AddCacheList(stage.displayedStageName, resource);
			GameData.PlayStageIndex = STAGE;
			QuestionManagerScript.Instance.StartCoroutine(QuestionManagerScript.Instance.CreateQuestionAsync(stage.questions[_question], () => layers.SetNextLayer(MainLayer.GAME)));
			Xunit.Assert.True(Host.StepUntil(() => layers.ActiveLayer == MainLayer.GAME, 30));
			Host.Step();
			return (GameLayerScript)layers.MainLayerScript;
		}
	}
}
