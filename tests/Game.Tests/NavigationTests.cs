using jp.co.lanvivia.bakabonq.save;
using UnityEngine;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	public class NavigationTests : EngineTest
	{
		/// <summary>The loading curtain has come in (its clip's event), and its callback runs.</summary>
		public static void CurtainIn()
		{
			Object.FindObjectOfType<LoadingDisplayAnimator>().SendMessage("OnAppear");
			Host.Step();
		}

		[Fact]
		public void LayersSwitchAlongTheStackAndTheHeadersAndEscapeLeadWhereTheySay()
		{
			Screens.Booted();
			LayerManagerScript layers = Screens.Layers();
			GameObject title = layers.m_Layers[(int)MainLayer.TITLE], questions = layers.m_Layers[(int)MainLayer.QUESTION_SELECT];
			// The first show of the title goes straight on to question select.
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Assert.False(title.activeSelf);
			Assert.True(questions.activeSelf);
			Host.Step(10);

			GameData.SetOpenQuestion(2);
			Object.FindObjectOfType<QuestionSelectHeaderButtonScript>().OnClick("menu");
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

			Object.FindObjectOfType<QuestionSelectHeaderButtonScript>().OnClick("shop");
			CurtainIn();
			Assert.Equal(MainLayer.SHOP, layers.ActiveLayer);
			layers.ChangePrevLayer();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Host.Step(10);

			// Escape first closes the privacy policy; then it goes back to the title, which now
			// shows its view.
			Object.FindObjectOfType<QuestionSelectHeaderButtonScript>().OnClick("pp");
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
			view.OnPressScreen();
			CurtainIn();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Host.Step();
			Assert.Null(Object.FindObjectOfType<TitleView>());

			// Past the first launch, a tap during the title's entry skips it and starts the music;
			// the next goes on.
			Object.FindObjectOfType<QuestionSelectHeaderButtonScript>().OnClick("back");
			CurtainIn();
			view = title.GetComponentInChildren<TitleView>();
			Animator titleAnimator = view.transform.Find("Title").GetComponent<Animator>();
			titleAnimator.Play("Anim");
			view.OnPressScreen();
			Assert.Equal("Idle", titleAnimator.CurrentState);
			Assert.Equal("bgm_title", SoundManagerScript.Instance.m_BGMSource.clip.name);
			Host.Step(10);
			Assert.Equal(MainLayer.TITLE, layers.ActiveLayer);
			view.OnPressScreen();
			CurtainIn();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Screens.NoErrors();

			Restart();
			Screens.Composition();
			SaveDataManaged.LoadQuestionOpenData();
			Assert.True(GameData.IsOpenQuestion(2));
		}
	}
}
