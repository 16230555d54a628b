/*
 * Builds by hand the least of a play screen and a question that the staff roll needs, then steps
 * frames until the credits reach the clear area. Items are trigger bodies with gravity off, tagged
 * check_target, so any motion the test sees comes from the scene's scripts. The tags it gives each
 * object are how the scripts are expected to find them.
 */
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StaffrollTests : EngineTest
	{
		private static GameObject Tagged(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			return go;
		}

		/// <summary>A credit item of the question prefab: a falling trigger body.</summary>
		private static GameObject Item(string name, float y)
		{
			GameObject item = Tagged(name, "check_target");
			item.transform.position = new Vector3(0f, y, 0f);
			item.AddComponent<SpriteRenderer>();
			item.AddComponent<BoxCollider2D>().isTrigger = true;
			item.AddComponent<Rigidbody2D>().gravityScale = 0f;
			return item;
		}

		[Fact]
		public void TheStaffRollRunsItsItemsToTheClear()
		{
			Screens.Managers();
			Screens.Composition();
			// Managers and a current question (displayed ID 1, item 0) that the question reads on
			// start.
			new GameObject("QuestionManager").AddComponent<QuestionManagerScript>();
			new GameObject("GravityManager").AddComponent<GravityManagerScript>();
			QuestionInformation info = ScriptableObject.CreateInstance<QuestionInformation>();
			info.displayedQuestionId = 1;
			QuestionManagerScript.Instance.currentQuestion = info;
			GameData.PlayMenuItemIdx = 0;
			// The play screen's parts that the question reads.
			Player.Boot.QuestionArea();
			GameObject bottom = Tagged("FieldBottom", "field_bottom");
			bottom.AddComponent<SpriteRenderer>();
			bottom.AddComponent<BoxCollider2D>();
			// The question: its root, the clear area, the top wall and the credits.
			GameObject question = Tagged("Question", "quest_main");
			QuestionBase questionBase = question.AddComponent<QuestionBase>();
			// A 40 by 40 clear area, tagged clear_target.
			Tagged("ClearArea", "clear_target").AddComponent<BoxCollider2D>().size = new Vector2(40f, 40f);
			BoxCollider2D top = new GameObject("TopWall").AddComponent<BoxCollider2D>();
			GameObject credit = Item("credit", 2f), end = Item("end", 12f);
			Scene.Child(question, "Staffroll").AddComponent<StaffrollController>();
			// After one frame the roll has hidden the field bottom's sprite and turned off the top
			// wall.
			Host.Step();
			Assert.False(bottom.GetComponent<SpriteRenderer>().enabled);
			Assert.False(top.enabled);

			// Up to 12 seconds at 60 frames each. The first credit is cleared and ends at (20,
			// 20), but the question is not yet clear and the top wall is back on.
			Assert.True(Host.StepUntil(() => credit.GetComponent<QuestionElement>().IsClear, 60 * 12));
			Assert.Equal(new Vector3(20f, 20f, 0f), credit.transform.position);
			Assert.False(questionBase.CheckClear());
			Assert.True(top.enabled);

			// Within four more seconds the last item rests at the origin, kinematic, and the
			// question counts as clear.
			Assert.True(Host.StepUntil(() => questionBase.CheckClear(), 60 * 4));
			Assert.Equal(Vector3.zero, end.transform.position);
			Assert.True(end.GetComponent<Rigidbody2D>().isKinematic);
			Screens.NoErrors();
		}
	}
}
