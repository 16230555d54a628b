/*
 * Plays questions against the physics host: a full run of question 21 from stroke to recorded
 * clear, the draw-object pool, how long the reset flag lasts, and the clear rules of
 * QuestionElement and QuestionJudgeManager. The constructor loads the stage composition and save
 * data before each test, so that GameData and the question manager can resolve questions. Judge
 * builds a bare play scene around stage 2's first question and returns its judge. The judge tests
 * then place hand-made trigger areas and targets, move targets in and out with Put and Out, and
 * read IsClear one frame later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Scene;

namespace Game.Tests
{
	public class QuestionPlayTests : EngineTest
	{
		/// <summary>
		/// Expected starting position of the ball, compared against to tell whether it has moved.
		/// </summary>
		private static readonly Vector3 BALL = Player.Prefabs.BALL;

		private StageComposition m_Composition;

		/// <summary>
		/// xUnit builds a new instance for each fact, so the composition and save data are set
		/// fresh for every test and question 21 is opened.
		/// </summary>
		public QuestionPlayTests()
		{
			m_Composition = Resources.Load<StageComposition>("Composition/StageComposition");
			StageCompositionManager.Instance.compositionData = m_Composition;
			SaveDataManaged.Load();
			GameData.SetOpenQuestion(21);
		}

		/// <summary>What a question needs around it: the camera, input, gravity, the question manager and the question's text area.</summary>
		private static void BuildPlayScene()
		{
			Player.Boot.Camera();
			new GameObject("InputManager").AddComponent<InputManagerScript>();
			new GameObject("GravityManager").AddComponent<GravityManagerScript>();
			new GameObject("QuestionManager").AddComponent<QuestionManagerScript>();
			Player.Boot.QuestionArea();
		}

		/// <summary>
		/// Converts a world point to screen pixels through the main camera, which therefore has to
		/// exist before any stroke is drawn.
		/// </summary>
		private static Vector2 Screen(float x, float y)
		{
			return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		}

		/// <summary>A stroke beside the ball and its way down: it misses.</summary>
		private static void Stroke()
		{
			// Runs from x -2.6 to -1.1 at y -1, to the left of and below the ball, so the falling
			// line never touches it.
			Player.Program.Stroke(Screen(-2.6f, -1f), Screen(-1.1f, -1f));
		}

		private static GameObject[] Strokes()
		{
			return GameObject.FindGameObjectsWithTag("draw_root");
		}

		[Fact]
		public void AQuestionIsLoadedDrawnResetJudgedAndItsClearRecorded()
		{
			Screens.Booted();
			GameData.IsTutorial = false;
			GameData.SetOpenQuestion(21);
			ServiceScene.Game(0);
			Assert.IsType<Question21>(QuestionManagerScript.Instance.MainQuest);
			Transform ball = GameObject.FindGameObjectWithTag("question_root").transform;
			QuestionElement element = GameObject.FindGameObjectWithTag("clear_target").GetComponent<QuestionElement>();

			Stroke();
			GameObject stroke = Assert.Single(Strokes());
			Assert.NotNull(stroke.GetComponent<Rigidbody2D>());
			// More than three child pieces plus a rigidbody: the stroke falls as one body.
			Assert.True(stroke.transform.childCount > 3);
			Assert.Equal(1, PhysicsDrawManagerScript.Instance.DrawCnt);
			Assert.Equal(GameData.DEFAULT_STAMINA - 1, SaveDataManaged.systemData.stamina);
			// A second stroke while the first remains adds nothing: there is still one stroke and
			// DrawCnt stays 1.
			Stroke();
			Assert.Single(Strokes());
			Assert.Equal(1, PhysicsDrawManagerScript.Instance.DrawCnt);

			// The line falls past the ball: the ball waits for one that touches it, and nothing clears.
			Host.Step(150);
			Assert.Equal(BALL, ball.position);
			Assert.False(QuestionManagerScript.Instance.IsQuestClear());
			Assert.True(Host.PressButton("ResetButton"));
			Host.Step();
			Assert.Empty(Strokes());
			Assert.Equal(0, PhysicsDrawManagerScript.Instance.DrawCnt);

			// Spending DEFAULT_STAMINA leaves none. The next stroke then builds no pieces, DrawCnt
			// stays 0 and the StaminaEmpty panel shows. Stamina is then restored and the panel
			// closed.
			SaveDataManaged.systemData.UseStamina(GameData.DEFAULT_STAMINA);
			Stroke();
			Assert.DoesNotContain(Strokes(), s => s.transform.childCount > 0);
			Assert.Equal(0, PhysicsDrawManagerScript.Instance.DrawCnt);
			Assert.True(GameObject.Find("StaminaEmpty").activeInHierarchy);
			SaveDataManaged.systemData.ResetStamina();
			Screens.Press("RecoverCloseButton");

			// A line above the ball falls onto it and releases it onto the goal.
			Player.Program.Stroke(Screen(-0.6f, BALL.y + 0.8f), Screen(0.6f, BALL.y + 0.8f));
			Assert.NotNull(Assert.Single(Strokes()).GetComponent<Rigidbody2D>());
			Assert.Equal(GameData.DEFAULT_STAMINA - 1, SaveDataManaged.systemData.stamina);
			Assert.False(element.IsClear);
			Assert.False(QuestionManagerScript.Instance.IsQuestClear());
			// The ball must drop more than one unit below its start within 60 frames, and the
			// clear must follow within 150 more.
			Assert.True(Host.StepUntil(() => ball.position.y < BALL.y - 1f, 60));
			Assert.True(Host.StepUntil(() => QuestionManagerScript.Instance.IsQuestClear(), 150));
			Assert.True(element.IsClear);
			Host.Step();
			Assert.True(GameObject.Find("OneHand").activeSelf);
			// Reaching the goal counts one clear for question 21 at once, but the clear flag is
			// only set after the tap that follows.
			Assert.Equal(1, GameData.GetQuestionClearNum(21));
			Assert.False(GameData.IsClearQuestion(21));

			Host.Tap(Screen(0f, 0f));
			Host.Step();
			Assert.True(GameData.IsClearQuestion(21));
			// The tap records the clear, opens question 22, marks the save for flushing and shows
			// the result UI.
			Assert.True(GameData.IsOpenQuestion(22));
			Assert.True(GameData.IsSaveDataFlush);
			Assert.True(GameObject.Find("ResultUI").activeSelf);
		}

		[Fact]
		public void ADrawPieceWaitingForItsReleaseIsNotHandedOutAgain()
		{
			Screens.Booted();
			Player.Boot.BuildMainScene();
			ObjectPoolManagerScript pool = ObjectPoolManagerScript.Instance;
			GameObject piece = pool.GetInstance(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, Vector3.zero, null, Color.white, false);

			// The piece is queued for release and deactivated, and the next GetInstance must hand
			// out a different object.
			pool.ReleaseObjectEnqueue(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, piece);
			piece.SetActive(false);
			Assert.NotSame(piece, pool.GetInstance(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, Vector3.zero, null, Color.white, false));
		}

		/// <summary>A quest_main with a question and its judge, in a scene that holds what a question needs.</summary>
		private QuestionJudgeManager Judge()
		{
			BuildPlayScene();
			// Stage index 1 and its first question are set before the quest_main object is made.
			GameData.PlayStageIndex = 1;
			QuestionManagerScript.Instance.currentQuestion = m_Composition.stageList[1].stage.questions[0];
			new GameObject("Question") { tag = "quest_main" }.AddComponent<QuestionBase>();
			// One step lets the new objects run their first frame before the judge is created.
			Host.Step();
			return QuestionJudgeManager.Create();
		}

		[Fact]
		public void TheResetFlagStaysForAboutThirtyFramesWhateverFrameItIsSetOn()
		{
			QuestionBase question = Judge().GetComponent<QuestionBase>();
			QuestionManagerScript manager = QuestionManagerScript.Instance.Set("m_QuestionScript", question);
			Host.Step(25);
			// With Reset called at frame 25, the flag still holds 20 frames later and is off by
			// 35, bracketing about thirty.
			manager.Reset();
			Host.Step(20);
			Assert.True(manager.QuestionReset);
			Host.Step(15);
			Assert.False(manager.QuestionReset);
		}

		/// <summary>A trigger area on a kinematic body, where the targets are put by hand.</summary>
		private static GameObject Area(string name, string tag, float x)
		{
			GameObject area = new GameObject(name) { tag = tag };
			area.transform.position = new Vector3(x, 0f, 0f);
			// A kinematic body keeps the area from falling while its trigger still reports
			// contacts.
			area.AddComponent<Rigidbody2D>().isKinematic = true;
			BoxCollider2D box = area.AddComponent<BoxCollider2D>();
			// A 2 by 2 box centred on x covers x-1 to x+1, so targets at offsets up to ±0.3 lie
			// inside.
			box.size = new Vector2(2f, 2f);
			box.isTrigger = true;
			return area;
		}

		private static GameObject Target(string name, string tag)
		{
			GameObject target = new GameObject(name) { tag = tag };
			// Targets start parked at y 50, far from every area, so none touches a trigger until
			// Put moves it.
			target.transform.position = new Vector3(0f, 50f, 0f);
			target.AddComponent<CircleCollider2D>().radius = 0.1f;
			return target;
		}

		private static void Put(GameObject target, float x)
		{
			target.transform.position = new Vector3(x, 0f, 0f);
			// One step lets physics report the enter or exit before IsClear is read.
			Host.Step();
		}

		private static void Out(GameObject target)
		{
			target.transform.position = new Vector3(0f, 50f, 0f);
			Host.Step();
		}

		[Fact]
		public void TheRequiredCountIsExactOrAtLeastAndExitUnclearsOnlyWhenAsked()
		{
			Judge();
			GameObject area = Area("area", "clear_target", 0f);
			// All three need two targets. "exact" keeps the default count rule, "above" is set to
			// at-least, and "kept" is built with false as its third argument.
			QuestionElement exact = QuestionElement.Create(area, EventTarget.CollisionType.TRIGGER_ENTER, true, 2);
			QuestionElement above = QuestionElement.Create(area, EventTarget.CollisionType.TRIGGER_ENTER, true, 2);
			above.SetAboveRequireCount(true);
			QuestionElement kept = QuestionElement.Create(area, EventTarget.CollisionType.TRIGGER_ENTER, false, 2);
			GameObject[] targets = { Target("a", "check_target"), Target("b", "check_target"), Target("c", "check_target") };

			Put(targets[0], 0f);
			Assert.False(exact.IsClear || above.IsClear || kept.IsClear);
			Put(targets[1], 0.3f);
			Assert.True(exact.IsClear && above.IsClear && kept.IsClear);
			Put(targets[2], -0.3f);
			// With three targets inside, exact and above both still read clear.
			Assert.True(exact.IsClear && above.IsClear);

			Out(targets[2]);
			Assert.True(exact.IsClear);
			Assert.True(above.IsClear);
			// Going from two targets to one clears exact and above, both built with true. Kept,
			// built with false, stays clear.
			Out(targets[1]);
			Assert.False(exact.IsClear || above.IsClear);
			Assert.True(kept.IsClear);
		}

		[Fact]
		public void TargetsMatchByTagOrByNameWithinTheRotationWindow()
		{
			QuestionJudgeManager judge = Judge();
			// byTag matches targets tagged check_target and byName matches objects named ball. An
			// untagged object named check_target and a ball-tagged object named other match
			// neither.
			QuestionElement byTag = judge.SetCollision(Area("lid", "clear_target", -5f), EventTarget.CollisionType.TRIGGER_ENTER, false, "clear_target", "check_target");
			GameObject cup = Area("cup", "Untagged", 5f);
			QuestionElement byName = judge.SetCollision(cup, EventTarget.CollisionType.TRIGGER_ENTER, false, "cup", "ball");
			byName.SetClearRotationLimit(0f, 30f);

			Put(Target("check_target", "Untagged"), -5f);
			Put(Target("other", "ball"), 5f);
			Assert.False(byTag.IsClear || byName.IsClear);
			Put(Target("piece", "check_target"), -5f);
			Put(Target("ball", "Untagged"), 5f);
			Assert.True(byTag.IsClear && byName.IsClear);

			// With the limit set to (0, 30), the name-matched clear is expected to hold at 340
			// degrees and fail at 45.
			cup.transform.eulerAngles = new Vector3(0f, 0f, 340f);
			Assert.True(byName.IsClear);
			cup.transform.eulerAngles = new Vector3(0f, 0f, 45f);
			Assert.False(byName.IsClear);
		}

		[Fact]
		public void TheCountDownClearsOnlyIfTheTargetsStayUntilItEnds()
		{
			QuestionJudgeManager judge = Judge();
			QuestionBase question = judge.GetComponent<QuestionBase>();
			// The count-down animator is the object tagged Finish in the play scene.
			Animator count = GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>();
			Area("goal", "clear_target", 0f);
			judge.SetCollisionClear_Check(EventTarget.CollisionType.TRIGGER_ENTER, true);
			int cleared = 0;
			judge.RegisterOnGameClearDelegate(() => cleared++);
			GameObject target = Target("ball", "check_target");

			Put(target, 0f);
			Host.Step();
			Assert.False(count.GetBool("Initialize"));
			// Entering leaves Initialize and isReset false. Leaving sets isReset, and reaching
			// game@end with the target out gives no clear.
			Assert.False(count.GetBool("isReset"));
			Out(target);
			Assert.True(count.GetBool("isReset"));
			count.Play("game@end");
			Host.Step(5);
			Assert.False(question.CheckClear());

			count.Play("game@count");
			// With the count playing and the target back in, isReset stays false. There is no
			// clear until game@end plays; then CheckClear succeeds and the delegate runs exactly
			// once.
			Put(target, 0f);
			Host.Step();
			Assert.False(count.GetBool("isReset"));
			Host.Step(5);
			Assert.False(question.CheckClear());
			count.Play("game@end");
			Host.Step();
			Assert.True(question.CheckClear());
			Assert.Equal(1, cleared);
		}
	}
}
