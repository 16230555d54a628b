using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	/// <summary>
	/// What the main scene and the screens' prefabs hold: the real classes, wired as their
	/// serialized fields need. Art, layout and the inspector's button wiring are content; a test
	/// calls an inspector-wired handler itself.
	/// </summary>
	public static class Screens
	{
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

		/// <summary>A component on a new inactive object, so that its Awake sees the fields set before activation.</summary>
		public static T Inactive<T>(GameObject go) where T : Component
		{
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		/// <summary>No script threw and nothing was logged as an error.</summary>
		public static void NoErrors()
		{
			Xunit.Assert.Empty(Host.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")));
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

		/// <summary>The objects kept across scenes: camera, input, sound, loading curtain, utilities, dialogs.</summary>
		public static void Managers()
		{
			int before = Object.FindObjectsOfType<GameObject>().Length;
			SystemAssets();
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject eventSystem = new GameObject("EventSystem");
			eventSystem.AddComponent<EventSystem>();
			new GameObject("InputManager").AddComponent<InputManagerScript>().m_EventSystem = eventSystem;
			SoundManagerScript sound = Inactive<SoundManagerScript>(new GameObject("SoundManager"));
			sound.m_SE = new[] { new AudioClip { name = "se_button" }, new AudioClip { name = "se_clear" } };
			sound.m_BGMSource = sound.gameObject.AddComponent<AudioSource>();
			sound.m_BGMSource.loop = true;
			sound.gameObject.SetActive(true);
			Scene.LoadingDisplay();
			GameObject pp = new GameObject("PrivacyPolicy");
			pp.AddComponent<Animator>();
			pp.AddComponent<PrivacyPolicyViewer>();
			new GameObject("QuestionManager").AddComponent<QuestionManagerScript>().m_QuestRoot = new GameObject("QuestRoot").transform;
			Dialogs();
			// The boot scene keeps them for the main scene.
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>().Skip(before).Where(g => g.transform.parent == null))
			{
				go.AddComponent<jp.co.lanvivia.DontDestroyOnLoad>();
			}
		}

		/// <summary>The utility manager of the boot scene, with its splash and title views.</summary>
		public static UtilityManagerScript Utility(TitleView titleView = null, AssetBundleLoaderLayerScript loader = null)
		{
			GameObject splash = new GameObject("Splash");
			Scene.Child(splash, "Anim").AddComponent<Animator>();
			UtilityManagerScript utility = Inactive<UtilityManagerScript>(new GameObject("UtilityManager"))
				.Set("splashView", splash.AddComponent<SplashView>())
				.Set("titleView", titleView)
				.Set("m_AssetbundleLoaderScript", loader);
			utility.gameObject.SetActive(true);
			return utility;
		}

		/// <summary>The scene's asset lists, filled from the shipped ones.</summary>
		public static void SystemAssets()
		{
			Host.LoadSerializedFields(new GameObject("SystemAssets").AddComponent<SystemAssets>(), "SystemAssets");
		}

		/// <summary>What the main scene holds around a question: the question's caption and the clear countdown.</summary>
		public static void QuestionArea()
		{
			GameObject textArea = new GameObject("TextArea");
			Scene.Child(textArea, "QText").AddComponent<SpriteRenderer>();
			GameObject text = Scene.Child(textArea, "QuestionText");
			text.tag = "question_text";
			text.AddComponent<TextMesh>();
			text.AddComponent<MeshRenderer>();
			GameObject count = new GameObject("ClearCount");
			count.tag = "Finish";
			count.AddComponent<Animator>();
		}

		/// <summary>The boot is over: utilities up, save data and the shipped composition loaded.</summary>
		public static void Booted()
		{
			Managers();
			Utility().StopCoroutine("LoadStageData");
			SaveDataManaged.LoadSystemData();
			Composition();
			UtilityManagerScript.Instance.GameDataLoad(() => { });
		}

		/// <summary>The shipped composition, where the loader layer puts it.</summary>
		public static StageComposition Composition()
		{
			return StageCompositionManager.Instance.compositionData = Resources.Load<StageComposition>("Composition/StageComposition");
		}

		public static DialogManager Dialogs()
		{
			GameObject prefab = Root("CommonDialog");
			CommonDialog dialog = prefab.AddComponent<CommonDialog>()
				.Set("textArea", UI<Text>(prefab, "Text"))
				.Set("buttonYES", DialogButton(prefab, "YES"))
				.Set("buttonNO", DialogButton(prefab, "NO"));
			Prefab("Dialog/CommonDialog", prefab);
			GameObject root = UI(null, "DialogRoot");
			GameObject bg = UI(root, "BG");
			bg.SetActive(false);
			return root.AddComponent<DialogManager>()
				.Set("root", root.transform)
				.Set("bg", bg)
				.Set("commonDialog", dialog);
		}

		private static GameObject DialogButton(GameObject parent, string name)
		{
			GameObject button = UI(parent, name);
			button.AddComponent<Button>();
			UI<Text>(button, "Label");
			return button;
		}

		/// <summary>The title view prefab: tap, menu and cache-clear dialogs.</summary>
		public static GameObject TitleView(string name = "TitleView")
		{
			GameObject view = new GameObject(name);
			view.SetActive(false);
			GameObject dialogs = Scene.Child(view, "Dialogs");
			TitleViewDialog[] list = Enumerable.Range(0, 3).Select(i =>
			{
				GameObject d = Scene.Child(dialogs, "Dialog" + i);
				d.AddComponent<Animator>();
				d.SetActive(false);
				return d.AddComponent<TitleViewDialog>();
			}).ToArray();
			GameObject bg = Scene.Child(dialogs, "BG");
			bg.SetActive(false);
			GameObject soundGo = Scene.Child(view, "Sound");
			soundGo.AddComponent<Animator>();
			TitleSoundController sound = soundGo.AddComponent<TitleSoundController>()
				.Set("bgm", new AudioClip { name = "bgm_title" })
				.Set("source", soundGo.AddComponent<AudioSource>());
			view.AddComponent<TitleView>()
				.Set("dialogManager", dialogs.AddComponent<TitleViewDialogManager>().Set("dialogList", list).Set("background", bg))
				.Set("buttonSE", new AudioClip { name = "se_title" })
				.Set("audioSource", view.AddComponent<AudioSource>())
				.Set("titleAnimator", Scene.Child(view, "Title").AddComponent<Animator>())
				.Set("sound", sound);
			return view;
		}

		/// <summary>The main scene's layers, in enum order; the manager starts the title layer at once.</summary>
		public static LayerManagerScript Layers()
		{
			RegisterScreenPrefabs();
			new GameObject("NetworkManager").AddComponent<NetworkManagerScript>();
			GameObject root = new GameObject("LayerManager");
			LayerManagerScript manager = Inactive<LayerManagerScript>(root);
			int count = (int)MainLayer.UNKNOWN;
			manager.m_Layers = new GameObject[count];
			manager.m_LayersScript = new LayerBaseScript[count];
			for (int i = 0; i < count; i++)
			{
				GameObject layer = Scene.Child(root, ((MainLayer)i).ToString());
				layer.SetActive(false);
				manager.m_Layers[i] = layer;
				manager.m_LayersScript[i] = (LayerBaseScript)layer.AddComponent(LayerType((MainLayer)i));
			}
			OptionLayerScript option = (OptionLayerScript)manager.m_LayersScript[(int)MainLayer.OPTION];
			GameObject button = Scene.Child(option.gameObject, "SoundButton");
			option.Set("m_SoundButton", button.AddComponent<OptionSoundButton>()
				.Set("onLabel", Scene.Child(button, "OnLabel")).Set("offLabel", Scene.Child(button, "OffLabel"))
				.Set("onThumb", Scene.Child(button, "OnThumb")).Set("offThumb", Scene.Child(button, "OffThumb")));
			Scene.Child(option.gameObject, "Header").AddComponent<OptionHeaderScript>().Set("m_OptionLayerScript", option);
			root.SetActive(true);
			return manager;
		}

		/// <summary>A layer manager whose GAME entry is the given layer and every other entry one plain layer.</summary>
		public static LayerManagerScript GameOnly(GameObject game, LayerBaseScript script)
		{
			GameObject other = new GameObject("OtherLayer");
			LayerBaseScript otherScript = other.AddComponent<LayerBaseScript>();
			GameObject root = new GameObject("LayerManager");
			LayerManagerScript manager = Inactive<LayerManagerScript>(root);
			manager.m_Layers = Enumerable.Repeat(other, (int)MainLayer.UNKNOWN).ToArray();
			manager.m_LayersScript = Enumerable.Repeat(otherScript, (int)MainLayer.UNKNOWN).ToArray();
			manager.m_Layers[(int)MainLayer.GAME] = game;
			manager.m_LayersScript[(int)MainLayer.GAME] = script;
			root.SetActive(true);
			return manager;
		}

		private static Type LayerType(MainLayer layer)
		{
			switch (layer)
			{
				case MainLayer.TITLE: return typeof(TitleLayerScript);
				case MainLayer.OPTION: return typeof(OptionLayerScript);
				case MainLayer.STAGE_SELECT: return typeof(StageSelectLayerScript);
				case MainLayer.QUESTION_SELECT: return typeof(QuestionSelectLayerScript);
				case MainLayer.SHOP: return typeof(ShopLayerScript);
				default: return typeof(LayerBaseScript);
			}
		}

		private static void RegisterScreenPrefabs()
		{
			Prefab("Prefab/TitleView", TitleView());
			QuestionSelectPrefabs();
			StageSelectPrefabs();
			ShopPrefabs();
		}

		private static T Ui<T>(GameObject _parent, string _name) where T : Component
		{
			GameObject go = Scene.Child(_parent, _name);
			RectTransform rect = go.AddComponent<RectTransform>();
			return rect as T ?? go.AddComponent<T>();
		}

		/// <summary>The shop prefabs (the canvas, a button, a detail row), the common dialog canvas and the indicators.</summary>
		public static void ShopPrefabs()
		{
			GameObject canvas = Root("Shop_Canvas");
			ShopListScript list = Ui<ShopListScript>(canvas, "ShopList");
			ShopDetailWindowScript window = Ui<ShopDetailWindowScript>(canvas, "DetailWindow");
			ShopDetailListScript detailList = Ui<ShopDetailListScript>(window.gameObject, "DetailList");
			detailList.Set("m_SelfTrans", detailList.transform).Set("m_ScrollRect", detailList.gameObject.AddComponent<ScrollRect>());
			Type windowType = typeof(ShopDetailWindowScript).GetNestedType("DetailWindow", BindingFlags.NonPublic);
			object detail = Activator.CreateInstance(windowType);
			GameObject sale = Scene.Child(window.gameObject, "Sale");
			foreach (var field in new (string, object)[] { ("MainFrame", Ui<Image>(window.gameObject, "Frame")), ("Title", Ui<Text>(window.gameObject, "Title")),
				("NormalPrice", Ui<Text>(window.gameObject, "Price")), ("SalePriceObj", sale), ("BeforeSalePrice", Ui<Text>(sale, "Before")), ("AfterSalePrice", Ui<Text>(sale, "After")) })
			{
				windowType.GetField(field.Item1).SetValue(detail, field.Item2);
			}
			window.Set("m_DetailWindow", detail).Set("m_DetailListScript", detailList)
				.Set("m_PurchaseButton", Scene.Child(window.gameObject, "Purchase")).Set("m_StagePlayButton", Scene.Child(window.gameObject, "Play"));
			list.Set("m_ScrollRect", list.transform).Set("m_ScrollRoot", Ui<RectTransform>(list.gameObject, "Content"))
				.Set("m_ShopDetailWindow", window).Set("m_Connecting", Scene.Child(list.gameObject, "Connecting"));
			canvas.AddComponent<ShopLayerManagerScript>().Set("m_ShopListInstance", list).Set("m_RestoreCautionText", Ui<Image>(canvas, "RestoreCaution"));
			Prefab("UI/Shop_Canvas", canvas);

			GameObject button = Root("ShopButton");
			GameObject buttonRT = Scene.Child(button, "Button");
			buttonRT.AddComponent<RectTransform>();
			buttonRT.AddComponent<ShopButtonAnimationEventListener>();
			buttonRT.AddComponent<CustomParamButtonScript>();
			buttonRT.AddComponent<Animator>();
			Scene.Child(Scene.Child(Scene.Child(buttonRT, "Mask"), "BG"), "saleicon");
			button.AddComponent<ShopButtonScript>().Set("m_ShopButtonRT", (RectTransform)buttonRT.transform)
				.Set("m_ButtonText", Ui<Text>(button, "Text")).Set("m_ButtonImage", Ui<Image>(button, "Image"))
				.Set("m_FocusFrame", Ui<Image>(button, "Frame")).Set("m_ImageRectMask", Scene.Child(button, "ImageMask"));
			Prefab("UI/ShopButton", button);

			GameObject row = Root("DetailRow");
			row.AddComponent<Text>();
			row.AddComponent<ListItemText>();
			Prefab("UI/ShopDetailListItemText", row);

			GameObject dialog = Root("CommonDialogCanvas");
			GameObject buttons = Scene.Child(dialog, "Buttons");
			dialog.AddComponent<CommonDialogScript>().Set("m_AnimController", dialog.AddComponent<Animator>()).Set("m_DialogText", Ui<Text>(dialog, "Text"))
				.Set("m_ButtonRoot", buttons).Set("m_ButtonOKObject", Scene.Child(dialog, "OK")).Set("m_ButtonOKText", Ui<Text>(dialog, "OKText"))
				.Set("m_ButtonLeftText", Ui<Text>(buttons, "Left")).Set("m_ButtonRightText", Ui<Text>(buttons, "Right"))
				.Set("m_CautionIcon", Scene.Child(dialog, "Caution")).Set("m_ScrollView", Ui<RectTransform>(dialog, "Scroll"));
			Prefab("UI/CommonDialogCanvas", dialog);
			Prefab("UI/Indicator", Root("Indicator"));
			Prefab("UI/IndicatorSmall", Root("IndicatorSmall"));
		}


		private static GameObject Header<T>(GameObject canvas, out T header) where T : Component
		{
			GameObject badge = UI(canvas, "Badge");
			UI<Text>(badge, "Text");
			header = canvas.AddComponent<T>();
			header.Set("m_ShopIcon", UI(canvas, "Shop")).Set("m_BadgeIcon", badge).Set("m_MirrativButton", UI(canvas, "Mirrativ"));
			return canvas;
		}

		private static void QuestionSelectPrefabs()
		{
			GameObject canvas = Header(Root("QuestionSelect_Canvas"), out QuestionSelectHeaderButtonScript header);
			header.Set("m_HeaderMaskObject", UI(canvas, "HeaderMask"));
			canvas.AddComponent<ArrowColorController>()
				.Set("m_ArrowTop", UI<Image>(canvas, "ArrowTop")).Set("m_ArrowBottom", UI<Image>(canvas, "ArrowBottom"));
			GameObject background = UI(canvas, "Background");
			background.AddComponent<BackGroundControllerScript>().m_Front = UI<Image>(background, "Front");
			BackGroundControllerScript bgScript = background.GetComponent<BackGroundControllerScript>();
			bgScript.m_Back = UI<Image>(background, "Back");
			bgScript.m_FrontBlackBGScript = UI<QuestionBigBGControllerScript>(background, "FrontSquares").Set("m_BlackSquares", new Image[0]);
			bgScript.m_BackBlackBGScript = UI<QuestionBigBGControllerScript>(background, "BackSquares").Set("m_BlackSquares", new Image[0]);
			GameObject root = UI(canvas, "Root");
			UI(root, "TutorialArrow");
			UI(root, "ConnectViewText");
			GameObject headerBG = UI(root, "HeaderBG");
			GameObject labels = UI(headerBG, "ScrollStageName");
			labels.AddComponent<QuestionSelectLabelScrollScript>().Set("m_LabelItems", Enumerable.Range(0, 4).Select(i => UI(labels, "Label" + i)).ToList());
			GameObject scroll = UI(UI(UI(headerBG, "Root"), "Mask"), "ScrollView");
			GameObject content = UI(scroll, "Content");
			content.transform.localPosition = new Vector3(0f, QuestionCustomScrollRect.DEFAULT_VIEW_POS_Y, 0f);
			scroll.AddComponent<QuestionCustomScrollRect>().content = (RectTransform)content.transform;
			content.AddComponent<ItemControllerInfinite>();
			Prefab("UI/QuestionSelect_Canvas", canvas);

			GameObject page = Root("QuestionSelect_ItemManager");
			page.AddComponent<QuestionManageItemScript>();
			Prefab("UI/QuestionSelect_ItemManager", page);

			GameObject unlock = Root("QuestionSelect_UnlockItem");
			GameObject appear = UI(unlock, "NewQuestionAppear");
			appear.AddComponent<Animator>();
			unlock.AddComponent<QuestionUnlockListScript>()
				.Set("m_LatterText", UI(unlock, "LatterText"))
				.Set("m_LatterTextBG", UI<Image>(unlock, "LatterTextBG").gameObject)
				.Set("m_NewQuestionAppearObject", appear)
				.Set("m_ClipBG", UI<Image>(unlock, "ClipBG"))
				.Set("m_PrevBlackBG", UI(unlock, "PrevBlackBG"));
			Prefab("UI/QuestionSelect_UnlockItem", unlock);

			GameObject locked = Root("QuestionSelect_LockItem");
			locked.AddComponent<Animator>();
			locked.AddComponent<QuestionLockListScript>()
				.Set("m_LockKeyIcon", UI<Image>(locked, "LockKey").gameObject)
				.Set("m_NewQuestionAppearObject", UI(locked, "NewQuestionAppear"));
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
				.Set("m_ClearPeople", UI<Text>(tile, "ClearPeople"))
				.Set("m_QuestionNo", UI<Image>(tile, "No"))
				.Set("m_NoSprite", Enumerable.Range(1, GameData.MENU_ITEM_MAX).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100f)).ToArray())
				.Set("m_Button", UI<CustomParamButtonScript>(tile, "Button"));
			if (script is QuestionClearItemScript)
			{
				script.Set("m_ViewMode", UI<CustomParamButtonScript>(tile, "ViewMode"))
					.Set("m_ClearNum", UI<Text>(tile, "ClearNum"))
					.Set("m_Thumbnail", UI<Image>(tile, "Thumbnail"));
			}
			return tile;
		}

		private static void StageSelectPrefabs()
		{
			GameObject canvas = Header(Root("StageSelect_Canvas"), out StageSelectHeaderButtonScript header);
			UI(canvas, "TutorialArrow");
			GameObject mask = UI(UI(canvas, "HeaderBG"), "Mask");
			UI(mask, "Scrollbar");
			GameObject scroll = UI(mask, "ScrollView");
			GameObject content = UI(scroll, "Content");
			GameObject newButton = UI(canvas, "NewQuestionAppearButton");
			newButton.SetActive(false);
			content.AddComponent<StageSelectScrollListScript>()
				.Set("m_ScrollRect", scroll.AddComponent<ScrollRect>())
				.Set("m_ScrollContent", content.transform)
				.Set("m_NewQuestionAppearButton", newButton.AddComponent<Button>());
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
				bg.AddComponent<StageSelectIconScript>().Set("m_IconImage", bg.GetComponent<Image>());
				UI<Text>(bg, "text");
				UI<Image>(icon, "mask");
				UI(icon, "New").SetActive(false);
			}
			Prefab("UI/StageSelect_NextGroup", group);
		}
	}
}
