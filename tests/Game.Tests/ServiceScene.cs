using System;
using System.Collections;
using System.IO;
using System.Linq;
using jp.co.lanvivia.bakabonq.ad;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using UnityEngine.UI;
using static Game.Tests.Scene;

namespace Game.Tests
{
	/// <summary>
	/// The objects of the main scene that the services stand on, built in code as the scene holds
	/// them: the shipped SystemAssets lists and composition, the managers, and the play screen.
	/// </summary>
	internal static class ServiceScene
	{
		public static void Run(IEnumerator routine)
		{
			while (routine.MoveNext()) { }
		}

		/// <summary>The boot objects and the loaded save data, with the shipped composition.</summary>
		public static void Boot()
		{
			Screens.SystemAssets();
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";

			GameObject sound = new GameObject("SoundManager");
			sound.AddComponent<SoundManagerScript>().Set("m_BGMSource", sound.AddComponent<AudioSource>()).Set("m_SE", new AudioClip[2]);
			new GameObject("InputManager").AddComponent<InputManagerScript>();
			LoadingDisplay();

			StageCompositionManager.Instance.compositionData = Resources.Load<StageComposition>("Composition/StageComposition");
			SaveDataManaged.Load();
			Run(SystemLanguageManager.InitData());

			GameObject utility = new GameObject("UtilityManager");
			utility.SetActive(false);
			GameObject ad = Child(utility, "Ad");
			AdInstanceAccessor accessor = ad.AddComponent<AdInstanceAccessor>()
				.Set("m_AdfurikunMovieRewardUtility", ad.AddComponent<AdfurikunMovieRewardUtility>())
				.Set("m_AdfurikunInterstitialUtility", ad.AddComponent<AdfurikunUtility>());
			GameObject splash = Child(utility, "Splash");
			splash.AddComponent<Animator>();
			utility.AddComponent<UtilityManagerScript>().Set("m_AdAccessor", accessor).Set("splashView", splash.AddComponent<SplashView>());
			utility.SetActive(true);
		}

		/// <summary>The network manager with its shipped setting, its root pointed at the server's stand-in stubs/Server as the Player's start does.</summary>
		public static NetworkManagerScript Network()
		{
			NetworkManagerScript network = new GameObject("NetworkManager").AddComponent<NetworkManagerScript>();
			Host.LoadSerializedFields(network, "NetworkManager");
			return network.Set("m_ApiRoot", "file://" + Path.GetFullPath(Path.Combine(Application.dataPath, "..", "stubs", "Server")) + "/");
		}

		private static T Ui<T>(GameObject parent, string name) where T : Component
		{
			return Child(parent, name).AddComponent<T>();
		}

		private static T Dialog<T>(GameObject parent, string name) where T : RewardMovieDialogController
		{
			GameObject root = Child(parent, name);
			return root.AddComponent<T>().Set("dialog", Child(root, "Dialog").AddComponent<Animator>()).Set("closeTime", 0.1f);
		}

		/// <summary>
		/// The play screen, entered through the layer manager on the fifth question of the second
		/// stage, as the question-select screen leaves it (the stage's resources cached).
		/// </summary>
		public static GameLayerScript Game()
		{
			const int STAGE = 1;
			new GameObject("PhysicsDrawManager").AddComponent<PhysicsDrawManagerScript>();
			new GameObject("QuestionManager").AddComponent<QuestionManagerScript>();
			new GameObject("GravityManager").AddComponent<GravityManagerScript>();

			StageInformation stage = GameData.Composition.stageList[STAGE].stage;
			Host.RegisterPrefab(stage.gameBg.assetPath, new GameObject(stage.gameBg.assetName));
			StageselectResource resource = new StageselectResource();
			resource.Load(stage);
			GameData.GameAssetCacheList.AddCacheList(stage.displayedStageName, resource);
			GameData.PlayStageIndex = STAGE;
			GameData.PlayMenuItemIdx = 4;

			GameObject game = new GameObject("GameLayer");
			game.SetActive(false);
			GameLayerScript layer = game.AddComponent<GameLayerScript>();
			RecoverRewardMovieDialogController recover = Dialog<RecoverRewardMovieDialogController>(game, "RecoverDialog");
			recover.Set("textDisplay", Child(recover.gameObject, "Text")).Set("textEmpty", Child(recover.gameObject, "TextEmpty"));
			Type adType = typeof(GameLayerScript).GetNestedType("AdfuriCallbackType", System.Reflection.BindingFlags.NonPublic);
			Array adTypes = Array.CreateInstance(adType, 2);
			adTypes.SetValue(Enum.ToObject(adType, 0), 0);
			adTypes.SetValue(Enum.ToObject(adType, 1), 1);
			GameObject resultUI = Child(game, "ResultUI");
			resultUI.AddComponent<Animator>();
			layer.Set("m_ResultObject", Ui<ResultDisplay>(game, "Result").Set("objectOneHand", Child(game, "OneHand")).Set("objectOther", Child(game, "Other")))
				.Set("m_MaskObject", Child(game, "Mask"))
				.Set("m_FieldBlocks", new SpriteRenderer[0])
				.Set("m_ResultUI", resultUI)
				.Set("m_Stamina", Ui<Text>(game, "Stamina"))
				.Set("m_RecoverRemainTime", Ui<Text>(game, "RecoverRemainTime"))
				.Set("m_HitMovieDialog", Dialog<HintRewardMovieDialogController>(game, "HintDialog"))
				.Set("m_RecoverMovieDialog", recover)
				.Set("m_CreateAdCallbackType", adTypes)
				.Set("m_RecoverButton", Child(game, "RecoverButton"))
				.Set("m_SETime", 0.5f);

			LayerManagerScript manager = Screens.GameOnly(game, layer);
			manager.SetNextLayer(LayerManagerScript.MainLayer.GAME);
			return layer;
		}
	}
}
