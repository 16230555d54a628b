using jp.co.lanvivia.bakabonq.save;
using UnityEngine;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;
using static Game.Tests.Screens;

namespace Game.Tests
{
	public class NavigationTests : EngineTest
	{
		[Fact]
		public void LayersSwitchAlongTheStackAndTheHeadersAndEscapeLeadWhereTheySay()
		{
			Booted();
			LayerManagerScript layers = Player.Boot.BuildMainScene();
			GameObject title = layers.m_Layers[(int)MainLayer.TITLE], questions = layers.m_Layers[(int)MainLayer.QUESTION_SELECT];
			// The first show of the title goes straight on to question select.
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Assert.False(title.activeSelf);
			Assert.True(questions.activeSelf);
			Host.Step(10);

			GameData.SetOpenQuestion(2);
			Press("Menu");
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			CurtainIn();
			Assert.Equal(MainLayer.OPTION, layers.ActiveLayer);
			Assert.False(questions.activeSelf);
			Assert.Null(Object.FindObjectOfType<QuestionSelectHeaderButtonScript>());
			Assert.False(GameData.IsSaveDataFlush);

			// Escape on the options goes back through its header to question select, built anew.
			Host.PressKey(KeyCode.Escape);
			CurtainIn();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Assert.False(layers.m_Layers[(int)MainLayer.OPTION].activeSelf);
			Host.Step(10);

			// Escape first closes the privacy policy; then it goes back to the title, which now
			// shows its view.
			Press("PrivacyPolicy");
			Assert.True(PrivacyPolicyViewer.Instance.IsOpen);
			Host.PressKey(KeyCode.Escape);
			Assert.False(PrivacyPolicyViewer.Instance.IsOpen);
			Host.Step(10);
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Host.PressKey(KeyCode.Escape);
			CurtainIn();
			Assert.Equal(MainLayer.TITLE, layers.ActiveLayer);
			Assert.True(title.activeSelf);
			TitleView view = title.GetComponentInChildren<TitleView>();
			Host.Step();

			// Its tap goes on to question select; the title view goes with the title layer.
			Press("TitleScreen");
			CurtainIn();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Host.Step();
			Assert.Null(Object.FindObjectOfType<TitleView>());

			// Past the first launch, a tap during the title's entry skips it and starts the music;
			// the next goes on.
			Press("Back");
			CurtainIn();
			view = title.GetComponentInChildren<TitleView>();
			Animator titleAnimator = view.transform.Find("Title").GetComponent<Animator>();
			titleAnimator.Play("Anim");
			Press("TitleScreen");
			Assert.Equal("Idle", titleAnimator.CurrentState);
			Assert.Equal("bgm_title", SoundManagerScript.Instance.m_BGMSource.clip.name);
			Host.Step(10);
			Assert.Equal(MainLayer.TITLE, layers.ActiveLayer);
			Press("TitleScreen");
			CurtainIn();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			NoErrors();

			Restart();
			Composition();
			SaveDataManaged.LoadQuestionOpenData();
			Assert.True(GameData.IsOpenQuestion(2));
		}
	}
}
