using System;
using System.Collections.Generic;
using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Scene;

/// <summary>Stands for the per-question class of question 21 (content compiled with the game).</summary>
public class Question21 : QuestionBase
{
}

namespace Game.Tests
{
	public class QuestionPlayTests : EngineTest
	{
		private static readonly Vector3 BALL = new Vector3(5f, 3f, 0f);

		private StageComposition m_Composition;
		private GameLayerScript m_Layer;

		static QuestionPlayTests()
		{
			// QuestionManagerScript finds "Question<uid>" by name in the game's own assembly, where the content classes live.
			AppDomain.CurrentDomain.TypeResolve += (sender, args) => args.Name == "Question21" ? typeof(Question21).Assembly : null;
		}

		public QuestionPlayTests()
		{
			Host.SetScreen(1136, 640);
			m_Composition = Resources.Load<StageComposition>("Composition/StageComposition");
			StageCompositionManager.Instance.compositionData = m_Composition;
			SaveDataManaged.Load();
			GameData.SetOpenQuestion(21);
		}

		/// <summary>What the main scene holds around a question: the managers, the question text area and the clear countdown.</summary>
		private static void BuildPlayScene()
		{
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("InputManager").AddComponent<InputManagerScript>();
			new GameObject("GravityManager").AddComponent<GravityManagerScript>();
			new GameObject("QuestionManager").AddComponent<QuestionManagerScript>();
			Screens.QuestionArea();
		}

		/// <summary>And for play through the GAME layer: the draw managers and pool, the layers, the GAME layer's HUD and the draw area.</summary>
		private void BuildMainScene()
		{
			BuildPlayScene();
			Screens.SystemAssets();
			GameObject sound = new GameObject("SoundManager");
			sound.SetActive(false);
			sound.AddComponent<SoundManagerScript>().Set("m_BGMSource", sound.AddComponent<AudioSource>()).Set("m_SE", new AudioClip[2]);
			sound.SetActive(true);

			GameObject circle = new GameObject("Circle");
			circle.AddComponent<SpriteRenderer>();
			circle.AddComponent<CircleCollider2D>().radius = 0.5f;
			Host.RegisterPrefab("Prefab/Draw/Circle", circle);
			GameObject pool = new GameObject("ObjectPool");
			pool.SetActive(false);
			pool.AddComponent<ObjectPoolManagerScript>().m_PoolInfo = new[] { new ObjectPoolManagerScript.PoolInfo { obj = circle, max = 200, kind = ObjectPoolManagerScript.ObjKind.DRAW_OBJ } };
			pool.SetActive(true);
			new GameObject("PhysicsDrawManager").AddComponent<PhysicsDrawManagerScript>();

			GameObject game = new GameObject("GameLayer");
			game.SetActive(false);
			QuestionManagerScript.Instance.m_QuestRoot = Child(game, "QuestRoot").transform;
			GameObject drawArea = Child(game, PhysicsDrawManagerScript.VALID_DRAW_OBJECT_NAME);
			drawArea.layer = LayerMask.NameToLayer(PhysicsDrawManagerScript.DRAW_LAYER);
			BoxCollider2D area = drawArea.AddComponent<BoxCollider2D>();
			area.size = new Vector2(16f, 9f);
			area.isTrigger = true;

			GameObject result = Child(game, "Result");
			GameObject resultUI = Child(game, "ResultUI");
			resultUI.AddComponent<Animator>();
			GameObject recover = Child(game, "RecoverDialog");
			m_Layer = game.AddComponent<GameLayerScript>()
				.Set("m_ResultObject", result.AddComponent<ResultDisplay>().Set("objectOneHand", Child(result, "OneHand")).Set("objectOther", Child(result, "Other")))
				.Set("m_MaskObject", Child(game, "Mask"))
				.Set("m_FieldBlocks", new SpriteRenderer[0])
				.Set("m_ResultUI", resultUI)
				.Set("m_Stamina", Child(game, "Stamina").AddComponent<Text>())
				.Set("m_RecoverRemainTime", Child(game, "RecoverTime").AddComponent<Text>())
				.Set("m_HitMovieDialog", Child(game, "HintDialog").AddComponent<HintRewardMovieDialogController>().Set("dialog", Child(game, "HintDialogAnim").AddComponent<Animator>()))
				.Set("m_RecoverMovieDialog", recover.AddComponent<RecoverRewardMovieDialogController>().Set("dialog", Child(recover, "Anim").AddComponent<Animator>())
					.Set("textDisplay", Child(recover, "Text")).Set("textEmpty", Child(recover, "StaminaEmpty")))
				.Set("m_CreateAdCallbackType", Array.CreateInstance(typeof(GameLayerScript).GetNestedType("AdfuriCallbackType", System.Reflection.BindingFlags.NonPublic), 0))
				.Set("m_RecoverButton", Child(game, "RecoverButton"));

			Screens.GameOnly(game, m_Layer);
		}

		/// <summary>What the prefab of question 21 holds: the judge and a one-stroke limit on the root, a falling clear_target ball above a check_target goal.</summary>
		private static GameObject QuestionPrefab()
		{
			GameObject root = new GameObject("Question21") { tag = "quest_main" };
			root.AddComponent<QuestionJudgeManagerObject>().templateSetting = new QuestionJudgeManagerObject.TemplateSetting
			{
				template = QuestionJudgeManagerObject.JudgeTemplate.ClearAndCheck,
				collisionType = EventTarget.CollisionType.COLLISION_ENTER,
				requireCount = 1,
			};
			root.AddComponent<DrawLimitter>().limit = 1;
			GameObject ball = Child(root, "Ball");
			ball.tag = "question_root";
			ball.transform.position = BALL;
			ball.AddComponent<Rigidbody2D>();
			GameObject ballShape = Child(ball, "Shape");
			ballShape.tag = "clear_target";
			ballShape.AddComponent<CircleCollider2D>().radius = 0.5f;
			GameObject goal = Child(root, "Goal");
			goal.tag = "check_target";
			goal.transform.position = new Vector3(5f, -3f, 0f);
			goal.AddComponent<Rigidbody2D>().isKinematic = true;
			goal.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
			return root;
		}

		private static Vector2 Screen(float x, float y)
		{
			return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		}

		/// <summary>A stroke with the mouse from left to right across the draw area.</summary>
		private static void Stroke()
		{
			Host.PointerDown(Screen(-4f, -1f));
			Host.Step();
			foreach (float x in new[] { -3f, -2f, -1f })
			{
				Host.PointerMove(Screen(x, -1f));
				Host.Step();
			}
			Host.PointerUp(Screen(-1f, -1f));
			Host.Step();
		}

		private static GameObject[] Strokes()
		{
			return GameObject.FindGameObjectsWithTag("draw_root");
		}

		[Fact]
		public void AQuestionIsLoadedDrawnResetJudgedAndItsClearRecorded()
		{
			BuildMainScene();
			GameData.PlayStageIndex = 1;
			Host.RegisterPrefab("Prefab/GameBG/GameBG2", new GameObject("GameBG2"));
			Host.RegisterPrefab("Question/Question21", QuestionPrefab());
			StageselectResource resource = new StageselectResource();
			resource.Load(m_Composition.stageList[1].stage);
			GameData.GameAssetCacheList.AddCacheList("Stage2", resource);

			// As question select does: load the question, then open the GAME layer.
			QuestionManagerScript.Instance.StartCoroutine(QuestionManagerScript.Instance.CreateQuestionAsync(m_Composition.stageList[1].stage.questions[0],
				() => LayerManagerScript.Instance.SetNextLayer(LayerManagerScript.MainLayer.GAME)));
			Assert.True(Host.StepUntil(() => LayerManagerScript.Instance.ActiveLayer == LayerManagerScript.MainLayer.GAME, 30));
			Host.Step();
			Assert.IsType<Question21>(QuestionManagerScript.Instance.MainQuest);
			Transform ball = GameObject.FindGameObjectWithTag("question_root").transform;
			QuestionElement element = GameObject.FindGameObjectWithTag("clear_target").GetComponent<QuestionElement>();

			Stroke();
			GameObject stroke = Assert.Single(Strokes());
			Assert.NotNull(stroke.GetComponent<Rigidbody2D>());
			Assert.True(stroke.transform.childCount > 3);
			Assert.Equal(1, PhysicsDrawManagerScript.Instance.DrawCnt);
			Assert.Equal(GameData.DEFAULT_STAMINA - 1, SaveDataManaged.systemData.stamina);
			Stroke();
			Assert.Single(Strokes());
			Assert.Equal(1, PhysicsDrawManagerScript.Instance.DrawCnt);

			Assert.NotEqual(BALL, ball.position);
			m_Layer.Reset();
			Assert.Equal(BALL, ball.position);
			Host.Step();
			Assert.Empty(Strokes());
			Assert.Equal(0, PhysicsDrawManagerScript.Instance.DrawCnt);

			SaveDataManaged.systemData.UseStamina(GameData.DEFAULT_STAMINA);
			Stroke();
			Assert.DoesNotContain(Strokes(), s => s.transform.childCount > 0);
			Assert.Equal(0, PhysicsDrawManagerScript.Instance.DrawCnt);
			Assert.True(GameObject.Find("StaminaEmpty").activeInHierarchy);
			SaveDataManaged.systemData.ResetStamina();
			m_Layer.CloseCurrentDialog();

			Stroke();
			Assert.NotNull(Assert.Single(Strokes()).GetComponent<Rigidbody2D>());
			Assert.Equal(GameData.DEFAULT_STAMINA - 1, SaveDataManaged.systemData.stamina);
			Assert.False(element.IsClear);
			Assert.False(QuestionManagerScript.Instance.IsQuestClear());
			Assert.True(Host.StepUntil(() => QuestionManagerScript.Instance.IsQuestClear(), 120));
			Assert.True(element.IsClear);
			Host.Step();
			Assert.True(GameObject.Find("OneHand").activeSelf);
			Assert.Equal(1, GameData.GetQuestionClearNum(21));
			Assert.False(GameData.IsClearQuestion(21));

			Host.Tap(Screen(0f, 0f));
			Host.Step();
			Assert.True(GameData.IsClearQuestion(21));
			Assert.True(GameData.IsOpenQuestion(22));
			Assert.True(GameData.IsSaveDataFlush);
			Assert.True(GameObject.Find("ResultUI").activeSelf);
		}

		/// <summary>A quest_main with a question and its judge, in a scene that holds what a question needs.</summary>
		private QuestionJudgeManager Judge()
		{
			BuildPlayScene();
			GameData.PlayStageIndex = 1;
			QuestionManagerScript.Instance.currentQuestion = m_Composition.stageList[1].stage.questions[0];
			new GameObject("Question") { tag = "quest_main" }.AddComponent<QuestionBase>();
			Host.Step();
			return QuestionJudgeManager.Create();
		}

		/// <summary>A trigger area on a kinematic body, where the targets are put by hand.</summary>
		private static GameObject Area(string name, string tag, float x)
		{
			GameObject area = new GameObject(name) { tag = tag };
			area.transform.position = new Vector3(x, 0f, 0f);
			area.AddComponent<Rigidbody2D>().isKinematic = true;
			BoxCollider2D box = area.AddComponent<BoxCollider2D>();
			box.size = new Vector2(2f, 2f);
			box.isTrigger = true;
			return area;
		}

		private static GameObject Target(string name, string tag)
		{
			GameObject target = new GameObject(name) { tag = tag };
			target.transform.position = new Vector3(0f, 50f, 0f);
			target.AddComponent<CircleCollider2D>().radius = 0.1f;
			return target;
		}

		private static void Put(GameObject target, float x)
		{
			target.transform.position = new Vector3(x, 0f, 0f);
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
			Assert.True(exact.IsClear && above.IsClear);

			Out(targets[2]);
			Assert.True(exact.IsClear);
			Assert.True(above.IsClear);
			Out(targets[1]);
			Assert.False(exact.IsClear || above.IsClear);
			Assert.True(kept.IsClear);
		}

		[Fact]
		public void TargetsMatchByTagOrByNameWithinTheRotationWindow()
		{
			QuestionJudgeManager judge = Judge();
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
			Animator count = GameObject.FindGameObjectWithTag("Finish").GetComponent<Animator>();
			Area("goal", "clear_target", 0f);
			judge.SetCollisionClear_Check(EventTarget.CollisionType.TRIGGER_ENTER, true);
			int cleared = 0;
			judge.RegisterOnGameClearDelegate(() => cleared++);
			GameObject target = Target("ball", "check_target");

			Put(target, 0f);
			Host.Step();
			Assert.False(count.GetBool("Initialize"));
			Assert.False(count.GetBool("isReset"));
			Out(target);
			Assert.True(count.GetBool("isReset"));
			count.Play("game@end");
			Host.Step(5);
			Assert.False(question.CheckClear());

			count.Play("game@count");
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
