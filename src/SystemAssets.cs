/*
 * A scene component holding inspector lists of AssetInformation, one list per asset kind. Static
 * getters index each list by an enum value, so each list's order must match its enum. Instance
 * finds the component on first use and caches it, so one must be loaded before any getter runs.
 */
using jp.co.zenvelia.resman.res;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// アセット情報
/// </summary>
public class SystemAssets : MonoBehaviour
{
    // [ScriptableObject]
    public List<AssetInformation> scriptableObjects;

    // [Binary]
    public List<AssetInformation> binaries;

    // [UI]
    public List<AssetInformation> uis;

    // [Sprite]
    public List<AssetInformation> sprites;

    // [Audio]
    public List<AssetInformation> audios;

    private static SystemAssets instance;

    /// <summary>
    /// instanceのプロパティ
    /// </summary>
    public static SystemAssets Instance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType searches loaded active objects. A null result is not cached, so
                // later calls search again.
                instance = FindObjectOfType(typeof(SystemAssets)) as SystemAssets;
            }
            return instance;
        }
    }

    /// <summary>
    /// アセット情報の取得
    /// </summary>
    public static AssetInformation GetScriptableObjectInfo(SystemAssetsEnum.ScriptableObject type)
    {
        // An enum value at or beyond the list's count throws ArgumentOutOfRangeException, as do
        // the other getters below.
        return Instance.scriptableObjects[(int)type];
    }

    /// <summary>
    /// アセット情報の取得
    /// </summary>
    public static AssetInformation GetBinaryInfo(SystemAssetsEnum.Binary type)
    {
        return Instance.binaries[(int)type];
    }

    /// <summary>
    /// アセット情報の取得
    /// </summary>
    public static AssetInformation GetUIInfo(SystemAssetsEnum.UI type)
    {
        return Instance.uis[(int)type];
    }

    /// <summary>
    /// アセット情報の取得
    /// </summary>
    public static AssetInformation GetSpriteInfo(SystemAssetsEnum.Sprite type)
    {
        return Instance.sprites[(int)type];
    }

    /// <summary>
    /// アセット情報の取得
    /// </summary>
    public static AssetInformation GetAudioInfo(SystemAssetsEnum.Audio type)
    {
        return Instance.audios[(int)type];
    }
}
