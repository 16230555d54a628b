/*
 * Maps a stage's display name to its loaded StageselectResource. Adding under an existing name
 * replaces the stored entry, and lookups of unknown names return null.
 */
using System.Collections.Generic;

/// <summary>
/// 道ごとのリソースのキャッシュ（キーは道の表示名）
/// </summary>
public class CacheListScript
{
	private readonly Dictionary<string, StageselectResource> m_CacheList = new Dictionary<string, StageselectResource>();

	/// <summary>
	/// キャッシュされていなければnull
	/// </summary>
	public StageselectResource GetData(string _stageName)
	{
		StageselectResource _resource;
		return m_CacheList.TryGetValue(_stageName, out _resource) ? _resource : null;
	}

	public void AddCacheList(string _stageName, StageselectResource _resource)
	{
		m_CacheList[_stageName] = _resource;
	}
}
