/*
 * Exercises the dialog managers and input blocking through simulated key presses, taps and pointer
 * events. Each test boots either just the managers or the whole app through Screens, builds the
 * buttons or dialogs it needs, and steps frames. Closing animations are given about 15 or 16
 * frames before their results are checked. Most tests end with Screens.NoErrors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class DialogAndInputTests : EngineTest
	{
		[Fact]
		public void TheQuitDialogAnswersNoThenYesToTheTitle()
		{
			Screens.Managers();
			// The title view must be active for Escape to bring up the quit dialog.
			Player.Prefabs.TitleView("TitleView").SetActive(true);
			DialogManager dialogs = DialogManager.Instance;
			Host.Step();

			Host.PressKey(KeyCode.Escape);
			CommonDialog dialog = Object.FindObjectOfType<CommonDialog>();
			Assert.True(dialogs.HasActiveDialog);
			// The quit dialog's text is read from its "Text" child.
			Assert.Equal("アプリを終了しますか？", dialog.transform.Find("Text").GetComponent<Text>().text);
			// Escape again closes the open dialog (a no) and opens no second one.
			Host.PressKey(KeyCode.Escape);
			// The second Escape leaves exactly one dialog in the scene.
			Assert.Single(Object.FindObjectsOfType<CommonDialog>());
			// The 16 frames let the closing dialog finish and leave the scene, and the "BG"
			// backdrop hide.
			Host.Step(16);
			Assert.False(dialogs.HasActiveDialog);
			Assert.Null(Object.FindObjectOfType<CommonDialog>());
			Assert.False(dialogs.transform.Find("BG").gameObject.activeSelf);
			Assert.False(Host.QuitRequested);

			Host.PressKey(KeyCode.Escape);
			Screens.Press("NO");
			Host.Step(16);
			Assert.False(Host.QuitRequested);
			Host.PressKey(KeyCode.Escape);
			Screens.Press("YES");
			// YES does not quit at once; the quit request shows only after the dialog's closing
			// frames.
			Assert.False(Host.QuitRequested);
			Host.Step(16);
			Assert.True(Host.QuitRequested);
			Screens.NoErrors();
		}

		[Fact]
		public void TheUtilityOpensOneCommonDialogAtATimeAndHidingItLetsTheNextOpen()
		{
			Screens.Booted();
			// The utility's dialog prefab: a text and two buttons.
			GameObject prefab = new GameObject("UtilityDialog");
			// The template is kept inactive so that it runs no scripts itself, and only copies
			// made from it do.
			prefab.SetActive(false);
			// Set wires each serialized field by its name, as the prefab would hold it.
			prefab.AddComponent<DialogScript>().Set("m_Text", Scene.Child(prefab, "Text").AddComponent<TextMesh>())
				.Set("m_YesButton", Scene.Child(prefab, "Yes").AddComponent<ButtonScript>()).Set("m_NoButton", Scene.Child(prefab, "No").AddComponent<ButtonScript>());
			// Registered under the path the utility loads its common dialog from.
			Host.RegisterPrefab("UI/CommonDialog", prefab);
			UtilityManagerScript utility = UtilityManagerScript.Instance;

			utility.ShowCommonDialog("A", 0f, "OK", () => { }, InputManagerScript.NORMAL_LAYER);
			// While the dialog opened by ShowCommonDialog is up, CreateCommonDialogCanvas opens no
			// CommonDialogScript.
			utility.CreateCommonDialogCanvas("B", "OK", () => { });
			Host.Step();
			Assert.Null(Object.FindObjectOfType<CommonDialogScript>());
			// Hiding removes the first dialog's DialogScript within a frame.
			utility.HideCommonDialog();
			Host.Step();
			Assert.Null(Object.FindObjectOfType<DialogScript>());

			utility.CreateCommonDialogCanvas("C", "OK", () => { });
			// Dialog C is created and hidden in the same frame. The later request for D still
			// opens, and it shows "D".
			utility.HideCommonDialog();
			Host.Step();
			utility.CreateCommonDialogCanvas("D", "OK", () => { });
			Host.Step();
			Assert.Equal("D", Object.FindObjectOfType<CommonDialogScript>().transform.Find("Text").GetComponent<Text>().text);
		}

		[Fact]
		public void InputBlocksCountAndHoldBothButtonPaths()
		{
			Screens.Booted();
			InputManagerScript input = InputManagerScript.Instance;
			// Counts presses reaching each button path: the uGUI button and the tagged sprite
			// button.
			int uiPresses = 0, spritePresses = 0;
			Player.Prefabs.UI<Button>(null, "UIButton").onClick.AddListener(() => uiPresses++);
			GameObject sprite = new GameObject("SpriteButton");
			sprite.tag = "button";
			// The sprite button sits on the layer named by NORMAL_LAYER, which the input manager's
			// taps reach.
			sprite.layer = LayerMask.NameToLayer(InputManagerScript.NORMAL_LAYER);
			sprite.AddComponent<BoxCollider2D>();
			ButtonScript button = sprite.AddComponent<ButtonScript>();
			// EVENT_CALLBACK_FUNC makes the sprite button call its Callback when pressed.
			button.m_ButtonLabel = ButtonScript.ButtonLabel.EVENT_CALLBACK_FUNC;
			button.Callback = () => spritePresses++;
			Host.Step();

			input.ChangeInvalidMode(true);
			input.ChangeInvalidMode(true);
			// Blocks are counted. Two blocks and one release leave input still blocked for both
			// the uGUI button and the sprite tap.
			input.ChangeInvalidMode(false);
			Assert.False(Host.PressButton("UIButton"));
			Host.Tap(new Vector2(320, 568));
			Assert.Equal(0, spritePresses);

			input.ChangeInvalidMode(false);
			// The first release here ends the block, and the extra release does not push the count
			// below zero. A single block afterwards therefore stops presses again.
			input.ChangeInvalidMode(false);
			Assert.True(Host.PressButton("UIButton"));
			// With input open, this tap point reaches the sprite button at the origin.
			Host.Tap(new Vector2(320, 568));
			Assert.Equal(1, uiPresses);
			Assert.Equal(1, spritePresses);
			input.ChangeInvalidMode(true);
			Assert.False(Host.PressButton("UIButton"));

			// A toggle's release dropped by a block: the next press on a plain button is still a
			// plain button's.
			input.ChangeInvalidMode(false);
			GameObject toggle = new GameObject("Toggle");
			toggle.tag = "toggle_button";
			toggle.layer = sprite.layer;
			toggle.transform.position = new Vector3(2f, 0f, 0f);
			toggle.AddComponent<BoxCollider2D>();
			// The toggle takes three sprite renderers: its own and two on separate objects.
			toggle.AddComponent<ToggleButtonScript>().m_SpriteRenderers = new[] { toggle.AddComponent<SpriteRenderer>(), new GameObject("Icon").AddComponent<SpriteRenderer>(), new GameObject("Moji").AddComponent<SpriteRenderer>() };
			Host.Step();
			// The toggle is pressed at its own screen point, which the main camera computes from
			// its world position.
			Vector2 atToggle = Camera.main.WorldToScreenPoint(toggle.transform.position);
			Host.PointerDown(atToggle);
			Host.Step();
			input.ChangeInvalidMode(true);
			// The release happens while input is blocked and so is dropped.
			Host.PointerUp(atToggle);
			Host.Step();
			input.ChangeInvalidMode(false);
			Host.Tap(new Vector2(320, 568));
			// The tap after unblocking counts as a plain sprite button press, taking the count
			// from 1 to 2.
			Assert.Equal(2, spritePresses);
			Screens.NoErrors();
		}

		[Fact]
		public void ADialogButtonTappedTwiceActsOnce()
		{
			Screens.Booted();
			int oks = 0;
			UtilityManagerScript.Instance.CreateCommonDialogCanvas("text", "OK", () => oks++);
			Host.Step();
			Assert.True(Host.PressButton("OK"));
			// Both presses reach the OK button, yet the callback runs once and the dialog closes
			// after 15 frames.
			Assert.True(Host.PressButton("OK"));
			Host.Step(15);
			Assert.Equal(1, oks);
			Assert.Null(Object.FindObjectOfType<CommonDialogScript>());
			Screens.NoErrors();
		}

		[Fact]
		public void APressedFrontButtonComesBeforeItsSiblings()
		{
			Screens.Managers();
			// "Front" and "Beside" are siblings under Window/Row, with Front created first at
			// index 0.
			GameObject row = Player.Prefabs.UI(Player.Prefabs.UI(null, "Window"), "Row");
			uGUIOnPressFrontButton front = Player.Prefabs.UI<uGUIOnPressFrontButton>(row, "Front");
			Player.Prefabs.UI(row, "Beside");
			Host.Step();
			Assert.True(Host.PressButton("Front"));
			// Pressing Front moves it to index 1, after Beside, which is the last place among the
			// two siblings.
			Assert.Equal(1, front.transform.GetSiblingIndex());
			Screens.NoErrors();
		}

		[Fact]
		public void ATouchReachesItsNodeAndTheQuestionButtonFires()
		{
			Screens.Managers();
			new GameObject("TouchEventManager").AddComponent<TouchEventManager>();
			GameObject go = new GameObject("QuestionButton");
			// The button is kept inactive until its sprites and event are wired, so its setup sees
			// them when it is activated.
			go.SetActive(false);
			// The button sits on "QuestionLayer", where the TouchEventManager looks for touch
			// targets.
			go.layer = LayerMask.NameToLayer("QuestionLayer");
			Sprite normal = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100f), pressed = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100f);
			int fired = 0;
			UnityEngine.Events.UnityEvent onPressed = new UnityEngine.Events.UnityEvent();
			onPressed.AddListener(() => fired++);
			go.AddComponent<QuestionUIButton>().Set("normal", normal).Set("pressed", pressed).Set("onPressed", onPressed);
			go.SetActive(true);
			Host.Step();

			// Pressing shows the pressed sprite without firing; only the release fires the event
			// and brings back the normal sprite.
			Host.PointerDown(new Vector2(320, 568));
			Host.Step();
			Assert.Same(pressed, go.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(0, fired);
			Host.PointerUp(new Vector2(320, 568));
			Host.Step();
			Assert.Same(normal, go.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(1, fired);

			// A touch beside it reaches no node.
			Host.Tap(new Vector2(40, 40));
			Assert.Equal(1, fired);
			Screens.NoErrors();
		}
	}
}
