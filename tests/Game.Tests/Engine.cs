using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts the engine stand-in afresh on its own save folder, with the game's static
	/// state as at a fresh start of the app.
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string SaveFolder;

		protected EngineTest()
		{
			SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Restart();
		}

		/// <summary>The app is started again on the same save folder: statics and objects are gone.</summary>
		protected void Restart()
		{
			Host.Reset(SaveFolder);
			foreach (Type t in typeof(GameData).Assembly.GetTypes())
			{
				if (!t.ContainsGenericParameters) ResetStatics(t);
			}
			StageCompositionManager.Instance.compositionData = null;
		}

		private static readonly Dictionary<FieldInfo, object> s_Initial = new Dictionary<FieldInfo, object>();

		/// <summary>Puts a type's static fields back to the values they had at the start of the process.</summary>
		private static void ResetStatics(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral) continue;
				if (f.IsInitOnly)
				{
					if (f.GetValue(null) is System.Collections.IList list && !list.IsReadOnly && !list.IsFixedSize) list.Clear();
					else if (f.GetValue(null) is System.Collections.IDictionary dict && !dict.IsReadOnly) dict.Clear();
					continue;
				}
				if (!s_Initial.ContainsKey(f)) s_Initial[f] = f.GetValue(null);
				object initial = s_Initial[f];
				f.SetValue(null, initial == null || initial is string || initial.GetType().IsValueType || initial is Delegate || initial is UnityEngine.Object
					? initial : Activator.CreateInstance(initial.GetType()));
			}
		}

		public void Dispose()
		{
			try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
		}
	}

	/// <summary>Builds a stage composition in code, as the composition asset would hold it.</summary>
	public static class TestComposition
	{
		public static StageInformation Stage(int uid, int openInit = 10, int oneByOne = 0)
		{
			StageInformation stage = ScriptableObject.CreateInstance<StageInformation>();
			stage.stageUID = uid;
			stage.displayedStageName = "stage" + uid;
			stage.openInitUnlockQuestionNum = openInit;
			stage.oneByOneOpenQuestionLimit = oneByOne;
			for (int i = 1; i <= GameData.MENU_ITEM_MAX; i++)
			{
				QuestionInformation q = ScriptableObject.CreateInstance<QuestionInformation>();
				q.questionUID = (uint)((uid - 1) * GameData.MENU_ITEM_MAX + i);
				stage.questions.Add(q);
			}
			return stage;
		}

		public static StageComposition.Data Data(StageInformation stage, int nextOpenQCount = 10, int nextOpenStageCount = -1, params StageInformation[] next)
		{
			UnlockStageCondition unlock = ScriptableObject.CreateInstance<UnlockStageCondition>();
			unlock.nextOpenQCount = nextOpenQCount;
			unlock.nextOpenStageCount = nextOpenStageCount;
			unlock.nextStages.AddRange(next);
			return new StageComposition.Data { stage = stage, unlockCondition = unlock };
		}

		/// <summary>Sets the composition where the program keeps it; the tutorial is the first stage.</summary>
		public static StageComposition Install(int tutorialCount, IEnumerable<StageInformation> tutorialUnlocks, params StageComposition.Data[] stages)
		{
			StageComposition composition = ScriptableObject.CreateInstance<StageComposition>();
			composition.stageList.AddRange(stages);
			composition.allPlatformStageCount = stages.Length;
			composition.tutorial = ScriptableObject.CreateInstance<TutorialInformation>();
			composition.tutorial.stage = stages[0].stage;
			composition.tutorial.count = tutorialCount;
			composition.tutorial.unlockStages.AddRange(tutorialUnlocks);
			StageCompositionManager.Instance.compositionData = composition;
			return composition;
		}
	}
}

namespace Game.Tests
{
	/// <summary>Sets the serialized fields of a component the way a scene or prefab holds them.</summary>
	public static class Scene
	{
		public static T Set<T>(this T component, string field, object value) where T : UnityEngine.Object
		{
			return Player.Boot.Wire(component, field, value);
		}

		public static GameObject Child(GameObject parent, string name)
		{
			return Player.Prefabs.Child(parent, name);
		}
	}
}
