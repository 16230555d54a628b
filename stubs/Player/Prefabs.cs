// Stand-in for the Unity player: the prefabs that the screens load, built in code as the prefab
// files hold them (the game's real classes, bare, wired as their serialized fields and the
// inspector's button events need; the art is blank). The tests build their screens from these.
using System;
using System.Linq;
using System.Reflection;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
	public static class Prefabs
	{
		/// <summary>A plain child object.</summary>
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>A UI object (with a RectTransform).</summary>
		public static GameObject UI(GameObject parent, string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go;
		}

		public static T UI<T>(GameObject parent, string name) where T : Component
		{
			return UI(parent, name).AddComponent<T>();
		}

		/// <summary>A prefab's root, built inactive so that nothing runs on the asset itself.</summary>
		public static GameObject Root(string name)
		{
			GameObject go = UI(null, name);
			go.SetActive(false);
			return go;
		}

		public static GameObject Prefab(string path, GameObject go)
		{
			Host.RegisterPrefab(path, go);
			go.SetActive(true);
			return go;
		}

		/// <summary>A button whose onClick calls a handler, as the inspector wires it.</summary>
		public static Button Button(GameObject parent, string name, params UnityAction[] calls)
		{
			Button button = UI<Button>(parent, name);
			foreach (UnityAction call in calls) Host.AddPersistentListener(button.onClick, call);
			return button;
		}

		/// <summary>A button whose onClick calls a handler with the argument the inspector gives it.</summary>
		public static Button Button<T>(GameObject parent, string name, UnityAction<T> call, T argument)
		{
			return AddButton(UI(parent, name), call, argument);
		}

		/// <summary>A button on an object already built.</summary>
		public static Button AddButton<T>(GameObject go, UnityAction<T> call, T argument)
		{
			Button button = go.AddComponent<Button>();
			Host.AddPersistentListener(button.onClick, call, argument);
			return button;
		}

		/// <summary>Every prefab that the screens load, under the paths that SystemAssets and the composition name.</summary>
		public static void Register()
		{
			Prefab("Prefab/TitleView", TitleView("TitleView"));
			Prefab("Dialog/CommonDialog", CommonDialog());
			Prefab("UI/CommonDialogCanvas", CommonDialogCanvas());
			Prefab("UI/Indicator", Root("Indicator"));
			Prefab("UI/IndicatorSmall", Root("IndicatorSmall"));
			Prefab("UI/HintDialogCanvas", HintDialogCanvas());
			QuestionSelectPrefabs();
			StageSelectPrefabs();
			ShopPrefabs();
			Questions();
		}

		/// <summary>The title view: a tap on the screen, the menu and its cache-clear dialogs.</summary>
		public static GameObject TitleView(string name)
		{
			GameObject view = UI(null, name);
			view.SetActive(false);
			TitleView title = view.AddComponent<TitleView>();
			GameObject dialogs = UI(view, "Dialogs");
			TitleViewDialog[] list = Enumerable.Range(0, 3).Select(i =>
			{
				GameObject d = UI(dialogs, "Dialog" + i);
				d.AddComponent<Animator>();
				d.SetActive(false);
				return d.AddComponent<TitleViewDialog>();
			}).ToArray();
			// Menu, cache-clear confirm, cache-cleared notice.
			Button(list[0].gameObject, "CacheClearButton", title.OnPressCacheClear);
			Button(list[0].gameObject, "MenuCloseButton", title.OnPressMenuClose);
			Button(list[1].gameObject, "CacheClearYesButton", title.OnPressCacheClearConfirmed);
			Button(list[1].gameObject, "CacheClearNoButton", title.OnPressCacheClearCansel);
			Button(list[2].gameObject, "CacheClearedCloseButton", title.OnPressMenuClose);
			GameObject bg = UI(dialogs, "BG");
			bg.SetActive(false);
			GameObject soundGo = UI(view, "Sound");
			soundGo.AddComponent<Animator>();
			TitleSoundController sound = soundGo.AddComponent<TitleSoundController>()
				.Wire("bgm", Resources.Load<AudioClip>("Audio/bgm_title"))
				.Wire("source", soundGo.AddComponent<AudioSource>());
			Animator titleAnimator = UI<Animator>(view, "Title");
			titleAnimator.Play("Anim");
			title.Wire("dialogManager", dialogs.AddComponent<TitleViewDialogManager>().Wire("dialogList", list).Wire("background", bg))
				.Wire("buttonSE", Resources.Load<AudioClip>("Audio/se_title"))
				.Wire("audioSource", view.AddComponent<AudioSource>())
				.Wire("titleAnimator", titleAnimator)
				.Wire("sound", sound);
			Button(view, "TitleScreen", title.OnPressScreen);
			Button(view, "MenuButton", title.OnPressMenu);
			return view;
		}

		/// <summary>The yes/no dialog that DialogManager opens.</summary>
		private static GameObject CommonDialog()
		{
			GameObject prefab = Root("CommonDialog");
			CommonDialog dialog = prefab.AddComponent<CommonDialog>();
			GameObject yes = Button(prefab, "YES", dialog.OnPressYES).gameObject, no = Button(prefab, "NO", dialog.OnPressNO).gameObject;
			UI<Text>(yes, "Label");
			UI<Text>(no, "Label");
			dialog.Wire("textArea", UI<Text>(prefab, "Text")).Wire("buttonYES", yes).Wire("buttonNO", no);
			return prefab;
		}

		/// <summary>The common dialog canvas: one OK button or a left and a right one.</summary>
		private static GameObject CommonDialogCanvas()
		{
			GameObject dialog = Root("CommonDialogCanvas");
			CommonDialogScript script = dialog.AddComponent<CommonDialogScript>();
			GameObject buttons = UI(dialog, "Buttons");
			GameObject ok = Button<string>(dialog, "OK", script.OnClickButton, "ok").gameObject;
			GameObject left = Button<string>(buttons, "Left", script.OnClickButton, "left").gameObject;
			GameObject right = Button<string>(buttons, "Right", script.OnClickButton, "right").gameObject;
			script.Wire("m_AnimController", dialog.AddComponent<Animator>()).Wire("m_DialogText", UI<Text>(dialog, "Text"))
				.Wire("m_ButtonRoot", buttons).Wire("m_ButtonOKObject", ok).Wire("m_ButtonOKText", UI<Text>(ok, "Label"))
				.Wire("m_ButtonLeftText", UI<Text>(left, "Label")).Wire("m_ButtonRightText", UI<Text>(right, "Label"))
				.Wire("m_CautionIcon", UI(dialog, "Caution")).Wire("m_ScrollView", UI<RectTransform>(dialog, "Scroll"));
			return dialog;
		}

		/// <summary>The hint dialog canvas: how to play, in pictures, with yes and no.</summary>
		private static GameObject HintDialogCanvas()
		{
			GameObject canvas = Root("HintDialogCanvas");
			GameObject window = UI(canvas, "Window");
			HintMovieDialogScript script = window.AddComponent<HintMovieDialogScript>()
				.Wire("m_HintImage", UI<Image>(window, "HintImage")).Wire("m_AnimatorScript", window.AddComponent<Animator>())
				.Wire("m_DialogTitle", UI<Text>(window, "Title")).Wire("m_DialogTopMsg", UI<Text>(window, "TopMessage"))
				.Wire("m_DialogBotMsg", UI<Text>(window, "BottomMessage"));
			Button<string>(window, "HintYesButton", script.OnButtonClick, "yes");
			Button<string>(window, "HintNoButton", script.OnButtonClick, "no");
			return canvas;
		}

		/// <summary>A header's shop icon, badge and streaming button, each a button on its header's OnClick.</summary>
		private static void Header(Component header, UnityAction<string> onClick, params string[] buttons)
		{
			GameObject canvas = header.gameObject;
			GameObject badge = UI(canvas, "Badge");
			UI<Text>(badge, "Text");
			header.Wire("m_ShopIcon", AddButton(UI(canvas, "Shop"), onClick, "shop").gameObject)
				.Wire("m_BadgeIcon", badge)
				.Wire("m_MirrativButton", AddButton(UI(canvas, "Mirrativ"), onClick, "mirrativ").gameObject);
			foreach (string param in buttons) Button(canvas, param == "pp" ? "PrivacyPolicy" : char.ToUpper(param[0]) + param.Substring(1), onClick, param);
		}

		private static void QuestionSelectPrefabs()
		{
			GameObject canvas = Root("QuestionSelect_Canvas");
			QuestionSelectHeaderButtonScript header = canvas.AddComponent<QuestionSelectHeaderButtonScript>();
			Header(header, header.OnClick, "back", "menu", "pp");
			header.Wire("m_HeaderMaskObject", UI(canvas, "HeaderMask"));
			GameObject background = UI(canvas, "Background");
			BackGroundControllerScript bgScript = background.AddComponent<BackGroundControllerScript>();
			bgScript.m_Front = UI<Image>(background, "Front");
			bgScript.m_Back = UI<Image>(background, "Back");
			bgScript.m_FrontBlackBGScript = UI<QuestionBigBGControllerScript>(background, "FrontSquares").Wire("m_BlackSquares", new Image[0]);
			bgScript.m_BackBlackBGScript = UI<QuestionBigBGControllerScript>(background, "BackSquares").Wire("m_BlackSquares", new Image[0]);
			GameObject root = UI(canvas, "Root");
			UI(root, "TutorialArrow");
			UI(root, "ConnectViewText");
			GameObject headerBG = UI(root, "HeaderBG");
			GameObject labels = UI(headerBG, "ScrollStageName");
			labels.AddComponent<QuestionSelectLabelScrollScript>().Wire("m_LabelItems", Enumerable.Range(0, 4).Select(i => UI(labels, "Label" + i)).ToList());
			GameObject scroll = UI(UI(UI(headerBG, "Root"), "Mask"), "ScrollView");
			GameObject content = UI(scroll, "Content");
			content.transform.localPosition = new Vector3(0f, QuestionCustomScrollRect.DEFAULT_VIEW_POS_Y, 0f);
			QuestionCustomScrollRect scrollRect = scroll.AddComponent<QuestionCustomScrollRect>();
			scrollRect.content = (RectTransform)content.transform;
			content.AddComponent<ItemControllerInfinite>();
			canvas.AddComponent<ArrowColorController>()
				.Wire("m_ArrowTop", Button(canvas, "ArrowTop", scrollRect.OnPressScrollTop).gameObject.AddComponent<Image>())
				.Wire("m_ArrowBottom", Button(canvas, "ArrowBottom", scrollRect.OnPressScrollBottom).gameObject.AddComponent<Image>());
			CustomToglleButtonScript viewMode = UI<CustomToglleButtonScript>(canvas, "ViewModeToggle");
			viewMode.targetGraphic = viewMode.gameObject.AddComponent<Image>();
			Host.AddPersistentListener(viewMode.onValueChanged, viewMode.OnValueChange);
			Prefab("UI/QuestionSelect_Canvas", canvas);

			GameObject page = Root("QuestionSelect_ItemManager");
			page.AddComponent<QuestionManageItemScript>();
			Prefab("UI/QuestionSelect_ItemManager", page);

			GameObject unlock = Root("QuestionSelect_UnlockItem");
			QuestionUnlockListScript unlockList = unlock.AddComponent<QuestionUnlockListScript>();
			GameObject appear = Button(unlock, "NewQuestionAppear", unlockList.OnClickNewQuestionAppear).gameObject;
			appear.AddComponent<Animator>();
			appear.SetActive(false);
			unlockList.Wire("m_LatterText", UI(unlock, "LatterText"))
				.Wire("m_LatterTextBG", UI<Image>(unlock, "LatterTextBG").gameObject)
				.Wire("m_NewQuestionAppearObject", appear)
				.Wire("m_ClipBG", UI<Image>(unlock, "ClipBG"))
				.Wire("m_PrevBlackBG", UI(unlock, "PrevBlackBG"));
			Prefab("UI/QuestionSelect_UnlockItem", unlock);

			GameObject locked = Root("QuestionSelect_LockItem");
			locked.AddComponent<Animator>();
			QuestionLockListScript lockList = locked.AddComponent<QuestionLockListScript>();
			GameObject lockedAppear = Button(locked, "NewQuestionAppear", lockList.OnClickNewQuestionAppear).gameObject;
			lockList.Wire("m_LockKeyIcon", UI<Image>(locked, "LockKey").gameObject).Wire("m_NewQuestionAppearObject", lockedAppear);
			Prefab("UI/QuestionSelect_LockItem", locked);

			Prefab("UI/QuestionSelect_ListItem_Clear", Tile<QuestionClearItemScript>("ui_000056_QuestionListItem_Clear"));
			Prefab("UI/QuestionSelect_ListItem_NotClear", Tile<QuestionNotClearItemScript>("ui_000057_QuestionListItem_NotClear"));
			Prefab("UI/QuestionSelect_ListItem_TutorialMask", Root("ui_000058_QuestionListItem_TutorialMask"));
			GameObject window = Root("ExUnlockWindow");
			ExUnlockInfoScript info = window.AddComponent<ExUnlockInfoScript>();
			info.m_ItemName = UI<Text>(window, "Name");
			info.m_Frame = UI<Image>(window, "Frame");
			info.m_Root = (RectTransform)UI(window, "List").transform;
			Prefab("UI/ExUnlockWindow", window);
		}

		/// <summary>A question tile: number sprite, its button, and on a cleared one the count and thumbnail.</summary>
		private static GameObject Tile<T>(string name) where T : QuestionItemBaseScript
		{
			GameObject tile = Root(name);
			T script = tile.AddComponent<T>()
				.Wire("m_ClearPeople", UI<Text>(tile, "ClearPeople"))
				.Wire("m_QuestionNo", UI<Image>(tile, "No"))
				.Wire("m_NoSprite", Enumerable.Range(1, GameData.MENU_ITEM_MAX).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100f)).ToArray())
				.Wire("m_Button", UI<CustomParamButtonScript>(tile, "QuestionButton"));
			if (script is QuestionClearItemScript)
			{
				script.Wire("m_ViewMode", UI<CustomParamButtonScript>(tile, "ViewModeButton"))
					.Wire("m_ClearNum", UI<Text>(tile, "ClearNum"))
					.Wire("m_Thumbnail", UI<Image>(tile, "Thumbnail"));
			}
			return tile;
		}

		private static void StageSelectPrefabs()
		{
			GameObject canvas = Root("StageSelect_Canvas");
			StageSelectHeaderButtonScript header = canvas.AddComponent<StageSelectHeaderButtonScript>();
			Header(header, header.OnClick, "back", "menu");
			UI(canvas, "TutorialArrow");
			GameObject mask = UI(UI(canvas, "HeaderBG"), "Mask");
			UI(mask, "Scrollbar");
			GameObject scroll = UI(mask, "ScrollView");
			GameObject content = UI(scroll, "Content");
			GameObject newButton = UI(canvas, "NewQuestionAppearButton");
			newButton.SetActive(false);
			content.AddComponent<StageSelectScrollListScript>()
				.Wire("m_ScrollRect", scroll.AddComponent<ScrollRect>())
				.Wire("m_ScrollContent", content.transform)
				.Wire("m_NewQuestionAppearButton", newButton.AddComponent<Button>());
			Prefab("UI/StageSelect_Canvas", canvas);

			GameObject group = Root("StageSelect_NextGroup");
			for (int i = 1; i <= 5; i++)
			{
				GameObject item = UI(group, "SelectItem" + i);
				item.AddComponent<Animator>();
				GameObject icon = UI(item, "Icon");
				GameObject bg = UI(icon, "bg");
				bg.AddComponent<Image>();
				bg.AddComponent<CustomParamButtonScript>();
				bg.AddComponent<StageSelectIconScript>().Wire("m_IconImage", bg.GetComponent<Image>());
				UI<Text>(bg, "text");
				UI<Image>(icon, "mask");
				UI(icon, "New").SetActive(false);
			}
			Prefab("UI/StageSelect_NextGroup", group);
		}

		/// <summary>The shop: the canvas with its header, list, detail window and restore; a list button; a detail row.</summary>
		private static void ShopPrefabs()
		{
			GameObject canvas = Root("Shop_Canvas");
			ShopHeaderButtonScript header = canvas.AddComponent<ShopHeaderButtonScript>();
			header.Wire("m_MirrativButton", AddButton(UI(canvas, "Mirrativ"), header.OnClick, "mirrativ").gameObject);
			Button(canvas, "Back", header.OnClick, "back");
			Button(canvas, "Menu", header.OnClick, "menu");
			ShopListScript list = UI<ShopListScript>(canvas, "ShopList");
			ShopDetailWindowScript window = UI<ShopDetailWindowScript>(canvas, "DetailWindow");
			ShopDetailListScript detailList = UI<ShopDetailListScript>(window.gameObject, "DetailList");
			detailList.Wire("m_SelfTrans", detailList.transform).Wire("m_ScrollRect", detailList.gameObject.AddComponent<ScrollRect>());
			Type windowType = typeof(ShopDetailWindowScript).GetNestedType("DetailWindow", BindingFlags.NonPublic);
			object detail = Activator.CreateInstance(windowType);
			GameObject sale = UI(window.gameObject, "Sale");
			foreach (var field in new (string, object)[] { ("MainFrame", UI<Image>(window.gameObject, "Frame")), ("Title", UI<Text>(window.gameObject, "Title")),
				("NormalPrice", UI<Text>(window.gameObject, "Price")), ("SalePriceObj", sale), ("BeforeSalePrice", UI<Text>(sale, "Before")), ("AfterSalePrice", UI<Text>(sale, "After")) })
			{
				windowType.GetField(field.Item1).SetValue(detail, field.Item2);
			}
			window.Wire("m_DetailWindow", detail).Wire("m_DetailListScript", detailList)
				.Wire("m_PurchaseButton", Button(window.gameObject, "Purchase", list.OnClickPurchase).gameObject)
				.Wire("m_StagePlayButton", Button(window.gameObject, "Play", list.OnClickPlayStage).gameObject);
			list.Wire("m_ScrollRect", list.transform).Wire("m_ScrollRoot", UI<RectTransform>(list.gameObject, "Content"))
				.Wire("m_ShopDetailWindow", window).Wire("m_Connecting", UI(list.gameObject, "Connecting"));
			Button(canvas, "Restore", list.OnClickRestore);
			canvas.AddComponent<ShopLayerManagerScript>().Wire("m_ShopListInstance", list).Wire("m_RestoreCautionText", UI<Image>(canvas, "RestoreCaution"));
			Prefab("UI/Shop_Canvas", canvas);

			GameObject button = Root("ShopButton");
			GameObject buttonRT = UI(button, "ShopItem");
			buttonRT.AddComponent<ShopButtonAnimationEventListener>();
			buttonRT.AddComponent<CustomParamButtonScript>();
			buttonRT.AddComponent<Animator>();
			UI(UI(UI(buttonRT, "Mask"), "BG"), "saleicon");
			button.AddComponent<ShopButtonScript>().Wire("m_ShopButtonRT", (RectTransform)buttonRT.transform)
				.Wire("m_ButtonText", UI<Text>(button, "Text")).Wire("m_ButtonImage", UI<Image>(button, "Image"))
				.Wire("m_FocusFrame", UI<Image>(button, "Frame")).Wire("m_ImageRectMask", UI(button, "ImageMask"));
			Prefab("UI/ShopButton", button);

			GameObject row = Root("DetailRow");
			row.AddComponent<Text>();
			row.AddComponent<ListItemText>();
			Prefab("UI/ShopDetailListItemText", row);
		}

		/// <summary>
		/// A placeholder for each question of the shipped composition (question prefabs are
		/// content): the plainest question that a stroke clears. The judge and a one-stroke limit
		/// sit on the root; a clear_target ball falls, once a stroke starts the question, onto a
		/// check_target goal below it. The stages' game backgrounds are blank.
		/// </summary>
		private static void Questions()
		{
			StageComposition composition = Resources.Load<StageComposition>("Composition/StageComposition");
			foreach (StageInformation stage in composition.stageList.Select(d => d.stage))
			{
				Prefab(stage.gameBg.assetPath, Child(null, stage.gameBg.assetName));
				foreach (QuestionInformation question in stage.questions)
				{
					Prefab(question.questionPrefabInformation.assetPath, Question(question.questionPrefabInformation.assetName));
				}
			}
		}

		public static readonly Vector3 BALL = new Vector3(0f, 3f, 0f);

		public static GameObject Question(string name)
		{
			GameObject root = Child(null, name);
			root.SetActive(false);
			root.tag = "quest_main";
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
			ball.AddComponent<StandStillObject>();
			GameObject ballShape = Child(ball, "Shape");
			ballShape.tag = "clear_target";
			ballShape.AddComponent<CircleCollider2D>().radius = 0.5f;
			GameObject goal = Child(root, "Goal");
			goal.tag = "check_target";
			goal.transform.position = new Vector3(0f, -3f, 0f);
			goal.AddComponent<Rigidbody2D>().isKinematic = true;
			goal.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
			return root;
		}
	}
}
