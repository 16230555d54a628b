/*
 * Checks stamina spending and recovery over time. Every test installs one stage, loads save data
 * and adds a layer whose update drives recovery. Time passes only through stepped frames, counted
 * at 60 per second.
 */
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;
using static Game.Tests.TestComposition;

namespace Game.Tests
{
	public class StaminaTests : EngineTest
	{
		private const int FRAMES_PER_SECOND = 60;

		public StaminaTests()
		{
			Install(0, new StageInformation[0], Data(Stage(1)));
			SaveDataManaged.Load();
			new GameObject("layer").AddComponent<LayerBaseScript>();
		}

		[Fact]
		public void StrokesCostOneAndNoneLeftIsRefused()
		{
			SystemData data = SaveDataManaged.systemData;
			data.UseStamina(1);
			// The default of 50 minus one.
			Assert.Equal(49, data.stamina);

			// Spending more than is left stops at 0, which counts as none remaining.
			data.UseStamina(60);
			Assert.Equal(0, data.stamina);
			Assert.False(data.IsRemainStamina());

			data.ResetStamina();
			Assert.Equal(GameData.DEFAULT_STAMINA, data.stamina);
			Assert.True(data.IsRemainStamina());
		}

		[Fact]
		public void LayerUpdateRecoversOnePer90SecondsUpToFull()
		{
			SystemData data = SaveDataManaged.systemData;
			data.UseStamina(1);
			data.UseStamina(2);

			Host.Step(30 * FRAMES_PER_SECOND);
			// After 30 seconds, nothing has recovered from 3 used. With a 90-second period, 60
			// seconds remain on the current point, and the full refill needs two more periods on
			// top of that.
			Assert.Equal(47, data.stamina);
			Assert.Equal("01:00", SaveDataManaged.recoverManager.GetRemainText);
			Assert.Equal(2 * GameData.ONE_RECOVER_STAMINA_SEC + 60, SaveDataManaged.recoverManager.GetFullRemainSec);

			// At 85 seconds still 47; at 92 seconds one point is back.
			Host.Step(55 * FRAMES_PER_SECOND);
			Assert.Equal(47, data.stamina);
			Host.Step(7 * FRAMES_PER_SECOND);
			Assert.Equal(48, data.stamina);

			// Two more periods with slack bring it to full. A further period shows it stays at the
			// cap.
			Host.Step(2 * (GameData.ONE_RECOVER_STAMINA_SEC + 2) * FRAMES_PER_SECOND);
			Assert.Equal(GameData.DEFAULT_STAMINA, data.stamina);

			Host.Step((GameData.ONE_RECOVER_STAMINA_SEC + 2) * FRAMES_PER_SECOND);
			Assert.Equal(GameData.DEFAULT_STAMINA, data.stamina);
		}
	}
}
