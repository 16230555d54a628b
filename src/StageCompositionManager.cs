/*
 * Process-wide holder for one StageComposition; the instance is created once statically, and the
 * data is set and read directly.
 */
using jp.co.lanvivia.physics.data;

/// <summary>
/// 読み込んだステージ成形データの保持
/// </summary>
public class StageCompositionManager
{
	private static readonly StageCompositionManager instance = new StageCompositionManager();

	public static StageCompositionManager Instance { get { return instance; } }

	/// <summary>
	/// AssetBundleLoaderLayerScriptが読み込んだコンポジション
	/// </summary>
	public StageComposition compositionData { get; set; }
}
