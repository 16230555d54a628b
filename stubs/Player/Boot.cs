// Stand-in for the Unity player: the start. It does Unity's part and no more: it sets the
// folders, registers the prefabs that the screens load (Prefabs.cs), creates the objects the boot
// scene 00_Q_Initialize would hold (the game's real classes, bare, wired as their serialized
// fields and UI events need, with the animator states the scene's controllers would play) and
// registers the main scene 01_Q_Main the same way. Scene and prefab files and art are content
// that is not here; the art is blank.
using System;
using System.IO;
using jp.co.lanvivia;
using jp.co.lanvivia.bakabonq.ad;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Prefabs;
using MainLayer = LayerManagerScript.MainLayer;

namespace Player
{
	public static class Boot
	{
		public const string MAIN_SCENE = "01_Q_Main";

		/// <summary>Starts the app on a save folder and a device language: the boot scene is built and its first frame runs.</summary>
		public static void Start(string saveFolder, SystemLanguage language = SystemLanguage.Japanese)
		{
			Host.Reset(Path.GetFullPath(saveFolder));
			Host.SystemLanguage = language;
			RegisterClips();
			Prefabs.Register();
			Host.RegisterScene(MAIN_SCENE, () => BuildMainScene());
			BuildInitializeScene();
			Host.Step();
		}

		/// <summary>What the scenes' and prefabs' animator controllers do that the scripts wait for.</summary>
		public static void RegisterClips()
		{
			Host.RegisterAnimation("Entry_Left", 0.5f, "OnAppear");
			Host.RegisterAnimation("Entry_Right", 0.5f, "OnAppear");
			Host.RegisterAnimation("Exit_Left", 0.5f, "OnFinished");
			Host.RegisterAnimation("Exit_Right", 0.5f, "OnFinished");
			Host.RegisterAnimation("Anim", 2f, null, "Idle");
			Host.RegisterAnimation("Close", 0.25f, "OnCloseFinished");
			Host.RegisterTransition("isOpen", "Open_Idle");
			Host.RegisterTransition("isClose", "Close_Idle");
			Host.RegisterTransition("focus_on", "FocusOn");
			Host.RegisterTransition("focus_off", "FocusOff");
			Host.RegisterAnimation("FocusOn", 0.2f, "FocusOnAnimationEnd");
			Host.RegisterAnimation("FocusOff", 0.2f, "FocusOffAnimationEnd");
		}

		private static GameObject Create(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		/// <summary>Sets a serialized field (private ones too), as the scene file holds it.</summary>
		public static T Wire<T>(this T component, string field, object value) where T : UnityEngine.Object
		{
			for (Type t = component.GetType(); t != null; t = t.BaseType)
			{
				System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(component, value);
					return component;
				}
			}
			throw new ArgumentException(component.GetType().Name + " has no field " + field);
		}

		public static void Camera()
		{
			GameObject camera = Create("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
		}

		private static void BuildInitializeScene()
		{
			Camera();
			Managers();

			// The boot layers: the asset loader hands on to the init layer.
			InitLayerScript init = Create("InitLayer").AddComponent<InitLayerScript>();
			AssetBundleLoaderLayerScript loader = Create("AssetBundleLoaderLayer").AddComponent<AssetBundleLoaderLayerScript>().Wire("m_GameInitScript", init);

			// The title view is shown once the start-up data is loaded.
			Utility(Prefabs.TitleView("TitleView").GetComponent<TitleView>(), loader, init);
		}

		/// <summary>The objects that the boot scene keeps for the main scene: assets lists, input, sound, loading curtain, dialogs.</summary>
		public static void Managers()
		{
			GameObject system = Create("System");
			system.AddComponent<DontDestroyOnLoad>();
			Host.LoadSerializedFields(system.AddComponent<SystemAssets>(), "SystemAssets");
			GameObject eventSystem = Create("EventSystem", system.transform);
			eventSystem.AddComponent<EventSystem>();
			system.AddComponent<InputManagerScript>().m_EventSystem = eventSystem;
			GameObject sound = Create("SoundManager", null, false);
			SoundManagerScript soundManager = sound.AddComponent<SoundManagerScript>();
			soundManager.m_BGMSource = sound.AddComponent<AudioSource>();
			soundManager.m_BGMSource.loop = true;
			soundManager.m_SE = new[] { Resources.Load<AudioClip>("Audio/se_button"), Resources.Load<AudioClip>("Audio/se_clear") };
			sound.SetActive(true);

			GameObject loading = Create("LoadingDisplay", system.transform);
			GameObject loadingAnim = Create("LoadingAnimation", loading.transform, false);
			LoadingDisplayAnimator loadingAnimator = loadingAnim.AddComponent<LoadingDisplayAnimator>().Wire("animator", loadingAnim.AddComponent<Animator>());
			GameObject loadingUI = Create("LoadingUI", loading.transform, false);
			GameObject loadingIcon = Create("LoadingIcon", loading.transform, false);
			loading.AddComponent<LoadingDisplay>().Wire("loadingAnim", loadingAnimator).Wire("ui", loadingUI).Wire("icon", loadingIcon.AddComponent<Animator>());

			GameObject dialogs = UI(system, "DialogManager");
			GameObject bg = UI(dialogs, "BG");
			bg.SetActive(false);
			dialogs.AddComponent<DialogManager>().Wire("root", dialogs.transform).Wire("bg", bg)
				.Wire("commonDialog", Resources.Load<GameObject>("Dialog/CommonDialog").GetComponent<CommonDialog>());
		}

		/// <summary>The utility manager of the boot scene, with its splash and title views and the ad utilities.</summary>
		public static UtilityManagerScript Utility(TitleView titleView = null, AssetBundleLoaderLayerScript loader = null, InitLayerScript init = null)
		{
			GameObject splash = Create("SplashView", null, false);
			Create("SplashAnimation", splash.transform).AddComponent<Animator>();
			splash.AddComponent<SplashView>();

			// Serialized fields are in place before Awake, as when a scene loads.
			GameObject utility = Create("UtilityManager", null, false);
			GameObject ad = Create("Ad", utility.transform);
			AdInstanceAccessor accessor = ad.AddComponent<AdInstanceAccessor>()
				.Wire("m_AdfurikunMovieRewardUtility", ad.AddComponent<AdfurikunMovieRewardUtility>())
				.Wire("m_AdfurikunInterstitialUtility", ad.AddComponent<AdfurikunUtility>());
			UtilityManagerScript script = utility.AddComponent<UtilityManagerScript>()
				.Wire("m_AssetbundleLoaderScript", loader).Wire("m_InitLayerScript", init).Wire("m_AdAccessor", accessor)
				.Wire("splashView", splash.GetComponent<SplashView>()).Wire("titleView", titleView);
			utility.SetActive(true);
			return script;
		}

		/// <summary>The main scene: the question and draw managers, the question's text area, the privacy policy, the network manager and the layers.</summary>
		public static LayerManagerScript BuildMainScene()
		{
			Camera();
			GameObject managers = Create("Managers");
			managers.AddComponent<QuestionManagerScript>();
			managers.AddComponent<GravityManagerScript>();
			Create("PhysicsDrawManager").AddComponent<PhysicsDrawManagerScript>();

			// The pool's draw piece: a bare circle (its art is content).
			GameObject circle = Create("DrawCircle", null, false);
			circle.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Texture/Circle");
			circle.AddComponent<CircleCollider2D>().radius = 0.5f;
			circle.SetActive(true);
			Host.RegisterPrefab("Prefab/DrawCircle", circle);
			GameObject pool = Create("ObjectPoolManager", null, false);
			pool.AddComponent<ObjectPoolManagerScript>().m_PoolInfo = new[]
			{
				new ObjectPoolManagerScript.PoolInfo { obj = circle, max = 300, kind = ObjectPoolManagerScript.ObjKind.DRAW_OBJ },
			};
			pool.SetActive(true);

			QuestionArea();
			GameObject policy = UI(null, "PrivacyPolicyViewer");
			policy.AddComponent<Animator>();
			PrivacyPolicyViewer viewer = policy.AddComponent<PrivacyPolicyViewer>();
			Button(policy, "PrivacyPolicyClose", viewer.Close);
			Button(policy, "PrivacyPolicyLink", viewer.OpenURL, OptionLayerScript.URL_LANVIVIA);
			Network();
			return Layers();
		}

		/// <summary>The network manager with its shipped setting, its server root pointed at the server's stand-in, stubs/Server.</summary>
		public static NetworkManagerScript Network()
		{
			NetworkManagerScript network = Create("NetworkManager").AddComponent<NetworkManagerScript>();
			Host.LoadSerializedFields(network, "NetworkManager");
			return network.Wire("m_ApiRoot", "file://" + Path.GetFullPath(Path.Combine(Application.dataPath, "..", "stubs", "Server")) + "/");
		}

		/// <summary>What the main scene holds around a question: the question's caption and the clear countdown.</summary>
		public static void QuestionArea()
		{
			GameObject textArea = Create("TextArea");
			Create("QText", textArea.transform).AddComponent<SpriteRenderer>();
			GameObject text = Create("QuestionText", textArea.transform);
			text.tag = "question_text";
			text.AddComponent<TextMesh>();
			text.AddComponent<MeshRenderer>();
			GameObject count = Create("ClearCount");
			count.tag = "Finish";
			count.AddComponent<Animator>();
		}

		/// <summary>One GameObject and script per layer, in MainLayer order; the manager starts the title layer at once.</summary>
		public static LayerManagerScript Layers()
		{
			Type[] layerTypes =
			{
				typeof(TitleLayerScript), typeof(LayerBaseScript), typeof(GameLayerScript), typeof(OptionLayerScript),
				typeof(LayerBaseScript), typeof(LayerBaseScript), typeof(LayerBaseScript), typeof(LayerBaseScript),
				typeof(InitLayerScript), typeof(AssetBundleLoaderLayerScript), typeof(LayerBaseScript),
				typeof(StageSelectLayerScript), typeof(QuestionSelectLayerScript), typeof(ShopLayerScript),
			};
			GameObject layerRoot = Create("Layers", null, false);
			LayerManagerScript layerManager = layerRoot.AddComponent<LayerManagerScript>();
			GameObject[] layers = new GameObject[layerTypes.Length];
			LayerBaseScript[] scripts = new LayerBaseScript[layerTypes.Length];
			for (int i = 0; i < layerTypes.Length; i++)
			{
				layers[i] = Create(((MainLayer)i).ToString(), layerRoot.transform, false);
				scripts[i] = (LayerBaseScript)layers[i].AddComponent(layerTypes[i]);
			}
			layerManager.m_Layers = layers;
			layerManager.m_LayersScript = scripts;
			Option((OptionLayerScript)scripts[(int)MainLayer.OPTION]);
			Game((GameLayerScript)scripts[(int)MainLayer.GAME]);
			// Stage select is reached from question select by this button of the scene.
			Button(layers[(int)MainLayer.QUESTION_SELECT], "StageSelectButton", layerManager.ChangeStageSelectFromQuestionSelect);
			layerRoot.SetActive(true);
			return layerManager;
		}

		/// <summary>The options: sound, the header's back and privacy policy, the links and the mail.</summary>
		private static void Option(OptionLayerScript option)
		{
			GameObject layer = option.gameObject;
			GameObject sound = Button(layer, "SoundButton", option.OnPressSound).gameObject;
			option.Wire("m_SoundButton", sound.AddComponent<OptionSoundButton>()
				.Wire("onLabel", UI(sound, "OnLabel")).Wire("offLabel", UI(sound, "OffLabel"))
				.Wire("onThumb", UI(sound, "OnThumb")).Wire("offThumb", UI(sound, "OffThumb")));
			OptionHeaderScript header = UI<OptionHeaderScript>(layer, "Header").Wire("m_OptionLayerScript", option);
			Button(header.gameObject, "Back", header.OnClick, "back");
			Button(header.gameObject, "PrivacyPolicy", header.OnClick, "pp");
			Button(layer, "OfficialHomePage", option.OnPressOffcialHomePage);
			Button(layer, "Twitter", option.OnPressTwitter);
			Button(layer, "Lanvivia", option.OnPressLanvivia);
			Button(layer, "DalreNix", option.OnPressDalreNix);
			Button(layer, "Mail", option.OnPressMail);
		}

		private static T MovieDialog<T>(GameObject parent, string name, GameLayerScript layer) where T : RewardMovieDialogController
		{
			GameObject root = UI(parent, name);
			GameObject dialog = UI(root, name.Replace("Dialog", "MovieDialog"));
			string prefix = name.Replace("Dialog", "");
			Button(dialog, prefix + "WatchButton", layer.OnPressShowMovieReward);
			Button(dialog, prefix + "CloseButton", layer.CloseCurrentDialog, layer.OnPressCloseMovieRewardDialog);
			return root.AddComponent<T>().Wire("dialog", dialog.AddComponent<Animator>()).Wire("closeTime", 0.3f);
		}

		/// <summary>
		/// The play screen: the question's root, the draw area over the view, the result and its
		/// share buttons, stamina, hint, reset and recover, and the two reward-video dialogs.
		/// </summary>
		private static void Game(GameLayerScript layer)
		{
			GameObject game = layer.gameObject;
			QuestionManagerScript.Instance.m_QuestRoot = Create("QuestRoot", game.transform).transform;
			GameObject drawArea = Create(PhysicsDrawManagerScript.VALID_DRAW_OBJECT_NAME, game.transform);
			drawArea.layer = LayerMask.NameToLayer(PhysicsDrawManagerScript.DRAW_LAYER);
			BoxCollider2D area = drawArea.AddComponent<BoxCollider2D>();
			area.size = new Vector2(10f * Screen.width / Screen.height, 10f);
			area.isTrigger = true;

			GameObject result = Create("Result", game.transform);
			GameObject resultUI = UI(game, "ResultUI");
			resultUI.AddComponent<Animator>();
			// The tweet takes a screenshot first: the button's event calls the capture, then the layer.
			Button(resultUI, "TwitterButton", game.AddComponent<ScreenShotCapture>().Capture, layer.OnPressTwitterButton);
			Button(resultUI, "LineButton", layer.OnPressLineButton);
			Button(resultUI, "MoreButton", layer.OnPressMoreButton);
			Button(resultUI, "ResultCloseButton", layer.OnPressCloseButton);
			RecoverRewardMovieDialogController recover = MovieDialog<RecoverRewardMovieDialogController>(game, "RecoverDialog", layer);
			GameObject recoverDialog = recover.transform.GetChild(0).gameObject;
			recover.Wire("textDisplay", UI<Text>(recoverDialog, "RecoverText").gameObject).Wire("textEmpty", UI<Text>(recoverDialog, "StaminaEmpty").gameObject);
			Array adTypes = Enum.GetValues(typeof(GameLayerScript).GetNestedType("AdfuriCallbackType", System.Reflection.BindingFlags.NonPublic));
			layer.Wire("m_ResultObject", result.AddComponent<ResultDisplay>().Wire("objectOneHand", Create("OneHand", result.transform)).Wire("objectOther", Create("Other", result.transform)))
				.Wire("m_MaskObject", Create("Mask", game.transform))
				.Wire("m_FieldBlocks", new SpriteRenderer[0])
				.Wire("m_ResultUI", resultUI)
				.Wire("m_Stamina", UI<Text>(game, "Stamina"))
				.Wire("m_RecoverRemainTime", UI<Text>(game, "RecoverRemainTime"))
				.Wire("m_HitMovieDialog", MovieDialog<HintRewardMovieDialogController>(game, "HintDialog", layer))
				.Wire("m_RecoverMovieDialog", recover)
				.Wire("m_CreateAdCallbackType", adTypes)
				.Wire("m_RecoverButton", Button(game, "RecoverButton", layer.OpenRecoverDialog).gameObject)
				.Wire("m_SETime", 0.5f);
			Button(game, "HintButton", layer.OnPressHint);
			Button(game, "ResetButton", layer.Reset, true);
		}
	}
}
