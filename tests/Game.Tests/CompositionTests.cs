/*
 * Boots the managers, runs the asset bundle loader layer until it hides itself, and then checks
 * what it loaded from the shipped data. The checks cover the stage composition held by
 * StageCompositionManager and the stage select resources for the current stage.
 */
using System.Linq;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CompositionTests : EngineTest
	{
		[Fact]
		public void TheLoaderLayerFillsTheCompositionFromTheShippedData()
		{
			Screens.Managers();
			AssetBundleLoaderLayerScript layer = new GameObject("AssetBundleLoader").AddComponent<AssetBundleLoaderLayerScript>();
			// One frame is stepped before Initialize so the new component has started.
			Host.Step();

			layer.Initialize();
			// The layer deactivates its own object when loading ends. That is the signal awaited,
			// for up to 90 frames.
			Assert.True(Host.StepUntil(() => !layer.gameObject.activeSelf, 90));

			StageComposition composition = GameData.Composition;
			Assert.Same(StageCompositionManager.Instance.compositionData, composition);
			Assert.Equal(5, composition.stageList.Count);
			Assert.Equal(5, composition.allPlatformStageCount);
			Assert.All(composition.stageList, s => Assert.Equal(GameData.MENU_ITEM_MAX, s.stage.questions.Count));
			// The question UIDs across the five stages, taken in stage order, run 1 to 100 with no
			// gap or repeat.
			Assert.Equal(Enumerable.Range(1, 100).Select(i => (uint)i), composition.stageList.SelectMany(s => s.stage.questions).Select(q => q.questionUID));
			// Stage 1's unlock condition names the second stage as the very same StageInformation
			// object, not a copy.
			Assert.Same(composition.stageList[1].stage, composition.stageList[0].unlockCondition.nextStages[0]);
			Assert.Equal(3, composition.tutorial.count);
			Assert.Equal(ExtUnlockCondition.Condition.SNS_5Posts, composition.stageList[2].unlockCondition.extUnlockCondition.condition);
			Assert.Equal(IAPItemInformation.ApplyType.UnlockStage, composition.stageList[3].unlockCondition.purchaseItem.applyType);

			StageselectResource current = StageselectResourceManager.Instance.currentResource;
			Assert.True(current.IsLoadComplete());
			Assert.Equal(GameData.MENU_ITEM_MAX, current.thumbnails.Length);
			Assert.IsType<AudioClip>(current.gameBgm.Asset);
		}
	}
}
