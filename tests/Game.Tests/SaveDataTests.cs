/*
 * Checks that save data starts from defaults when nothing is stored, and that it survives a
 * restart only once a write has been requested. Each test installs the two-stage composition
 * before every Load, including after a Restart, so the question table is sized to that
 * composition. The last test shows that SetMute alone does not request a write: the following
 * Flush stores nothing. In the restart test, other calls made before the Flush do request one, and
 * mute is saved along with them.
 */
using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;
using static Game.Tests.TestComposition;

namespace Game.Tests
{
	public class SaveDataTests : EngineTest
	{
		private void InstallTwoStages()
		{
			Install(3, new StageInformation[0], Data(Stage(1)), Data(Stage(2)));
		}

		[Fact]
		public void EmptyStoreGivesDefaults()
		{
			InstallTwoStages();
			SaveDataManaged.Load();

			Assert.Equal(GameData.DEFAULT_STAMINA, SaveDataManaged.systemData.stamina);
			Assert.True(SaveDataManaged.systemData.initialActivation);
			Assert.False(SaveDataManaged.systemData.mute);
			// One block of MENU_ITEM_MAX entries for each installed stage, so two stages give
			// twice that.
			Assert.Equal(2 * GameData.MENU_ITEM_MAX, SaveDataManaged.questionOpenData.Count);
			Assert.All(SaveDataManaged.questionOpenData, q => Assert.False(q.QuestionOpen()));
			Assert.Null(SaveDataManaged.systemData.GetLastRecoverTime());
		}

		[Fact]
		public void FlushedDataComesBackAfterRestart()
		{
			InstallTwoStages();
			SaveDataManaged.Load();
			SaveDataManaged.systemData.UseStamina(3);
			SaveDataManaged.systemData.SetMute(true);
			GameData.LowerFlagInitialActivation();
			GameData.SetOpenQuestion(2);
			// Questions 21 and 22 belong to the second stage. Its draw count, clear flag and
			// hint-movie flag are all expected back.
			GameData.SetQuestionClearNum(21, 4);
			GameData.SetClearQuestion(21);
			GameData.SetHintMovieWatch(22);
			GameData.Flush();

			Restart();
			InstallTwoStages();
			SaveDataManaged.Load();

			Assert.Equal(47, SaveDataManaged.systemData.stamina);
			Assert.True(SaveDataManaged.systemData.mute);
			Assert.False(SaveDataManaged.systemData.initialActivation);
			Assert.NotNull(SaveDataManaged.systemData.GetLastRecoverTime());
			Assert.True(GameData.IsOpenQuestion(2));
			// Opening a question does not mark it cleared.
			Assert.False(GameData.IsClearQuestion(2));
			Assert.True(GameData.IsClearQuestion(21));
			Assert.Equal(4, GameData.GetQuestionClearNum(21));
			Assert.True(GameData.IsWatchHintMovie(22));
			Assert.False(GameData.IsOpenQuestion(1));
		}

		[Fact]
		public void NothingIsWrittenWithoutARequest()
		{
			InstallTwoStages();
			SaveDataManaged.Load();
			SaveDataManaged.systemData.SetMute(true);
			GameData.Flush();

			Restart();
			InstallTwoStages();
			SaveDataManaged.Load();

			Assert.False(SaveDataManaged.systemData.mute);
		}
	}
}
