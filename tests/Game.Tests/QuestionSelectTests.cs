using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	public class QuestionSelectTests : EngineTest
	{
		/// <summary>The first stage done, the second open with two of its questions cleared.</summary>
		private static void SecondStageOpen()
		{
			Screens.Booted();
			for (uint uid = 1; uid <= 3; uid++) GameData.SetClearQuestion(uid);
			for (uint uid = 21; uid <= 30; uid++) GameData.SetOpenQuestion(uid);
			GameData.SetQuestionClearNum(21, 3);
			GameData.SetClearQuestion(21);
			GameData.SetQuestionClearNum(22, 5);
			GameData.SetClearQuestion(22);
			GameData.IsTutorial = false;
			GameData.PlayStageIndex = 1;
		}

		private static QuestionManageItemScript PageInView()
		{
			QuestionCustomScrollRect scroll = Object.FindObjectOfType<QuestionCustomScrollRect>();
			return Object.FindObjectOfType<InfiniteScroll>().m_ScriptList[scroll.GetCenterItemIndex()];
		}

		/// <summary>An arrow of the page (wired in the prefab), and the scroll until it stops.</summary>
		private static void Arrow(bool up)
		{
			QuestionCustomScrollRect scroll = Object.FindObjectOfType<QuestionCustomScrollRect>();
			Assert.True(Host.PressButton(up ? "ArrowTop" : "ArrowBottom"));
			Assert.Equal(QuestionCustomScrollRect.ScrollState.TARGET_SCROLL, scroll.State);
			Assert.True(Host.StepUntil(() => scroll.State == QuestionCustomScrollRect.ScrollState.IDLE, 120));
			Host.Step();
		}

		/// <summary>The more opaque of the two cross-fading backgrounds.</summary>
		private static string Background()
		{
			BackGroundControllerScript bg = Object.FindObjectOfType<BackGroundControllerScript>();
			return (bg.m_Front.color.a > bg.m_Back.color.a ? bg.m_Front : bg.m_Back).sprite.name;
		}

		[Fact]
		public void ThePageInViewShowsTheStagesTilesArrowsChangeTheStageAndATapLoadsTheQuestion()
		{
			SecondStageOpen();
			LayerManagerScript layers = Player.Boot.BuildMainScene();
			Host.Step(30);

			QuestionManageItemScript page = PageInView();
			Assert.Equal(1, page.PageIndex);
			Assert.Equal("bg_thumb2", Background());
			QuestionUnlockListScript list = page.GetComponentInChildren<QuestionUnlockListScript>();
			QuestionClearItemScript[] cleared = list.GetComponentsInChildren<QuestionClearItemScript>();
			Assert.Equal(new[] { "3", "5" }, cleared.Select(t => t.transform.Find("ClearNum").GetComponent<Text>().text));
			Assert.Equal(8, list.GetComponentsInChildren<QuestionNotClearItemScript>().Length);
			Assert.Equal(10, list.transform.Cast<Transform>().Count(t => t.name.StartsWith("ui_000058")));

			// View mode: a cleared tile shows its view button in place of its question button.
			Screens.Press("ViewModeToggle");
			Assert.True(cleared[0].transform.Find("ViewModeButton").gameObject.activeSelf);
			Assert.False(cleared[0].QuestionButton.gameObject.activeSelf);
			Screens.Press("ViewModeToggle");

			// Thumbnails beyond the stage's questions are not read; the page still gets its counts.
			StageselectResource resource = GameData.GameAssetCacheList.GetData("Stage2");
			resource.thumbnails = resource.thumbnails.Append(resource.thumbnails[0]).ToArray();
			page.GetQuestionInfo(GameData.Composition.stageList[1]);
			Host.Step();
			Assert.Equal(new[] { "3", "5" }, list.GetComponentsInChildren<QuestionClearItemScript>().Select(t => t.transform.Find("ClearNum").GetComponent<Text>().text));

			// The lower arrow goes on to the third stage, still locked; the upper one back three
			// times, round past the first to the last.
			Arrow(false);
			Assert.Equal(2, GameData.PlayStageIndex);
			Assert.Equal(2, PageInView().PageIndex);
			Assert.NotNull(PageInView().GetComponentInChildren<QuestionLockListScript>());
			Assert.Null(PageInView().GetComponentInChildren<QuestionUnlockListScript>());
			Assert.Equal("bg_thumb3", Background());
			for (int i = 0; i < 3; i++) Arrow(true);
			Assert.Equal(4, GameData.PlayStageIndex);
			Assert.Equal(4, PageInView().PageIndex);
			Assert.Equal("bg_thumb5", Background());
			Arrow(false);
			Arrow(false);
			Assert.Equal(1, PageInView().PageIndex);

			// A tap on the second tile of the second stage loads its question, then the game layer.
			CustomParamButtonScript tile = PageInView().GetComponentInChildren<QuestionUnlockListScript>().GetComponentsInChildren<QuestionItemBaseScript>()[1].QuestionButton;
			Screens.Press(tile);
			Screens.CurtainIn();
			Host.Step(2);
			Assert.Equal(22u, QuestionManagerScript.Instance.currentQuestion.questionUID);
			Assert.Equal("Question22(Clone)", QuestionManagerScript.Instance.m_QuestRoot.GetChild(0).name);
			Assert.Equal(MainLayer.GAME, layers.ActiveLayer);
			Screens.NoErrors();
		}

		[Fact]
		public void InTheTutorialAPageWithNoQuestionOpenIsBuiltAllMasked()
		{
			Screens.Booted();
			GameData.IsTutorial = true;
			Player.Boot.BuildMainScene();
			Host.Step(30);
			QuestionUnlockListScript list = PageInView().GetComponentInChildren<QuestionUnlockListScript>();
			list.CreateItem(GameData.Composition.stageList[1], _ => { }, 1, true, false);
			Host.Step();
			Assert.Equal(GameData.MENU_ITEM_MAX, list.transform.Cast<Transform>().Count(t => t.name.StartsWith("ui_000058")));
			Screens.NoErrors();
		}

		[Fact]
		public void NewQuestionEffectsFollowTheirStateAndLeadToTheNewlyOpenedStage()
		{
			Screens.Booted();
			for (uint uid = 1; uid <= 3; uid++) GameData.SetClearQuestion(uid);
			GameData.IsTutorial = false;
			GameData.UnlockQuestion("Stage2");
			GameData.NewAppearPageList.Clear();
			for (uint uid = 21; uid <= 30; uid++) GameData.SetClearQuestion(uid);
			GameData.CheckMenuUnlock(1);
			GameData.UnlockQuestion("Stage3");
			Assert.Equal((int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEW_STAGE, GameData.NewQuestionAppear);
			GameData.PlayStageIndex = 1;
			Player.Boot.BuildMainScene();
			Host.Step(30);

			// The second half just opened: the banner over the page, scrolling and arrows held.
			QuestionUnlockListScript list = PageInView().GetComponentInChildren<QuestionUnlockListScript>();
			GameObject appear = list.transform.Find("NewQuestionAppear").gameObject;
			Assert.True(appear.activeSelf);
			Assert.True(GameData.IsScrollLock);
			Assert.Equal(20, list.GetComponentsInChildren<QuestionItemBaseScript>().Length);
			Assert.True(Host.PressButton("ArrowBottom"));
			Assert.Equal(1, GameData.PlayStageIndex);

			// Its button: the curtain fades, then the next stage's opening is announced.
			Screens.Press(appear.transform);
			Host.Step(90);
			Assert.False(GameData.IsScrollLock);
			Assert.False(list.transform.Find("LatterTextBG").gameObject.activeSelf);
			Assert.Equal((int)NEW_QUESTION_APPEAR_STATE.GO_TO_NEXT_QUESTION, GameData.NewQuestionAppear);
			Assert.Equal(2, GameData.NewAppearPage);
			Assert.True(appear.activeSelf);

			// Its second press scrolls there. The lock waits while its own banner announces the
			// stage opened with it; past that the lock breaks and the stage's tiles come in.
			Screens.Press(appear.transform);
			Host.Step(120);
			Assert.Equal(2, GameData.PlayStageIndex);
			QuestionManageItemScript page = PageInView();
			Assert.Equal(2, page.PageIndex);
			QuestionLockListScript locked = page.GetComponentInChildren<QuestionLockListScript>();
			Assert.True(locked.IsShowNewQuestionAppearObject);
			// One unlocked panel waits behind the lock, though the page was updated on its way in.
			Assert.Single(page.transform.Cast<Transform>(), t => t.name.StartsWith("QuestionSelect_UnlockItem"));
			Screens.Press(locked.transform.Find("NewQuestionAppear"));
			Host.Step(300);
			Assert.Null(page.GetComponentInChildren<QuestionLockListScript>());
			Assert.Equal(10, page.GetComponentInChildren<QuestionUnlockListScript>().GetComponentsInChildren<QuestionNotClearItemScript>().Length);
			Assert.False(InputManagerScript.Instance.IsInvalidMode);
			Screens.NoErrors();
		}
	}
}
