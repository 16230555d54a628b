/*
 * Builds physics gimmicks from their components under a question scene and checks each one against
 * its rule. GimmickSceneTest installs a one-stage composition, sets the current question, and
 * creates the quest_main root that carries Question1 and its judge. Its helpers make bodies,
 * triggers and hit-point bodies. Tests move objects by setting transform positions and then
 * stepping a frame or two for the contact events. A test then checks clear flags or state, calls
 * Question.ResetQuestion, and checks that the reset put things back. BridgeTests runs one theory
 * over a table of cases: each bridge must add its gimmick, the gimmick must change the scene, and
 * the reset must undo that change. Most tests end with NoExceptions, which scans the Host log.
 */
using System.Collections.Generic;
using System.Linq;
using jp.co.lanvivia.physics;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A question on screen as the main scene and a question prefab hold it: the caption and
	/// countdown objects QuestionBase finds, and a quest_main root with the question's class and its
	/// judge; gimmicks are built under the root.
	/// </summary>
	public abstract class GimmickSceneTest : EngineTest
	{
		/// <summary>
		/// The quest_main root under which gimmicks are built; its Question1 component reads their
		/// clear state.
		/// </summary>
		protected readonly GameObject Root;
		/// <summary>
		/// Used for CheckClear, which gathers the elements' clear state, and for ResetQuestion,
		/// which every reset check goes through.
		/// </summary>
		protected readonly QuestionBase Question;

		protected GimmickSceneTest()
		{
			// The composition must be installed before the question manager, since the current
			// question is taken from this stage.
			StageInformation stage = TestComposition.Stage(1);
			TestComposition.Install(0, new StageInformation[0], TestComposition.Data(stage));
			GameData.PlayMenuItemIdx = 0;
			// The first question of stage 1 is set as current, and the play index 0 points at it.
			new GameObject("QuestionManager").AddComponent<QuestionManagerScript>().currentQuestion = stage.questions[0];
			new GameObject("Gravity").AddComponent<GravityManagerScript>();
			Player.Boot.QuestionArea();

			Root = new GameObject("Question");
			Root.tag = "quest_main";
			Question = Root.AddComponent<Question1>();
			// The judge gets a default TemplateSetting, with no fields set.
			Root.AddComponent<QuestionJudgeManagerObject>().templateSetting = new QuestionJudgeManagerObject.TemplateSetting();
		}

		/// <summary>
		/// Gravity is 0 unless given, so a body stays where it is put. Tests move bodies by writing
		/// positions, and the collider gives the contacts.
		/// </summary>
		protected GameObject Body(string name, Vector2 position, string tag = "Untagged", GameObject parent = null, float gravity = 0f)
		{
			GameObject go = parent == null ? new GameObject(name) : Scene.Child(parent, name);
			go.tag = tag;
			go.transform.position = position;
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<Rigidbody2D>().gravityScale = gravity;
			return go;
		}

		/// <summary>
		/// A trigger collider with no Rigidbody2D; it only detects the bodies that move into it.
		/// </summary>
		protected GameObject Trigger(string name, Vector2 position, GameObject parent = null)
		{
			GameObject go = parent == null ? new GameObject(name) : Scene.Child(parent, name);
			go.transform.position = position;
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			return go;
		}

		/// <summary>A body with hit points as an HPObjectBridge holds them, and the UI the prefab puts under it.</summary>
		protected GameObject HPBody(string name, Vector2 position, float hp, string tag = "Untagged", GameObject parent = null)
		{
			return AddHP(Body(name, position, tag, parent), hp);
		}

		/// <summary>
		/// Adds hit points on top of an existing collider. The "hp and damage" bridge case calls
		/// this on a collider child that Body did not make.
		/// </summary>
		protected static GameObject AddHP(GameObject go, float hp)
		{
			// The digit sheet of the damage numbers is art: twelve blank sprites stand for it.
			typeof(SpriteLabel).GetField("spritePool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
				.SetValue(null, Enumerable.Range(0, 12).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero, 1f)).ToList());
			// The damage number template is kept inactive, so only its copies run.
			GameObject display = new GameObject("Damage");
			display.SetActive(false);
			display.AddComponent<SpriteLabel>();
			display.AddComponent<HPObjectDamageDisplay>().Set("duration", 0.5f);
			// The UI child gets a "Gauge" child's transform and the damage display template.
			Scene.Child(go, "UI").AddComponent<HPObjectUI>().Set("gauge", Scene.Child(go, "Gauge").transform).Set("damageDisplay", display);
			// No tags are ignored, and collisions do no damage by themselves; damage comes only
			// from explicit Damage calls or damage components.
			go.AddComponent<HPObjectBridge>().Set("param", new HPObjectParameter { hp = hp, ignoreTag = new string[0], receiveDamageOnCollision = false });
			return go;
		}

		/// <summary>
		/// Fails if any Host log line starts with "Exception", and shows the first two such lines
		/// in the message.
		/// </summary>
		protected static void NoExceptions()
		{
			string[] exceptions = Host.Log.Where(l => l.StartsWith("Exception")).ToArray();
			Assert.True(exceptions.Length == 0, string.Join("\n", exceptions.Take(2)));
		}
	}

	public class GimmickTests : GimmickSceneTest
	{
		[Fact]
		public void ContactElementsClearOnTheirRule()
		{
			// Drawn strokes touching the area: exactly two.
			DrawObjectCountElement count = Trigger("Count", new Vector2(0f, 0f), Root).AddComponent<DrawObjectCountElement>();
			// The element is clear only while exactly two drawn strokes touch it. Two strokes
			// clear it, a third un-clears it, and taking the third away clears it again.
			count.requireCount = 2;
			GameObject[] strokes = Enumerable.Range(0, 3).Select(i =>
			{
				// Each stroke starts at y 10, out of the count area, and is tagged draw_root.
				GameObject stroke = Body("Stroke" + i, new Vector2(0f, 10f), "draw_root");
				// The stroke's own collider is removed, so only the collider on its "Piece" child
				// can touch. The count is still per stroke, not per collider.
				Object.Destroy(stroke.GetComponent<BoxCollider2D>());
				Scene.Child(stroke, "Piece").AddComponent<BoxCollider2D>();
				Scene.Child(stroke, "Piece").AddComponent<BoxCollider2D>();
				return stroke;
			}).ToArray();
			// Kendama: the tagged ball must hit the cups in order.
			List<GameObject> cups = Enumerable.Range(0, 2).Select(i => Trigger("Cup" + i, new Vector2(10f + 3f * i, 0f), Root)).ToList();
			cups.ForEach(cup => cup.AddComponent<SpriteRenderer>());
			// The ball must reach the cups in list order, and only objects tagged "ball" count.
			KendamaClearElement kendama = Scene.Child(Root, "Kendama").AddComponent<KendamaClearElement>().Set("order", cups).Set("target", "ball");
			GameObject ball = Body("Ball", new Vector2(10f, 10f), "ball");
			// Two frames let the elements start and add their QuestionElement components before
			// those are read.
			Host.Step(2);
			QuestionElement countElement = count.GetComponent<QuestionElement>();
			QuestionElement kendamaElement = kendama.GetComponent<QuestionElement>();

			strokes[0].transform.position = Vector3.zero;
			Host.Step(2);
			Assert.False(countElement.IsClear);
			strokes[1].transform.position = Vector3.zero;
			Host.Step(2);
			Assert.True(countElement.IsClear);
			strokes[2].transform.position = Vector3.zero;
			Host.Step(2);
			Assert.False(countElement.IsClear);
			strokes[2].transform.position = new Vector3(0f, 10f, 0f);
			Host.Step(2);
			Assert.True(countElement.IsClear);

			ball.transform.position = cups[1].transform.position;
			Host.Step(2);
			// Reaching cup 1 first is out of order, so it stays at full alpha.
			Assert.Equal(1f, cups[1].GetComponent<SpriteRenderer>().color.a);
			ball.transform.position = cups[0].transform.position;
			Host.Step(2);
			Assert.False(kendamaElement.IsClear);
			// Cup 0, reached first in order, turns fully transparent, but the element is not clear
			// until cup 1 follows.
			Assert.Equal(0f, cups[0].GetComponent<SpriteRenderer>().color.a);
			ball.transform.position = cups[1].transform.position;
			Host.Step(2);
			Assert.True(kendamaElement.IsClear);
			// With the count element and the kendama element both clear, the whole question
			// reports clear.
			Assert.True(Question.CheckClear());

			Question.ResetQuestion();
			Host.Step(2);
			Assert.False(kendamaElement.IsClear);
			// The reset makes the kendama element unclear and brings the hit cup back to full
			// alpha.
			Assert.Equal(1f, cups[0].GetComponent<SpriteRenderer>().color.a);
			NoExceptions();
		}

		[Fact]
		public void ADrawnShapeCountsUntilItsLastTouchingPieceLeaves()
		{
			// One stroke touches the area through two colliders: "Piece" and "Tail".
			DrawObjectCountElement count = Trigger("Count", Vector2.zero, Root).AddComponent<DrawObjectCountElement>();
			GameObject stroke = Body("Stroke", Vector2.zero, "draw_root");
			Object.Destroy(stroke.GetComponent<BoxCollider2D>());
			Scene.Child(stroke, "Piece").AddComponent<BoxCollider2D>();
			GameObject tail = Scene.Child(stroke, "Tail");
			tail.AddComponent<BoxCollider2D>();
			Host.Step(2);
			Assert.True(count.GetComponent<QuestionElement>().IsClear);
			tail.transform.localPosition = new Vector3(0f, 10f, 0f);
			Host.Step(2);
			// Moving only the tail away keeps the element clear, because the stroke still touches
			// through Piece. The stroke stops counting only when its last touching piece leaves.
			Assert.True(count.GetComponent<QuestionElement>().IsClear);
			NoExceptions();
		}

		[Fact]
		public void AClearObserverWaitsForItsElementAndThenSwitchesTheTarget()
		{
			GameObject lamp = Scene.Child(Root, "Lamp");
			GameObject light = Scene.Child(lamp, "Light");
			// The observer switches "Light" to the given value, true, once the element on its
			// object is clear.
			lamp.AddComponent<ClearObserveActivator>().Set("target", light).Set("value", true);
			// Three frames with no clear element leave the light off.
			Host.Step(3);
			Assert.False(light.activeSelf);
			// The element is created and set clear by hand, and one frame later the light is on.
			QuestionElement.Create(lamp).IsClear = true;
			Host.Step(1);
			Assert.True(light.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void SetColorTintsTheTargetsThatHaveASpriteAndSkipsThoseWithout()
		{
			GameObject area = Trigger("Area", Vector2.zero, Root);
			// Only objects tagged "ball" count. isUnavailableOnExit makes leaving the area undo
			// the effect, which the later return to white checks.
			area.AddComponent<QuestionElementObject>().targetAttribute = "ball";
			area.GetComponent<QuestionElementObject>().isUnavailableOnExit = true;
			area.AddComponent<SetColorOnCollision>().color = Color.red;
			GameObject painted = Body("Painted", new Vector2(5f, 0f), "ball");
			painted.AddComponent<SpriteRenderer>();
			// The second ball has no SpriteRenderer; entering together with the painted one must
			// not throw, and only the painted one is tinted.
			GameObject bare = Body("Bare", new Vector2(-5f, 0f), "ball");
			Host.Step(2);
			painted.transform.position = bare.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.Equal(Color.red, painted.GetComponent<SpriteRenderer>().color);
			painted.transform.position = bare.transform.position = new Vector3(5f, 0f, 0f);
			Host.Step(2);
			Assert.Equal(Color.white, painted.GetComponent<SpriteRenderer>().color);
			NoExceptions();
		}

		[Fact]
		public void FitElementClearsWhileTheTargetSitsCloseAtTheAngle()
		{
			GameObject key = Body("Key", new Vector2(5f, 0f), parent: Root);
			// The lock clears when the key is within 0.5 of it and its z angle is within 10
			// degrees of 0.
			FitQuestionElement fit = Scene.Child(Root, "Lock").AddComponent<FitQuestionElement>().Set("target", key).Set("distance", 0.5f).Set("angle", 0f).Set("range", 10f);
			Host.Step(2);
			QuestionElement element = fit.GetComponent<QuestionElement>();
			Assert.False(element.IsClear);
			key.transform.position = new Vector3(0.2f, 0f, 0f);
			// At distance 0.2 the key is close enough, but 30 degrees is outside the 10-degree
			// range, so the element stays unclear.
			key.transform.eulerAngles = new Vector3(0f, 0f, 30f);
			Host.Step(1);
			Assert.False(element.IsClear);
			// 355 degrees is 5 degrees short of a full turn, so it counts as 5 degrees away from
			// 0, inside the range of 10, and the element clears.
			key.transform.eulerAngles = new Vector3(0f, 0f, 355f);
			Host.Step(2);
			Assert.True(element.IsClear);
			Assert.True(Question.CheckClear());
			NoExceptions();
		}

		[Fact]
		public void HeroThrowClearsWhenTheThrowEndsAtTheRequiredScore()
		{
			GameObject field = Scene.Child(Root, "Field");
			field.AddComponent<ScalableQuestionManager>().Set("fieldCamera", Scene.Child(field, "Camera").AddComponent<Camera>());
			// The hero falls with gravity 1 but is held kinematic until the throw.
			GameObject hero = Body("Hero", Vector2.zero, "question_root", Root, gravity: 1f);
			hero.GetComponent<Rigidbody2D>().isKinematic = true;
			GameObject launcher = Trigger("Launcher", Vector2.zero, Root);
			GameObject score = Scene.Child(launcher, "Score");
			HeroThrowScoreDisplay display = score.AddComponent<HeroThrowScoreDisplay>().Set("score", Scene.Child(score, "Now").AddComponent<TextMesh>()).Set("hiScore", Scene.Child(score, "Hi").AddComponent<TextMesh>());
			GameObject fireworks = Scene.Child(launcher, "Fireworks");
			fireworks.SetActive(false);
			// Vertical mode measures height. A Set chain wires the field camera's follower pieces:
			// the touch manager, score text, meter, floor, fireworks and background.
			HeroThrowManager manager = launcher.AddComponent<HeroThrowManager>().Set("mode", HeroThrowManager.MeasureMode.Vertical).Set("selected", hero.GetComponent<Rigidbody2D>())
				.Set("eventManager", Scene.Child(launcher, "Touch").AddComponent<TouchEventManager>()).Set("scoreDisplay", display)
				.Set("vertical", Scene.Child(launcher, "Meter").AddComponent<MeterDisplay>().Set("elements", new List<MeterText>()).Set("mode", MeterDisplay.Mode.Vertical))
				.Set("floor", Scene.Child(launcher, "Floor")).Set("fireworks", fireworks).Set("background", Scene.Child(launcher, "Background").AddComponent<BackgroundScrollManager>())
				.Set("ignoreTag", new string[0]);
			launcher.AddComponent<HeroThrowBridge>();
			// The question needs a score of 3 to clear.
			launcher.AddComponent<HeroThrowQuestion>().Set("requireScore", 3).Set("manager", manager);
			Host.Step(2);

			Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
			body.isKinematic = false;
			// Releasing the body and giving it an upward speed of 9 is the throw.
			body.velocity = new Vector2(0f, 9f);
			Assert.True(Host.StepUntil(() => manager.IsDone, 120));
			// The throw ends at a score of 4, shown as "4m"; this is above the required 3.
			Assert.Equal(4f, manager.Score);
			Assert.Equal("4m", score.transform.Find("Now").GetComponent<TextMesh>().text);
			// One more frame lets the question see the finished throw, so it clears and the
			// fireworks come on.
			Host.Step(1);
			Assert.True(Question.CheckClear());
			Assert.True(fireworks.activeSelf);

			Question.ResetQuestion();
			Host.Step(1);
			Assert.False(manager.IsDone);
			// The reset clears the finished flag and the score.
			Assert.Equal(0f, manager.Score);
			NoExceptions();
		}

		[Fact]
		public void OutsideTheGameTheBreakAreaAndTheThrowJudgeStayQuiet()
		{
			// With the Question1 component gone, the bridges and judges here run outside a game
			// and must not throw.
			Object.Destroy(Question);
			Host.Step(1);
			GameObject area = Trigger("BreakArea", Vector2.zero, Root);
			area.AddComponent<DrawObjectBreakAreaBridge>();
			GameObject launcher = Scene.Child(Root, "Launcher");
			// The throw is already marked done with a score of 5, above the required 3, but the
			// manager is disabled. The judge must stay quiet without a question.
			HeroThrowManager manager = launcher.AddComponent<HeroThrowManager>().Set("isDone", true).Set("score", 5).Set("fireworks", Scene.Child(launcher, "Fireworks"));
			manager.enabled = false;
			launcher.AddComponent<HeroThrowQuestion>().Set("requireScore", 3).Set("manager", manager);
			Host.Step(2);
			// Destroying the break area must not throw either.
			Object.Destroy(area);
			Host.Step(1);
			NoExceptions();
		}

		[Fact]
		public void HeroThrowWithoutAFieldCameraFollowsNothing()
		{
			GameObject hero = Body("Hero", Vector2.zero, "question_root", Root);
			GameObject launcher = Trigger("Launcher", Vector2.zero, Root);
			// No field camera is wired, so moving the hero must not throw for lack of something to
			// follow.
			launcher.AddComponent<HeroThrowManager>().Set("selected", hero.GetComponent<Rigidbody2D>()).Set("ignoreTag", new string[0]);
			Host.Step(2);
			hero.transform.position = new Vector3(0f, 5f, 0f);
			Host.Step(3);
			NoExceptions();
		}

		[Fact]
		public void ThroughJudgeFiresWhenTheTargetPassesFromOneSideToTheOther()
		{
			GameObject gate = Trigger("Gate", new Vector2(0f, 0f), Root);
			// The gate is 5 wide and 1 tall. Head and tail are trigger children at x -1 and x +1,
			// one for each side.
			gate.GetComponent<BoxCollider2D>().size = new Vector2(5f, 1f);
			Collider2D head = Trigger("Head", new Vector2(-1f, 0f), gate).GetComponent<Collider2D>();
			Collider2D tail = Trigger("Tail", new Vector2(1f, 0f), gate).GetComponent<Collider2D>();
			// Every collider the judge watches gets an EventTarget.
			foreach (Collider2D c in new[] { gate.GetComponent<Collider2D>(), head, tail }) c.gameObject.AddComponent<EventTarget>();
			ThroughJudgeElement judge = gate.AddComponent<ThroughJudgeElement>();
			judge.area = gate.GetComponent<Collider2D>();
			judge.head = head;
			judge.tail = tail;
			judge.targetTag = "ball";
			int passes = 0;
			judge.onThroghEvents += () => passes++;
			GameObject ball = Body("Ball", new Vector2(-5f, 0f), "ball");
			Host.Step(2);

			// Moves the ball 0.25 per frame from one x to the other, both ends included, stepping
			// once per position.
			System.Action<float, float> move = (from, to) =>
			{
				for (float x = from; from < to ? x <= to : x >= to; x += from < to ? 0.25f : -0.25f)
				{
					ball.transform.position = new Vector3(x, 0f, 0f);
					Host.Step(1);
				}
			};
			move(-5f, 0f);
			// Going in to the centre and back out the same side is no pass.
			move(0f, -5f);
			Assert.Equal(0, passes);
			// Crossing from x -5 to x +5 is one pass.
			move(-5f, 5f);
			Assert.Equal(1, passes);
			// Crossing back from +5 to -5 counts as well, so passes count in both directions.
			move(5f, -5f);
			Assert.Equal(2, passes);
			NoExceptions();
		}

		[Fact]
		public void MissilesFromTheEmitterDamageHPUntilTheShooterDies()
		{
			GameObject enemy = HPBody("Enemy", new Vector2(0f, 5f), 30f, "enemy", Root);
			GameObject player = Scene.Child(Root, "Player");
			HeroBattleHitEffect effect = Scene.Child(player, "Hit").AddComponent<HeroBattleHitEffect>();
			effect.contents = Scene.Child(effect.gameObject, "Contents");
			player.AddComponent<HeroBattlePlayer>().Set("hitEffect", effect);
			// The shooter's vital part has 10 hit points, so one 10-point hit kills it.
			GameObject vital = HPBody("Vital", new Vector2(0f, -5f), 10f, parent: player);
			GameObject missile = new GameObject("Missile");
			// The missile template is inactive, and the emitter shoots copies of it.
			missile.SetActive(false);
			missile.AddComponent<Rigidbody2D>().gravityScale = 0f;
			missile.AddComponent<Missile>();
			missile.AddComponent<Bullet>();
			missile.AddComponent<CircleCollider2D>().radius = 0.2f;
			missile.AddComponent<DamageCollision>().damage = 10f;
			missile.GetComponent<DamageCollision>().ignoreTags = new List<string>();
			// A shot every 0.5 seconds, homing on the nearest object tagged "enemy" at speed 10
			// for 3 seconds.
			MissileEmitter emitter = Scene.Child(player, "Emitter").AddComponent<MissileEmitter>()
				.Set("prefab", missile.GetComponent<Missile>()).Set("interval", 0.5f)
				.Set("data", new MissileEmitData { duration = 3f, velocity = 10f, isHoming = true, targetTag = "enemy" });

			Assert.True(Host.StepUntil(() => Object.FindObjectsOfType<Missile>().Length == 1, 60));
			Missile first = Object.FindObjectOfType<Missile>();
			HPObject hp = enemy.GetComponent<HPObject>();
			Assert.True(Host.StepUntil(() => hp.HP < 30f, 60));
			// One 10-point hit takes the enemy from 30 to 20.
			Assert.Equal(20f, hp.HP);
			Host.Step(1);
			// The missile that hit is destroyed the next frame, and Unity's equality then reports
			// it as null.
			Assert.True(first == null);

			vital.GetComponent<HPObject>().Damage(10f, Vector2.zero);
			Host.Step(2);
			// Once the vital part dies, the emitter is disabled and the missiles in flight are
			// gone.
			Assert.False(emitter.enabled);
			Assert.Empty(Object.FindObjectsOfType<Missile>());
			NoExceptions();
		}

		[Fact]
		public void AMissileInitialisedAgainWithoutHomingFliesStraight()
		{
			Body("Enemy", new Vector2(5f, 0f), "enemy", Root);
			GameObject go = new GameObject("Missile");
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			Missile missile = go.AddComponent<Missile>();
			// With homing on and the enemy at (5, 0), one frame turns the missile to 270 degrees.
			// That rotation points its local up axis along +x, toward the enemy.
			missile.Init(new MissileEmitData { duration = 3f, velocity = 1f, isHoming = true, targetTag = "enemy" });
			Host.Step(1);
			Assert.Equal(270f, go.transform.eulerAngles.z, 1);
			// Calling Init again without homing turns homing off. The missile keeps the rotation
			// it is given, 0 here, rather than turning toward the enemy.
			missile.Init(new MissileEmitData { duration = 3f, velocity = 1f });
			go.transform.eulerAngles = Vector3.zero;
			Host.Step(2);
			Assert.Equal(0f, go.transform.eulerAngles.z);
			NoExceptions();
		}

		[Fact]
		public void AFingerHoldsTheTouchedBodyAndCarriesItUntilLifted()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			// An orthographic size of 5 gives the world scale used to turn the test's world points
			// into screen points.
			cam.AddComponent<Camera>().orthographicSize = 5f;
			PhysicsDrawManagerScript draw = new GameObject("Draw").AddComponent<PhysicsDrawManagerScript>();
			// With draw mode off, touches are left to the finger manager.
			draw.IsValidDrawMode = false;
			GameObject manager = Scene.Child(Root, "Finger");
			PhysicsFingerManager fingers = manager.AddComponent<PhysicsFingerManager>()
				.Set("defaultFingerParam", new PhysicsFingerParam { radius = 0.2f, mass = 1f, ignoreTags = new string[0], disableObjects = new PhysicsFingerIgnore[0] })
				.Set("finger", new GameObject("FingerSprite"));
			// The bridge carries the finger manager to the question.
			manager.AddComponent<PhysicsFingerManagerBridge>().Set("manager", fingers);
			GameObject box = Body("Box", new Vector2(0f, 0f), "question_root", Root);
			Host.Step(2);

			Camera c = cam.GetComponent<Camera>();
			Host.PointerDown(c.WorldToScreenPoint(new Vector3(3f, 3f, 0f)));
			Host.Step(2);
			// Touching empty space at (3, 3) makes a finger but connects it to nothing. Lifting it
			// removes the finger and counts no draw.
			Assert.Single(fingers.CurrentFinger);
			Assert.Null(box.GetComponent<PhysicsFingerConnectTarget>());
			Host.PointerUp(c.WorldToScreenPoint(new Vector3(3f, 3f, 0f)));
			Host.Step(2);
			Assert.Empty(fingers.CurrentFinger);
			Assert.Equal(0, draw.DrawCnt);

			Host.PointerDown(c.WorldToScreenPoint(new Vector3(0.1f, 0f, 0f)));
			Host.Step(2);
			Assert.Single(fingers.CurrentFinger);
			Assert.NotNull(box.GetComponent<PhysicsFingerConnectTarget>());
			// Touching the box 0.1 to the right of its centre connects it, and that connection
			// counts as one draw.
			Assert.Equal(1, draw.DrawCnt);
			Host.PointerMove(c.WorldToScreenPoint(new Vector3(2.1f, 1f, 0f)));
			Host.Step(3);
			// Moving the finger to (2.1, 1) carries the box to (2, 1), keeping the 0.1 offset from
			// where it was grabbed.
			Assert.True(Vector3.Distance(new Vector3(2f, 1f, 0f), box.transform.position) < 0.01f);
			Host.PointerUp(c.WorldToScreenPoint(new Vector3(2.1f, 1f, 0f)));
			Host.Step(2);
			Assert.Empty(fingers.CurrentFinger);
			Assert.Null(box.GetComponent<PhysicsFingerConnectTarget>());
			// Lifting the finger removes both the connect target and the hinge joint it used.
			Assert.Null(box.GetComponent<HingeJoint2D>());
			NoExceptions();
		}

		[Fact]
		public void AGrabbedBodyIsHeldWithTheMotorTorqueGiven()
		{
			GameObject finger = Body("Finger", Vector2.zero);
			GameObject box = Body("Box", Vector2.zero, "question_root", Root);
			PhysicsFingerConnectTarget target = box.AddComponent<PhysicsFingerConnectTarget>();
			// The hold power passed to Connect does not drive the motor on its own: the hinge on
			// the finger starts with no torque.
			target.Connect(finger.GetComponent<Rigidbody2D>(), new PhysicsFingerParam { holdPower = 50f }, false);
			HingeJoint2D joint = finger.GetComponent<HingeJoint2D>();
			Assert.Equal(0f, joint.motor.maxMotorTorque);
			// SetMoterStrength sets the hinge's maximum motor torque to the value given.
			target.SetMoterStrength(50f);
			Assert.Equal(50f, joint.motor.maxMotorTorque);
		}

		[Fact]
		public void DouruDouruBoilsItsElementsOnceEveryTargetTagTouched()
		{
			GameObject pot = Scene.Child(Root, "Pot");
			DouruDouruElement a = Scene.Child(pot, "A").AddComponent<DouruDouruElement>();
			a.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
			DouruDouruElement b = Scene.Child(pot, "B").AddComponent<DouruDouruElement>();
			b.transform.position = new Vector3(5f, 0f, 0f);
			b.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
			// targetTag "fire,water" names two tags, and an element boils only once objects with
			// both tags touch it. Element B sits at x 5.
			pot.AddComponent<DouruDouruBridge>().Set("data", new DouruDouruData { targetTag = "fire,water" }).Set("element", new List<DouruDouruElement> { a, b });
			GameObject fire = Body("Fire", new Vector2(0f, 3f), "fire");
			GameObject water = Body("Water", new Vector2(5f, 3f), "water");
			Host.Step(2);
			DouruDouru douru = pot.GetComponent<DouruDouru>();
			Assert.NotNull(douru);

			fire.transform.position = Vector3.zero;
			Host.Step(2);
			// Fire alone in A does not boil it; water joining it does.
			Assert.False(a.IsBoiled);
			water.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.True(a.IsBoiled);
			// One boiled element out of two does not connect.
			Assert.False(douru.IsConnected);
			fire.transform.position = new Vector3(5f, 0f, 0f);
			// Both targets moving into B boil it, and with every element boiled the gimmick
			// connects.
			water.transform.position = new Vector3(5f, 0.2f, 0f);
			Host.Step(2);
			Assert.True(b.IsBoiled);
			Assert.True(douru.IsConnected);

			Question.ResetQuestion();
			// The reset clears every boiled flag and the connection.
			Assert.False(a.IsBoiled || b.IsBoiled || douru.IsConnected);
			NoExceptions();
		}

		[Fact]
		public void AnAdsorptionWithoutABodyLocksNothingOfItsOwnAndResets()
		{
			GameObject glue = Trigger("Glue", Vector2.zero, Root);
			glue.AddComponent<AdsorptionObject>().targetTags = new[] { "box" };
			GameObject box = Body("Box", new Vector2(5f, 0f), "box", Root);
			// The box starts kinematic, so the reset must keep that state rather than make the box
			// dynamic.
			box.GetComponent<Rigidbody2D>().isKinematic = true;
			Host.Step(2);
			box.transform.position = Vector3.zero;
			Host.Step(2);
			// The glue has no Rigidbody2D of its own, and the reset leaves the box as it was
			// before it was held.
			Question.ResetQuestion();
			Assert.True(box.GetComponent<Rigidbody2D>().isKinematic);
			NoExceptions();
		}

		[Fact]
		public void Match3BreaksAGroupOfThreeAndTheResetTakesTheBrokenBallsAway()
		{
			GameObject ball = new GameObject("Ball");
			ball.AddComponent<Rigidbody2D>().gravityScale = 0f;
			ball.AddComponent<CircleCollider2D>().radius = 0.5f;
			GameObject contents = Scene.Child(ball, "Contents");
			contents.AddComponent<SpriteRenderer>();
			ball.AddComponent<Match3PuzzleElement>().Set("contents", contents).Set("effect", Scene.Child(ball, "Effect").AddComponent<ParticleSystem>());
			// The ball prefab is registered under the path the manager spawns from.
			Host.RegisterPrefab("Match3/Ball", ball);
			// Three red balls are emitted, one every 0.1 seconds, under Root.
			Scene.Child(Root, "Match3").AddComponent<Match3PuzzleManager>().Set("prefab", ball).Set("emissionRoot", Root.transform).Set("interval", 0.1f)
				.Set("emissionPool", new List<Match3Attribute> { Match3Attribute.Red, Match3Attribute.Red, Match3Attribute.Red })
				.Set("colorTable", new List<Match3ColorInfo> { new Match3ColorInfo { attribute = Match3Attribute.Red, color = Color.red } });
			System.Func<Match3PuzzleElement[]> balls = () => Object.FindObjectsOfType<Match3PuzzleElement>();
			// Once all three are out, the group of three is broken: each ball's "Contents" child
			// is hidden.
			Assert.True(Host.StepUntil(() => balls().Length == 3 && balls().All(b => !b.transform.Find("Contents").gameObject.activeSelf), 60));
			Question.ResetQuestion();
			Host.Step(1);
			// The reset removes every spawned ball, the broken ones included.
			Assert.Empty(balls());
			NoExceptions();
		}

		[Fact]
		public void ABombWithoutATintPushesAwayFromItsCentreObject()
		{
			GameObject bomb = new GameObject("Bomb");
			bomb.transform.position = new Vector3(-4f, 0f, 0f);
			GameObject centre = Scene.Child(bomb, "Centre");
			// The bomb is at x -4 and its centre child at local x 6, so the blast centre is at
			// world x 2.
			centre.transform.localPosition = new Vector3(6f, 0f, 0f);
			centre.AddComponent<CircleCollider2D>().isTrigger = true;
			centre.GetComponent<CircleCollider2D>().radius = 2f;
			BombObject blast = bomb.AddComponent<BombObject>();
			blast.power = 100f;
			blast.lifeTime = 1f;
			blast.maxSize = new Vector2(2f, 2f);
			blast.centerOffset = centre;
			blast.areaCollider = centre.GetComponent<Collider2D>();
			blast.bombCollision = new[] { (Collider2D)bomb.AddComponent<BoxCollider2D>() };
			blast.ignoreObjects = new GameObject[0];
			blast.ignoreTags = new string[0];
			// Default color settings, so there is no tint to apply.
			blast.colorSettings = new BombObject.ExplodeColorSettings();
			Rigidbody2D rock = Body("Rock", new Vector2(1f, 0f), parent: Root).GetComponent<Rigidbody2D>();
			Host.Step(2);

			blast.Ignite();
			Host.Step(3);
			// The rock at x 1 lies left of the centre at x 2, so the blast pushes it toward
			// negative x.
			Assert.True(rock.velocity.x < 0f);
			Question.ResetQuestion();
			Assert.False(blast.IsExploded);
			// The reset clears the exploded flag and disables the blast area collider.
			Assert.False(blast.areaCollider.enabled);
			NoExceptions();
		}

		[Fact]
		public void AFishSwimsOnlyWhileInTheWater()
		{
			Trigger("Water", Vector2.zero, Root).tag = "water";
			GameObject fish = Body("Fish", new Vector2(0f, 10f), parent: Root);
			// The fish swims only while touching an object tagged "water", at speed 60.
			fish.AddComponent<Q2Fish>().targetTag = "water";
			fish.GetComponent<Q2Fish>().speed = 60f;
			Rigidbody2D body = fish.GetComponent<Rigidbody2D>();
			fish.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.NotEqual(Vector2.zero, body.velocity);
			fish.transform.position = new Vector3(0f, 10f, 0f);
			Host.Step(2);
			// Back out of the water, its velocity is set to zero by hand and stays zero, so the
			// fish does not swim there.
			body.velocity = Vector2.zero;
			Host.Step(2);
			Assert.Equal(Vector2.zero, body.velocity);
		}

		[Fact]
		public void AUniteObjectJoinsABodilessWallAndTheResetReturnsItToTheRoot()
		{
			GameObject wall = Trigger("Wall", Vector2.zero);
			wall.tag = "wall";
			// A solid wall with no Rigidbody2D.
			wall.GetComponent<BoxCollider2D>().isTrigger = false;
			GameObject glue = Body("Glue", new Vector2(5f, 0f));
			glue.AddComponent<SpriteRenderer>();
			UniteObject unite = glue.AddComponent<UniteObject>();
			unite.targetTag = "wall";
			unite.isTrigger = true;
			Host.Step(2);
			glue.transform.position = new Vector3(0.5f, 0f, 0f);
			Host.Step(2);
			// Within 0.5 of the wall, the glue becomes the wall's child and its collider turns
			// into a trigger.
			Assert.Equal(wall.transform, glue.transform.parent);
			Assert.True(glue.GetComponent<BoxCollider2D>().isTrigger);

			Question.ResetQuestion();
			Assert.Null(glue.transform.parent);
			// The reset unparents the glue, returns it to its starting point (5, 0), and makes its
			// collider solid again.
			Assert.Equal(new Vector3(5f, 0f, 0f), glue.transform.position);
			Assert.False(glue.GetComponent<BoxCollider2D>().isTrigger);
			NoExceptions();
		}

		[Fact]
		public void APolygonOffsetCopiedAfterItsApplyStillStartsFromTheFirstOutline()
		{
			GameObject rock = new GameObject("Rock");
			rock.AddComponent<PolygonCollider2D>();
			PolygonCollider2DOffset offset = rock.AddComponent<PolygonCollider2DOffset>();
			offset.offset = new Vector2(1f, 0f);
			offset.scale = new Vector2(2f, 1f);
			// The offset (1, 0) and scale (2, 1) are applied once to the original's outline.
			offset.ApplyOffsetAndScale();
			GameObject copy = Object.Instantiate(rock);
			copy.GetComponent<PolygonCollider2DOffset>().ApplyOffsetAndScale();
			// The copy applies them again and still gets the same points. Apply starts from the
			// first outline kept with the component rather than from the already changed points.
			Assert.Equal(rock.GetComponent<PolygonCollider2D>().points, copy.GetComponent<PolygonCollider2D>().points);
		}

		[Fact]
		public void AnAdsorbingObjectHoldsABodysPartsAgainAfterTheReset()
		{
			GameObject magnet = Trigger("Magnet", Vector2.zero, Root);
			magnet.AddComponent<AdsorptionObjectOptimized>();
			GameObject iron = Body("Iron", new Vector2(5f, 0f), parent: Root);
			// The iron's own collider is removed, so it is held only through its "Part" child.
			Object.Destroy(iron.GetComponent<BoxCollider2D>());
			GameObject part = Scene.Child(iron, "Part");
			part.AddComponent<BoxCollider2D>();
			Host.Step(2);
			iron.transform.position = Vector3.zero;
			Host.Step(2);
			// Held, the part hangs two levels under the magnet, magnet then holder then part, not
			// directly under it.
			Assert.Equal(magnet.transform, part.transform.parent.parent);
			Question.ResetQuestion();
			iron.transform.position = new Vector3(5f, 0f, 0f);
			Host.Step(2);
			// After the reset the part is back under the iron.
			Assert.Equal(iron.transform, part.transform.parent);
			iron.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.Equal(magnet.transform, part.transform.parent.parent);
			// Holding it again leaves one child on the magnet, so the reset leaves no extra holder
			// behind.
			Assert.Equal(1, magnet.transform.childCount);
			NoExceptions();
		}
	}

	/// <summary>
	/// Each bridge adds its gimmick in game; the gimmick acts on the question's objects and the
	/// question's reset puts them back.
	/// </summary>
	public class BridgeTests : GimmickSceneTest
	{
		/// <summary>
		/// One row of the theory: the object whose Added component the bridge must add, the action
		/// that triggers the gimmick, how many frames to step after it, and the checks before and
		/// after the reset.
		/// </summary>
		private sealed class Case
		{
			public GameObject Host;
			public System.Type Added;
			public int Frames = 2;
			public System.Action Act = () => { };
			public System.Func<bool> Changed;
			public System.Func<bool> Restored;
		}

		/// <summary>
		/// Builds the scene for the named gimmick and returns its checks; an unknown name throws
		/// ArgumentException.
		/// </summary>
		private Case Build(string gimmick)
		{
			switch (gimmick)
			{
				case "auto scale":
				{
					GameObject go = Body("Balloon", Vector2.zero, parent: Root);
					go.AddComponent<AutoScaleBridge>().Set("data", new AutoScaleData { velocity = new Vector2(1f, 1f), maxScale = new Vector2(2f, 2f) });
					// At velocity 1 per axis, 120 frames are enough to reach the maximum scale of
					// 2 exactly. After the reset, the check allows a scale under 1.1.
					return new Case { Host = go, Added = typeof(AutoScale), Frames = 120, Changed = () => go.transform.localScale.x == 2f, Restored = () => go.transform.localScale.x < 1.1f };
				}
				case "mineralization":
				{
					GameObject stone = Trigger("Medusa", Vector2.zero, Root);
					stone.AddComponent<MineralizationBridge>().Set("stoneColor", Color.gray);
					GameObject hero = Body("Hero", new Vector2(5f, 0f), parent: Root);
					hero.AddComponent<SpriteRenderer>();
					// A hero touching the stone trigger becomes kinematic and gray. The reset
					// makes it dynamic and white again.
					return new Case { Host = stone, Added = typeof(Mineralization), Act = () => hero.transform.position = Vector3.zero,
						Changed = () => hero.GetComponent<Rigidbody2D>().isKinematic && hero.GetComponent<SpriteRenderer>().color == Color.gray,
						Restored = () => !hero.GetComponent<Rigidbody2D>().isKinematic && hero.GetComponent<SpriteRenderer>().color == Color.white };
				}
				case "touch on scale":
				{
					GameObject go = Body("Slime", Vector2.zero, parent: Root);
					// Touching "food" scales the slime. With scale 1, the checks expect its local
					// scale to go from 1 to 2 and back to 1 after the reset.
					go.AddComponent<TouchOnScaleBridge>().Set("data", new TouchOnScaleData { targetTagList = new[] { "food" }, scale = 1f, scaleTime = 0.5f });
					GameObject food = Body("Food", new Vector2(5f, 0f), "food", Root);
					return new Case { Host = go, Added = typeof(TouchOnScale), Frames = 60, Act = () => food.transform.position = Vector3.zero,
						Changed = () => go.transform.localScale.x == 2f, Restored = () => go.transform.localScale.x == 1f };
				}
				case "hp and damage":
				{
					// The hit points sit on a collider under the body.
					GameObject enemy = Body("Enemy", Vector2.zero, parent: Root);
					// The body's own collider is removed, so the hit points live on the "Shell"
					// collider child.
					Object.Destroy(enemy.GetComponent<BoxCollider2D>());
					GameObject go = Scene.Child(enemy, "Shell");
					go.AddComponent<BoxCollider2D>();
					AddHP(go, 10f).AddComponent<HPObjectQuestionElement>();
					GameObject spike = Body("Spike", new Vector2(5f, 0f), "question_root", Root);
					spike.AddComponent<DamageCollision>().Set("damage", 10f).Set("ignoreTags", new List<string>());
					HPObject hp = null;
					// The HPObject is read inside Act, after the bridge has added it. The 10-point
					// spike kills the 10-point shell, which disables its collider and clears the
					// element.
					return new Case { Host = go, Added = typeof(HPObject), Frames = 30,
						Act = () => { spike.transform.position = Vector3.zero; hp = go.GetComponent<HPObject>(); },
						Changed = () => go.GetComponent<QuestionElement>() != null && go.GetComponent<QuestionElement>().IsClear && hp.IsDead && hp.HP == 0f
							&& !go.GetComponent<BoxCollider2D>().enabled,
						Restored = () => !go.GetComponent<QuestionElement>().IsClear && !hp.IsDead && hp.HP == 10f && go.GetComponent<BoxCollider2D>().enabled
							&& !enemy.GetComponent<Rigidbody2D>().isKinematic };
				}
				case "dredge":
				{
					GameObject scoop = Body("Scoop", Vector2.zero, parent: Root);
					// Touching gold for 0.2 seconds dredges it, and with a required count of 0 the
					// element can clear from one dredge.
					scoop.AddComponent<DredgeBridge>().Set("data", new DredgeData { requireTime = 0.2f, targetTag = "gold" });
					scoop.AddComponent<DredgeQuestionElement>().requreCount = 0;
					GameObject gold = Body("Gold", new Vector2(5f, 0f), parent: Root);
					Object.Destroy(gold.GetComponent<BoxCollider2D>());
					GameObject nugget = Scene.Child(gold, "Nugget");
					nugget.tag = "gold";
					// The gold tag sits on the "Nugget" child, and dredging moves that child off
					// the gold and makes the gold kinematic.
					nugget.AddComponent<BoxCollider2D>();
					return new Case { Host = scoop, Added = typeof(Dredge), Frames = 30, Act = () => gold.transform.position = new Vector3(0.5f, 0f, 0f),
						Changed = () => scoop.GetComponent<QuestionElement>().IsClear && nugget.transform.parent != gold.transform && gold.GetComponent<Rigidbody2D>().isKinematic,
						Restored = () => !scoop.GetComponent<QuestionElement>().IsClear && nugget.transform.parent == gold.transform && !gold.GetComponent<Rigidbody2D>().isKinematic };
				}
				case "give dredge and renderer tint":
				{
					GameObject area = Trigger("Area", Vector2.zero, Root);
					// A spoon entering the area is given a Dredge and tinted red through its
					// renderer bridge. The reset takes the Dredge away and brings back white.
					area.AddComponent<GiveDredgeAreaBridge>().Set("data", new GiveDredgeAreaData { color = Color.red, targetTag = "spoon", dredgeData = new DredgeData { targetTag = "gold" } });
					GameObject spoon = Body("Spoon", new Vector2(5f, 0f), "spoon", Root);
					spoon.AddComponent<SpriteRenderer>();
					spoon.AddComponent<PhysicsObjectRendererBridge>().Set("color", Color.white);
					return new Case { Host = area, Added = typeof(GiveDredgeArea), Act = () => spoon.transform.position = Vector3.zero,
						Changed = () => spoon.GetComponent<Dredge>() != null && spoon.GetComponent<SpriteRenderer>().color == Color.red,
						Restored = () => spoon.GetComponent<Dredge>() == null && spoon.GetComponent<SpriteRenderer>().color == Color.white };
				}
				case "increase":
				{
					GameObject go = Body("Bun", Vector2.zero, parent: Root);
					go.AddComponent<IncreaseObjectBridge>();
					GameObject pen = Body("Stroke", new Vector2(5f, 0f), "draw_root", Root);
					// Counts IncreaseObjects other than the original. A draw_root stroke touching
					// the bun makes copies, and the reset removes them all.
					System.Func<int> buns = () => Object.FindObjectsOfType<IncreaseObject>().Count(i => i.gameObject != go);
					return new Case { Host = go, Added = typeof(IncreaseObject), Act = () => pen.transform.position = Vector3.zero, Changed = () => buns() > 0, Restored = () => buns() == 0 };
				}
				case "connection":
				{
					GameObject go = Body("Anchor", Vector2.zero, parent: Root);
					GameObject end = Body("Weight", new Vector2(1f, 0f), "question_root", Root);
					go.AddComponent<HingeJoint2D>().connectedBody = end.GetComponent<Rigidbody2D>();
					// The hinge breaks beyond a distance of 3. The weight moved from x 1 to x 4 is
					// 4 away, so the joint is disabled and the line width drops to 0.
					go.AddComponent<ObjectConnector>().data = new ObjectConnectionData { breakDistace = 3f };
					go.AddComponent<ObjectConnectionBridge>();
					go.AddComponent<ObjectConnectionQuestionElement>();
					return new Case { Host = go, Added = typeof(ObjectConnector), Act = () => end.transform.position = new Vector3(4f, 0f, 0f),
						Changed = () => go.GetComponent<QuestionElement>().IsClear && !go.GetComponent<HingeJoint2D>().enabled && go.GetComponent<LineRenderer>().startWidth == 0f,
						Restored = () => !go.GetComponent<QuestionElement>().IsClear && go.GetComponent<HingeJoint2D>().enabled && go.GetComponent<LineRenderer>().startWidth > 0f };
				}
				case "state change":
				{
					GameObject go = Body("Egg", new Vector2(5f, 0f), "question_root", Root);
					go.AddComponent<SpriteRenderer>();
					go.AddComponent<PhysicsObject>();
					go.AddComponent<PhysicsObjectRendererBridge>().Set("color", Color.white);
					// In the area tagged "pan", attribute and color move toward the target data at
					// rate 2. The egg ends at attribute 1 and yellow.
					StateChangeParam param = new StateChangeParam { trigger = StateChangeTrigger.Area, areaTag = "pan", velocity = new StateChangeParamVelocity { attribute = 2f, color = 2f, size = 0f, mass = 0f, gravityScale = 0f, wet = 0f },
						data = new StateChangeStateData { attribute = 1f, color = Color.yellow, scale = Vector2.one, mass = 1f } };
					// The element needs half of the question's physics objects at attribute 1.
					// With the egg and the shell there, the egg alone is that half.
					go.AddComponent<StateChangeManagerBridge>().Set("param", param).onChange = new UnityEngine.Events.UnityEvent();
					// Half of the question's physics objects must change: the egg, not the shell left aside.
					go.AddComponent<StateChangeQuestionElement>().Set("targetAttribute", 1).Set("ratio", 0.5f).Set("ignoreTarget", new List<PhysicsObject>());
					Body("Shell", new Vector2(-5f, 0f), parent: Root).AddComponent<PhysicsObject>();
					GameObject pan = Trigger("Pan", Vector2.zero, Root);
					pan.tag = "pan";
					return new Case { Host = go, Added = typeof(StateChangeManager), Frames = 60, Act = () => go.transform.position = Vector3.zero,
						Changed = () => go.GetComponent<StateChangeQuestionElement>().IsClear && go.GetComponent<PhysicsObject>().attribute == 1f && go.GetComponent<SpriteRenderer>().color == Color.yellow,
						Restored = () => !go.GetComponent<StateChangeQuestionElement>().IsClear && go.GetComponent<PhysicsObject>().attribute == 0f && go.GetComponent<SpriteRenderer>().color == Color.white };
				}
				case "temperature":
				{
					GameObject go = Body("Stove", Vector2.zero, parent: Root);
					go.AddComponent<PhysicsObject>();
					// The stove holds 100 degrees and conducts with factor 1. The pot starts at 0
					// and must pass 10 after contact, then return to 0 on reset.
					go.AddComponent<TemperatureObjectBridge>().Set("data", new TemperatureData { temperature = 100f, conduction = 1f, ratio = 1f });
					GameObject pot = Body("Pot", new Vector2(5f, 0f), "question_root", Root);
					pot.AddComponent<PhysicsObject>();
					pot.AddComponent<TemperatureObjectBridge>().Set("data", new TemperatureData { temperature = 0f, ratio = 1f });
					return new Case { Host = go, Added = typeof(TemperatureObject), Frames = 30, Act = () => pot.transform.position = Vector3.zero,
						Changed = () => pot.GetComponent<TemperatureObject>().temperature > 10f, Restored = () => pot.GetComponent<TemperatureObject>().temperature == 0f };
				}
				case "viscosity":
				{
					GameObject go = Body("Natto", Vector2.zero, parent: Root);
					go.AddComponent<ViscosityObjectBridge>().Set("data", new ViscosityData { ignoreTags = new string[0] });
					GameObject bean = Body("Bean", new Vector2(5f, 0f), "question_root", Root);
					// A bean within 0.5 gets a spring joint from the natto, and the reset removes
					// the joint.
					return new Case { Host = go, Added = typeof(ViscosityObject), Act = () => bean.transform.position = new Vector3(0.5f, 0f, 0f),
						Changed = () => go.GetComponent<SpringJoint2D>() != null && go.GetComponent<SpringJoint2D>().connectedBody == bean.GetComponent<Rigidbody2D>(),
						Restored = () => go.GetComponent<SpringJoint2D>() == null };
				}
				case "water cut":
				{
					GameObject go = Body("Hose", Vector2.zero, parent: Root);
					go.AddComponent<PhysicsObject>().wet = 1f;
					GameObject drop = new GameObject("Drop");
					drop.SetActive(false);
					drop.AddComponent<Rigidbody2D>();
					drop.AddComponent<CircleCollider2D>();
					// The drop template is inactive. OnAction is called directly and emits 4 drops
					// at 0.1-second intervals.
					WaterCutEffectorBridge bridge = go.AddComponent<WaterCutEffectorBridge>().Set("data", new WaterCutEffectorData { particle = drop, emitCount = 4, interval = 0.1f });
					// Counts every Rigidbody2D whose name starts with "Drop", which covers the
					// copies too.
					System.Func<int> drops = () => Object.FindObjectsOfType<Rigidbody2D>().Count(b => b.name.StartsWith("Drop"));
					return new Case { Host = go, Added = typeof(WaterCutEffector), Act = bridge.OnAction, Changed = () => drops() >= 4, Restored = () => drops() == 0 };
				}
				case "masked water":
				{
					GameObject cup = Body("Cup", Vector2.zero, "question_root", Root);
					GameObject water = Scene.Child(cup, "Water");
					BuoyancyEffector2D effector = water.AddComponent<BuoyancyEffector2D>();
					// Water in a cup 2 high with its surface at 1 and density 2. Tilting the cup
					// 45 degrees lowers the water below 0 and reduces the density; the reset
					// brings back 1 and 2.
					cup.AddComponent<MaskedWaterArea>().Set("area", water).Set("height", 2f).Set("surface", 1f).Set("effector", effector).Set("effectDensity", 2f);
					cup.AddComponent<MaskedWaterAreaBridge>();
					return new Case { Host = cup, Added = typeof(MaskedWaterArea), Act = () => cup.transform.eulerAngles = new Vector3(0f, 0f, 45f),
						Changed = () => water.transform.position.y < 0f && effector.density < 2f, Restored = () => water.transform.position.y == 1f && effector.density == 2f };
				}
				case "adhesive":
				{
					GameObject spot = new GameObject("GlueSpot");
					spot.AddComponent<BoxCollider2D>().isTrigger = true;
					spot.AddComponent<SpriteRenderer>();
					GameObject glue = new GameObject("Glue");
					glue.AddComponent<CircleCollider2D>().isTrigger = true;
					// Both prefabs are registered under the paths the adhesive area spawns them
					// from.
					Host.RegisterPrefab("Glue/Spot", spot);
					Host.RegisterPrefab("Glue/Glue", glue);
					GameObject pot = Body("Pot", new Vector2(-5f, 0f), parent: Root);
					pot.GetComponent<BoxCollider2D>().isTrigger = true;
					pot.AddComponent<AdhesiveAreaBridge>().Set("data", new AdhesiveData { adhereTime = 0.2f, ignoreTagList = new string[0], adherePrefab = glue, areaPrefab = spot });
					GameObject stick = Body("Stick", new Vector2(0f, 3f), "question_root", Root);
					GameObject handle = Scene.Child(stick, "Handle");
					handle.tag = "stick";
					handle.AddComponent<BoxCollider2D>();
					GameObject tip = Scene.Child(stick, "Tip");
					tip.transform.localPosition = new Vector3(0f, -1f, 0f);
					tip.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
					// The tip carries the dispatcher and the handle carries the "stick" tag. With
					// the stick's own collider removed, only these children touch.
					tip.AddComponent<AdhesiveDispatcher>();
					Object.Destroy(stick.GetComponent<BoxCollider2D>());
					GameObject box = Body("Box", new Vector2(5f, 0f), "box", Root);
					box.AddComponent<AdhesiveQuestionElement>().Set("targetTag", "stick");
					return new Case { Host = pot, Added = typeof(AdhesiveArea), Frames = 30,
						Act = () =>
						{
							// The stick is first dipped into the pot, at x -5, to pick up glue,
							// then carried onto the box at x 5 after two frames.
							stick.transform.position = new Vector3(-5f, 1f, 0f);
							Host.Step(2);
							stick.transform.position = new Vector3(5f, 1f, 0f);
						},
						Changed = () => box.GetComponent<QuestionElement>().IsClear && handle.transform.parent != stick.transform && handle.GetComponentInParent<Adhesive>() != null,
						Restored = () => !box.GetComponent<QuestionElement>().IsClear && handle.transform.parent == stick.transform && tip.transform.childCount == 0 && box.transform.childCount == 0 };
				}
			}
			throw new System.ArgumentException(gimmick);
		}

		[Theory]
		[InlineData("auto scale")]
		[InlineData("mineralization")]
		[InlineData("touch on scale")]
		[InlineData("hp and damage")]
		[InlineData("dredge")]
		[InlineData("give dredge and renderer tint")]
		[InlineData("increase")]
		[InlineData("connection")]
		[InlineData("state change")]
		[InlineData("temperature")]
		[InlineData("viscosity")]
		[InlineData("water cut")]
		[InlineData("masked water")]
		[InlineData("adhesive")]
		public void TheBridgeAddsItsGimmickAndTheResetPutsItBack(string gimmick)
		{
			// After the case is built, 20 frames let the bridge add its gimmick. The action then
			// runs, the case's frames are stepped, and one frame after the reset the restored
			// state is checked.
			Case c = Build(gimmick);
			Host.Step(20);
			Assert.NotNull(c.Host.GetComponent(c.Added));
			c.Act();
			Host.Step(c.Frames);
			Assert.True(c.Changed());
			Question.ResetQuestion();
			Host.Step(1);
			Assert.True(c.Restored());
			NoExceptions();
		}

		[Fact]
		public void StoneTurnsABodyWhosePartHoldsTwoCollidersAndTheResetTurnsItBack()
		{
			GameObject stone = Trigger("Medusa", Vector2.zero, Root);
			stone.AddComponent<MineralizationBridge>().Set("stoneColor", Color.gray);
			GameObject hero = Body("Hero", new Vector2(5f, 0f), parent: Root);
			GameObject shield = Scene.Child(hero, "Shield");
			// The shield holds two colliders on one object, and its renderer must still turn gray
			// once and back to white.
			shield.AddComponent<BoxCollider2D>();
			shield.AddComponent<CircleCollider2D>();
			shield.AddComponent<SpriteRenderer>();
			Host.Step(2);
			hero.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.True(hero.GetComponent<Rigidbody2D>().isKinematic);
			Assert.Equal(Color.gray, shield.GetComponent<SpriteRenderer>().color);
			Question.ResetQuestion();
			Host.Step(1);
			Assert.False(hero.GetComponent<Rigidbody2D>().isKinematic);
			Assert.Equal(Color.white, shield.GetComponent<SpriteRenderer>().color);
			NoExceptions();
		}

		[Fact]
		public void ACopyOfAnIncreasingObjectRelaysEachColliderOnce()
		{
			GameObject bun = Body("Bun", Vector2.zero, parent: Root);
			bun.AddComponent<IncreaseObjectBridge>();
			GameObject pen = Body("Stroke", new Vector2(5f, 0f), "draw_root", Root);
			Host.Step(20);
			pen.transform.position = Vector3.zero;
			Host.Step(2);
			IncreaseObject copy = Object.FindObjectsOfType<IncreaseObject>().First(i => i.gameObject != bun);
			// A copy made from an increasing object carries one IncreaseCollision, not one extra
			// for each collider relayed.
			Assert.Single(copy.GetComponents<IncreaseCollision>());
			NoExceptions();
		}

		[Fact]
		public void ADredgeGivenAgainAfterTheResetRelaysEachColliderOnce()
		{
			GameObject area = Trigger("Area", Vector2.zero, Root);
			area.AddComponent<GiveDredgeAreaBridge>().Set("data", new GiveDredgeAreaData { color = Color.red, targetTag = "spoon", dredgeData = new DredgeData { targetTag = "gold" } });
			GameObject spoon = Body("Spoon", new Vector2(5f, 0f), "spoon", Root);
			spoon.AddComponent<SpriteRenderer>();
			spoon.AddComponent<PhysicsObjectRendererBridge>().Set("color", Color.white);
			Host.Step(2);
			spoon.transform.position = Vector3.zero;
			Host.Step(2);
			Question.ResetQuestion();
			spoon.transform.position = new Vector3(5f, 0f, 0f);
			Host.Step(2);
			spoon.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.NotNull(spoon.GetComponent<Dredge>());
			// Given again after the reset, the spoon has one DredgeCollision rather than a second
			// one added on top.
			Assert.Single(spoon.GetComponents<DredgeCollision>());
			NoExceptions();
		}

		[Fact]
		public void AStickyObjectConnectsToABodyOnARootObject()
		{
			GameObject go = Body("Natto", Vector2.zero, parent: Root);
			go.AddComponent<ViscosityObjectBridge>().Set("data", new ViscosityData { ignoreTags = new string[0] });
			// The bean is a root object with no parent, and the spring joint still connects to it.
			GameObject bean = Body("Bean", new Vector2(5f, 0f), "question_root");
			Host.Step(2);
			bean.transform.position = new Vector3(0.5f, 0f, 0f);
			Host.Step(2);
			Assert.Equal(bean.GetComponent<Rigidbody2D>(), go.GetComponent<SpringJoint2D>().connectedBody);
			NoExceptions();
		}

		[Fact]
		public void StateChangesOnEnteringAnyAreaWhenNoAreaTagIsGiven()
		{
			GameObject go = Body("Egg", new Vector2(5f, 0f), "question_root", Root);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<PhysicsObject>();
			go.AddComponent<PhysicsObjectRendererBridge>().Set("color", Color.white);
			// With an empty area tag and the Or condition, entering any area, here the untagged
			// "Pan", changes the state.
			StateChangeParam param = new StateChangeParam { trigger = StateChangeTrigger.Area, condition = StateChangeParam.TriggerCondition.Or, areaTag = "",
				velocity = new StateChangeParamVelocity { attribute = 2f }, data = new StateChangeStateData { attribute = 1f, color = Color.yellow, scale = Vector2.one, mass = 1f } };
			go.AddComponent<StateChangeManagerBridge>().Set("param", param).onChange = new UnityEngine.Events.UnityEvent();
			Trigger("Pan", Vector2.zero, Root);
			Host.Step(2);
			Assert.Equal(0f, go.GetComponent<PhysicsObject>().attribute);
			go.transform.position = Vector3.zero;
			Host.Step(60);
			Assert.Equal(1f, go.GetComponent<PhysicsObject>().attribute);
			NoExceptions();
		}

		[Fact]
		public void AGlueSticksARootBodyAgainAfterItsReset()
		{
			GameObject stick = Scene.Child(Root, "Stick");
			stick.AddComponent<Rigidbody2D>().gravityScale = 0f;
			GameObject glue = Scene.Child(stick, "Glue");
			glue.AddComponent<CircleCollider2D>().isTrigger = true;
			Adhesive adhesive = glue.AddComponent<Adhesive>();
			// Init is called directly on a glue with no bridge. The box is untagged, so the
			// "ignored" tag does not skip it.
			adhesive.Init(new AdhesiveData { adhereTime = 0.1f, ignoreTagList = new[] { "ignored" } });
			GameObject box = Body("Box", new Vector2(5f, 0f), "box");
			Host.Step(2);
			box.transform.position = new Vector3(0.5f, 0f, 0f);
			Assert.True(Host.StepUntil(() => box.transform.parent == glue.transform, 30));
			adhesive.OnReset();
			Host.Step(1);
			Assert.Null(box.transform.parent);
			// After OnReset unparents the box, the glue sticks the root body again within 30
			// frames.
			Assert.True(Host.StepUntil(() => box.transform.parent == glue.transform, 30));
			NoExceptions();
		}
	}
}
