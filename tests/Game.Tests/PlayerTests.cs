using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlayerTests : EngineTest
	{
		[Fact]
		public void BootRunsFromTheTitleTapToTheMainSceneAndASecondRunFindsTheRecords()
		{
			Player.Boot.Start(SaveFolder);
			Assert.True(Host.StepUntil(() => GameObject.Find("TitleView") != null, 300));
			Assert.Null(GameObject.Find("SplashView"));
			Assert.Contains(Host.Log, l => l.StartsWith("Log: SystemLanguageManager: "));

			Assert.True(Host.PressButton("TitleScreen"));
			Assert.True(Host.StepUntil(() => Host.ActiveScene == Player.Boot.MAIN_SCENE, 300));
			Assert.Equal(5, GameData.Composition.stageList.Count);
			Assert.True(GameData.IsTutorial);
			Assert.True(GameData.IsOpenQuestion(1));
			Assert.Equal(LayerManagerScript.MainLayer.QUESTION_SELECT, LayerManagerScript.Instance.ActiveLayer);
			Host.Pause(true);

			Restart();
			Player.Boot.Start(SaveFolder);
			Assert.False(SaveDataManaged.systemData.initialActivation);
		}
	}
}
