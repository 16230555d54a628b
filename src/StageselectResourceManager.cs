/*
 * Coroutine that loads the current stage's resources once and caches them by display name;
 * currentResource reads that cache.
 */
using System.Collections;

/// <summary>
/// 起動時に現在の道のリソースを読み込み、GameData.GameAssetCacheListに登録する
/// </summary>
public class StageselectResourceManager
{
	private static readonly StageselectResourceManager instance = new StageselectResourceManager();

	public static StageselectResourceManager Instance { get { return instance; } }

	/// <summary>
	/// プレイ中の道のリソース（キャッシュに無ければnull）
	/// </summary>
	public StageselectResource currentResource
	{
		get { return GameData.GameAssetCacheList.GetData(GameData.CurrentStage.stage.displayedStageName); }
	}

	public IEnumerator Init()
	{
		string _stageName = GameData.CurrentStage.stage.displayedStageName;
		// Already cached: returns at once without loading again.
		if (GameData.GameAssetCacheList.GetData(_stageName) != null)
		{
			yield break;
		}

		StageselectResource _resource = new StageselectResource();
		_resource.Load(GameData.CurrentStage.stage);
		// Polls every frame until all assets are finished. Because caching happens only
		// afterwards, currentResource stays null until loading completes.
		while (!_resource.IsLoadComplete())
		{
			yield return null;
		}
		GameData.GameAssetCacheList.AddCacheList(_stageName, _resource);
	}
}
