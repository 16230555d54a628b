/*
 * Starts loading one stage's music, backgrounds, optional mask and per-question thumbnails, and
 * reports completion by checking each asset's Finished flag.
 */
using System.Linq;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;

/// <summary>
/// 道ひとつ分の選択画面とゲーム画面のリソース
/// </summary>
public class StageselectResource
{
	public GameAsset menuBgm;
	public GameAsset gameBgm;
	public GameAsset gameBg;
	public GameAsset defaultViewBG;
	public GameAsset maskForDefaultViewBG;		// マスクの無い道はnull
	public GameAsset[] thumbnails;				// 問題ごとのサムネイル

	/// <summary>
	/// 道のリソースの読み込みを開始する（完了はIsLoadCompleteで確認）
	/// </summary>
	public void Load(StageInformation _stage)
	{
		menuBgm = GetAsset(_stage.menuBgm);
		gameBgm = GetAsset(_stage.gameBgm);
		gameBg = GetAsset(_stage.gameBg);
		defaultViewBG = GetAsset(_stage.defaultViewBG);
		maskForDefaultViewBG = GetAsset(_stage.maskForDefaultViewBG);
		// One thumbnail per question, in question order; a question without thumbnail info gets a
		// null entry.
		thumbnails = _stage.questions.Select(_q => GetAsset(_q.thumbnail)).ToArray();
	}

	public bool IsLoadComplete()
	{
		GameAsset[] _assets = { menuBgm, gameBgm, gameBg, defaultViewBG, maskForDefaultViewBG };
		// Null entries count as finished, so absent optional assets never hold up completion.
		return _assets.Concat(thumbnails).All(_a => _a == null || _a.Finished);
	}

	private static GameAsset GetAsset(AssetInformation _info)
	{
		return _info == null ? null : AssetLoadManager.Instance.GetAsset(_info);
	}
}
