// Stand-in for the Unity player: the start. It does Unity's part and no more: it sets the
// folders, creates the objects the boot scene 00_Q_Initialize would hold (the game's real classes,
// bare, wired as their serialized fields and UI events need, with the animator states the scene's
// controllers would play) and registers the main scene 01_Q_Main the same way. Scenes, prefabs and
// art are content that is not here; what a screen loads of them is logged as missing, as Unity does.
using System;
using System.IO;
using jp.co.lanvivia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Boot
	{
		public const string MAIN_SCENE = "01_Q_Main";

		/// <summary>Starts the app on a save folder: the boot scene is built and its first frame runs.</summary>
		public static void Start(string saveFolder)
		{
			Host.Reset(Path.GetFullPath(saveFolder));
			RegisterClips();
			Host.RegisterScene(MAIN_SCENE, BuildMainScene);
			BuildInitializeScene();
			Host.Step();
		}

		/// <summary>What the scene's animator controllers do that the scripts wait for.</summary>
		private static void RegisterClips()
		{
			Host.RegisterAnimation("Entry_Left", 0.5f, "OnAppear");
			Host.RegisterAnimation("Entry_Right", 0.5f, "OnAppear");
			Host.RegisterAnimation("Exit_Left", 0.5f, "OnFinished");
			Host.RegisterAnimation("Exit_Right", 0.5f, "OnFinished");
			Host.RegisterAnimation("Anim", 2f, null, "Idle");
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

		private static void BuildCamera()
		{
			GameObject camera = Create("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
		}

		private static void BuildInitializeScene()
		{
			BuildCamera();

			// Objects kept across scenes (each root carries the DontDestroyOnLoad component).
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

			GameObject dialogs = Create("DialogManager", system.transform);
			dialogs.AddComponent<DialogManager>().Wire("bg", Create("DialogBG", dialogs.transform, false));

			// The boot layers: the asset loader hands on to the init layer.
			InitLayerScript init = Create("InitLayer").AddComponent<InitLayerScript>();
			AssetBundleLoaderLayerScript loader = Create("AssetBundleLoaderLayer").AddComponent<AssetBundleLoaderLayerScript>().Wire("m_GameInitScript", init);

			// Splash and title views; the title is shown once the start-up data is loaded.
			GameObject splash = Create("SplashView", null, false);
			Create("SplashAnimation", splash.transform).AddComponent<Animator>();
			splash.AddComponent<SplashView>();

			GameObject title = Create("TitleView", null, false);
			Animator titleAnimator = title.AddComponent<Animator>();
			titleAnimator.Play("Anim");
			GameObject titleSound = Create("TitleSound", title.transform);
			titleSound.AddComponent<Animator>();
			TitleSoundController titleSoundController = titleSound.AddComponent<TitleSoundController>().Wire("source", titleSound.AddComponent<AudioSource>());
			GameObject titleDialogs = Create("TitleDialogs", title.transform);
			TitleViewDialogManager titleDialogManager = titleDialogs.AddComponent<TitleViewDialogManager>()
				.Wire("dialogList", new TitleViewDialog[0]).Wire("background", Create("TitleDialogBG", titleDialogs.transform, false));
			TitleView titleView = title.AddComponent<TitleView>()
				.Wire("dialogManager", titleDialogManager).Wire("audioSource", title.AddComponent<AudioSource>())
				.Wire("titleAnimator", titleAnimator).Wire("sound", titleSoundController);
			GameObject screen = Create("TitleScreen", title.transform);
			screen.AddComponent<Button>().onClick.AddListener(titleView.OnPressScreen);

			// Serialized fields are in place before Awake, as when a scene loads.
			GameObject utility = Create("UtilityManager", null, false);
			utility.AddComponent<UtilityManagerScript>()
				.Wire("m_AssetbundleLoaderScript", loader).Wire("m_InitLayerScript", init)
				.Wire("splashView", splash.GetComponent<SplashView>()).Wire("titleView", titleView);
			utility.SetActive(true);
		}

		private static void BuildMainScene()
		{
			BuildCamera();

			GameObject managers = Create("Managers");
			GameObject questRoot = Create("QuestRoot");
			managers.AddComponent<QuestionManagerScript>().m_QuestRoot = questRoot.transform;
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

			// One GameObject and script per layer, in MainLayer order.
			Type[] layerTypes =
			{
				typeof(TitleLayerScript), typeof(LayerBaseScript), typeof(LayerBaseScript).Assembly.GetType("GameLayerScript"), typeof(OptionLayerScript),
				typeof(LayerBaseScript), typeof(LayerBaseScript), typeof(LayerBaseScript), typeof(LayerBaseScript),
				typeof(InitLayerScript), typeof(AssetBundleLoaderLayerScript), typeof(LayerBaseScript),
				typeof(StageSelectLayerScript), typeof(QuestionSelectLayerScript), typeof(ShopLayerScript),
			};
			GameObject layerRoot = Create("Layers", null, false);
			GameObject[] layers = new GameObject[layerTypes.Length];
			LayerBaseScript[] scripts = new LayerBaseScript[layerTypes.Length];
			for (int i = 0; i < layerTypes.Length; i++)
			{
				layers[i] = Create(((LayerManagerScript.MainLayer)i).ToString(), layerRoot.transform, false);
				scripts[i] = (LayerBaseScript)layers[i].AddComponent(layerTypes[i]);
			}
			LayerManagerScript layerManager = layerRoot.AddComponent<LayerManagerScript>();
			layerManager.m_Layers = layers;
			layerManager.m_LayersScript = scripts;
			layerRoot.SetActive(true);
		}
	}
}
