/*
 * Checks the rules that open questions and unlock stages as questions are cleared. Clear does what
 * the result does: it records the draw count, marks the clear and runs the unlock check for the
 * page. Each test installs its own composition, loads save data and opens the first questions by
 * hand before clearing.
 */
using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;
using static Game.Tests.TestComposition;

namespace Game.Tests
{
	public class UnlockRuleTests : EngineTest
	{
		/// <summary>The result path of a clear: draw count, clear, unlock check.</summary>
		private static void Clear(int page, uint uid, int draws = 1)
		{
			GameData.SetQuestionClearNum(uid, draws);
			GameData.SetClearQuestion(uid);
			GameData.CheckMenuUnlock(page);
		}

		[Fact]
		public void TutorialOpensOneByOneThenUnlocksItsStages()
		{
			StageInformation tutorial = Stage(1), second = Stage(2);
			Install(2, new[] { second }, Data(tutorial), Data(second));
			SaveDataManaged.Load();
			GameData.SetOpenQuestion(1);

			// In the tutorial, one clear opens only the next question and the second stage stays
			// locked.
			Clear(0, 1);
			Assert.True(GameData.IsTutorial);
			Assert.True(GameData.IsOpenQuestion(2));
			Assert.False(GameData.IsOpenQuestion(3));
			Assert.False(GameData.CheckUnlockQuestion("stage2"));

			Clear(0, 2);
			// The third clear ends the tutorial, unlocks the second stage and lists page 1 as
			// newly appeared.
			Clear(0, 3);
			Assert.False(GameData.IsTutorial);
			Assert.True(GameData.CheckUnlockQuestion("stage2"));
			Assert.Contains(1, GameData.NewAppearPageList);
		}

		[Fact]
		public void OneByOneLimitThenTheRestOfTheFirstHalf()
		{
			Install(0, new StageInformation[0], Data(Stage(1)), Data(Stage(2, oneByOne: 3)));
			SaveDataManaged.Load();
			GameData.SetOpenQuestion(21);

			// The first clears open one question at a time, 22 and then 23, nothing beyond.
			Clear(1, 21);
			Assert.True(GameData.IsOpenQuestion(22));
			Assert.False(GameData.IsOpenQuestion(23));
			Clear(1, 22);
			Assert.True(GameData.IsOpenQuestion(23));
			Assert.False(GameData.IsOpenQuestion(24));

			// The third clear opens the rest of the first half, 21 to 30; question 31 stays
			// closed.
			Clear(1, 23);
			Assert.All(Enumerable.Range(21, 10), uid => Assert.True(GameData.IsOpenQuestion((uint)uid)));
			Assert.Equal(3, GameData.NewQuestionAppear);
			Assert.False(GameData.IsOpenQuestion(31));
		}

		[Fact]
		public void LatterHalfAfterNextOpenQCountAndNextStageAfterNextOpenStageCount()
		{
			StageInformation first = Stage(1), next = Stage(2, openInit: 5), other = Stage(3);
			Install(0, new StageInformation[0], Data(first, 2, 1, next, other), Data(next), Data(other));
			SaveDataManaged.Load();
			for (uint uid = 1; uid <= 10; uid++) GameData.SetOpenQuestion(uid);

			// One clear is not enough. The second opens the latter half, 11 to 20, but does not
			// unlock stage2 yet.
			Clear(0, 1);
			Assert.False(GameData.IsOpenQuestion(11));
			Clear(0, 2);
			Assert.All(Enumerable.Range(11, 10), uid => Assert.True(GameData.IsOpenQuestion((uint)uid)));
			Assert.Equal(1, GameData.NewQuestionAppear);
			Assert.False(GameData.CheckUnlockQuestion("stage2"));

			// One clear in the latter half opens 21 to 25, the five that openInit gives the next
			// stage. It also unlocks stage3 and marks page 1 as new.
			Clear(0, 11);
			Assert.True(GameData.IsOpenQuestion(25));
			Assert.False(GameData.IsOpenQuestion(26));
			Assert.Equal(2, GameData.NewQuestionAppear);
			Assert.Contains(1, GameData.NewAppearPageList);
			Assert.True(GameData.CheckUnlockQuestion("stage3"));
		}

		[Fact]
		public void SnsFivePostsAndSpecifyStageConditionsWhilePurchaseStagesStayShut()
		{
			StageInformation first = Stage(1), second = Stage(2), sns = Stage(3), specify = Stage(4), reward = Stage(5), shop = Stage(6);
			StageComposition.Data snsData = Data(sns), specifyData = Data(specify), shopData = Data(shop);
			snsData.unlockCondition.extUnlockCondition = ScriptableObject.CreateInstance<ExtUnlockCondition>();
			snsData.unlockCondition.extUnlockCondition.condition = ExtUnlockCondition.Condition.SNS_5Posts;
			specifyData.unlockCondition.extUnlockCondition = ScriptableObject.CreateInstance<ExtUnlockCondition>();
			specifyData.unlockCondition.extUnlockCondition.condition = ExtUnlockCondition.Condition.Specify_Stage_Unlock;
			specifyData.unlockCondition.extUnlockCondition.specifyStages.Add(second);
			specifyData.unlockCondition.extUnlockCondition.satisfyStages.Add(reward);
			shopData.unlockCondition.purchaseItem = ScriptableObject.CreateInstance<IAPItemInformation>();
			Install(0, new[] { second }, Data(first), Data(second), snsData, specifyData, Data(reward), shopData);
			SaveDataManaged.Load();
			GameData.UnlockQuestion("stage1");

			// One share short of SNS_UNLOCK_CHECK_NUM leaves stage3 shut; the next share unlocks
			// it.
			for (int i = 0; i < GameData.SNS_UNLOCK_CHECK_NUM - 1; i++) GameData.SNSShareUnlockCheck();
			Assert.False(GameData.CheckUnlockQuestion("stage3"));
			GameData.SNSShareUnlockCheck();
			Assert.True(GameData.CheckUnlockQuestion("stage3"));
			Assert.Equal(GameData.SNS_UNLOCK_CHECK_NUM, GameData.SNSPostedNum);

			Assert.False(GameData.CheckUnlockQuestion("stage5"));
			// Clearing every first-stage question unlocks stage2. Stage2 is the specify stage, so
			// stage5, the satisfy stage, unlocks too, while stage4, which carries the condition,
			// stays shut.
			foreach (uint uid in first.questions.Select(q => q.questionUID)) Clear(0, uid);
			Assert.True(GameData.CheckUnlockQuestion("stage2"));
			Assert.True(GameData.IsSpecifyStageUnlock);
			Assert.True(GameData.CheckUnlockQuestion("stage5"));
			Assert.False(GameData.CheckUnlockQuestion("stage4"));

			// Even after every second-stage question is cleared, the stage with a purchase item
			// stays shut.
			foreach (uint uid in second.questions.Select(q => q.questionUID)) Clear(1, uid);
			Assert.False(GameData.CheckUnlockQuestion("stage6"));
		}

		[Fact]
		public void BestDrawCountIsKept()
		{
			Install(0, new StageInformation[0], Data(Stage(1)));
			SaveDataManaged.Load();

			// Reads 999 before any clear.
			Assert.Equal(999, GameData.GetQuestionClearNum(1));
			Clear(0, 1, 5);
			Clear(0, 1, 7);
			// The count is kept only when lower: 5, then 7 leaves 5, then 3 replaces it.
			Assert.Equal(5, GameData.GetQuestionClearNum(1));
			Clear(0, 1, 3);
			Assert.Equal(3, GameData.GetQuestionClearNum(1));
			// Clearing the same question three times counts as one cleared question on the page.
			Assert.Equal(1, GameData.GetClearQuestionNum(0));
		}
	}
}
