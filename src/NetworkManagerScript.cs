/*
 * Sets up, in Awake, a dimmed background and two loading indicators as children of this persistent
 * object. ShowConnectView and HideConnectView switch the background and the large indicator
 * together. They add or remove one input-block entry based on whether the background is already
 * active, so repeated shows or repeated hides do not stack. RequestApi is a coroutine that shows
 * that view, waits for a WWW download and parses the text with MiniJSON. It then hides the view
 * and passes the parsed dictionary, or null, to the caller. IsConnecting reports the large
 * indicator's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Owns the connection overlay and loading indicators. The shop list and shop detail calls request
/// the game's server with WWW under m_ApiRoot and call back on a later frame; the other server
/// calls invoke their callbacks synchronously, before returning, with fixed results.
/// </summary>
public class NetworkManagerScript : SingletonScript<NetworkManagerScript>
{
    /*----------------------------------------------------------------------
     *
	 *  static
	 *  
	----------------------------------------------------------------------*/
    private const string FAILED_CALLBACK_PARAM = "failed";
    private const string MAINTENANCE_PARAM = "isMaintenance";

    // APIのパス (m_ApiRootからの相対)
    private const string API_SHOP_LIST = "shop_list";
    /// <summary>
    /// With m_ApiRoot ending in "/", each request URL is that root with the path name appended
    /// directly.
    /// </summary>
    private const string API_SHOP_DETAIL = "shop_detail";

    /*----------------------------------------------------------------------
     *
	 *  Field
	 *  
	----------------------------------------------------------------------*/
    // APIのルートURL ("/"で終わる). The shipped value is in the scene's settings
    // (Assets/Resources/NetworkManager.json).
    [SerializeField]
    private string m_ApiRoot;

    /// <summary>
    /// Cached in Awake from the AssetLoadManager singleton and used to load the indicator assets.
    /// </summary>
    private jp.co.zenvelia.resman.res.AssetLoadManager loadManager;
    private jp.co.zenvelia.resman.res.GameAsset m_IndicatorAsset;
    private jp.co.zenvelia.resman.res.GameAsset m_IndicatorSmallAsset;
    private jp.co.zenvelia.resman.res.GameAsset m_Connection_FailedAsset;
    private Transform m_SelfTrans;
    private GameObject m_ConnectBG;
    private GameObject m_Indicator;
    private GameObject m_IndicatorSmall;
    private Transform m_FailedDialog;

    /*----------------------------------------------------------------------
     *
	 *  Properties
	 *  
	----------------------------------------------------------------------*/
    public bool IsConnecting
    {
        get
        {
            // Follows the large indicator only. ShowConnectSmallView does not affect it.
            return m_Indicator.activeInHierarchy;
        }
    }

    void Awake()
    {
        // A second copy destroys its own GameObject before creating any overlay objects.
        if (this != NetworkManagerScript.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        loadManager = jp.co.zenvelia.resman.res.AssetLoadManager.Instance;

        //シーン切り替えしても、このオブジェクトが消されないように設定
        GameObject.DontDestroyOnLoad(this.gameObject);

        // SelfTrans
        m_SelfTrans = this.transform;

        // コネクション中
        m_ConnectBG = SingletonScript<UtilityManagerScript>.Instance.CreateBlackBG(100, 0.9f).gameObject;
        // Parented under this object, so it lives on across scene loads along with it.
        m_ConnectBG.transform.parent = m_SelfTrans;
        m_ConnectBG.gameObject.SetActive(false);

        m_IndicatorAsset = loadManager.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.Indicator));
        m_Indicator = GameObject.Instantiate(m_IndicatorAsset.Asset as GameObject) as GameObject;
        m_Indicator.SetActive(false);
        // Both indicators start hidden under this object, like the background.
        m_Indicator.transform.parent = m_SelfTrans;

        m_IndicatorSmallAsset = loadManager.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.IndicatorSmall));
        m_IndicatorSmall = GameObject.Instantiate(m_IndicatorSmallAsset.Asset as GameObject) as GameObject;
        m_IndicatorSmall.SetActive(false);
        m_IndicatorSmall.transform.parent = m_SelfTrans;
    }

    //! コネクション中
    public void ShowConnectView()
    {
        // Without the background (before Awake has run) the call does nothing, including the input
        // block.
        if (m_ConnectBG == null)
        {
            return;
        }
        Debug.Log("*** ShowConnectView");

        // Acts only when the background is hidden, so Show, Show, Hide adds one block entry and
        // removes it again. When InputManagerScript.Instance is null, the view is shown without a
        // block.
        if (!m_ConnectBG.activeSelf && InputManagerScript.Instance != null)
        {
            // Adds one input-block entry while the view is shown, which HideConnectView removes.
            SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
        }

        m_ConnectBG.SetActive(true);
        m_Indicator.SetActive(true);
    }

    //! コネクション解除
    public void HideConnectView()
    {
        if (m_ConnectBG == null)
        {
            return;
        }
        Debug.Log("*** HideConnectView");

        // Show, Hide, Hide removes one entry, because the second Hide finds the background already
        // hidden.
        if (m_ConnectBG.activeSelf && InputManagerScript.Instance != null)
        {
            // Removes the view's own input-block entry only, so a hidden view lifts no block owned
            // by another caller.
            SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
        }

        m_ConnectBG.SetActive(false);
        m_Indicator.SetActive(false);
    }
    //! コネクション中
    public void ShowConnectSmallView()
    {
        if (m_IndicatorSmall == null)
        {
            return;
        }
        // The small indicator has no background and no input block, so input stays usable while it
        // shows.
        m_IndicatorSmall.SetActive(true);
    }

    //! コネクション解除
    public void HideConnectSmallView()
    {
        if (m_IndicatorSmall == null)
        {
            return;
        }
        m_IndicatorSmall.SetActive(false);
    }

    //! コネクション解除
    public void HideConnectAll()
    {
        Debug.Log("*** HideConnectAll");
        // Hides the large view first, so its input-block entry is removed if it was shown.
        HideConnectView();
        HideConnectSmallView();
    }

    /*----------------------------------------------------------------------
     *
	 *  API通信
	 *  
	----------------------------------------------------------------------*/

    /************************************************************************
    
	 *  @title  定例API
	
	************************************************************************/
    public void PostCleared(int _stage, int _drawCnt)
    {
    }

    /************************************************************************
    
	 *  @title  鍵解除
	 
	 *  @param	_key	unlock_key/key_1/key_2/key_3
	
	************************************************************************/
    public void PostUnlockKey(string _key, Action<Int64> _callback)
    {
        // The callback runs before this method returns, with -1.
        _callback(-1L);
    }

    public void PostRegisterFBUserId(string _fbUserId)
    {
    }

    /************************************************************************
    
	 *  @title unlockキー有り数取得
	
	 *  @brief unlockキーのうち、解除可能なキーを持っている数

	 *  @param _callback	解除可能なキーを持っている数 ※0以下で失敗
	
	************************************************************************/
    public void GetCountUnlock(Action<int> _callback)
    {
        // -1 is at or below zero, so under the rule in the comment above callers read it as a
        // failure.
        _callback(-1);
    }

    /************************************************************************
    
	 *  @title  PLAYERデータ取得
	
	************************************************************************/
    public void GetUserInfo(System.Action _callback)
    {
        // Runs the callback at once, so any code after the caller's call runs after the callback.
        _callback();
    }

    /************************************************************************
    
	 *  @title  ステージクリアサマリ
	
	************************************************************************/
    public void GetStageSummary(Action _callback)
    {
        _callback();
    }
    public void GetStageSummary(int _offset, int _num, Action _callback)
    {
        _callback();
    }

    /************************************************************************
    
	 *  @title  ステージクリアサマリ
	
	************************************************************************/
    public void GetStageSummary(List<int> _datas, Action _callback)
    {
        // Runs the callback at once without using the list passed in.
        _callback();
    }

    /************************************************************************
    
	 *  @title  フレンドクリア表示
	
	************************************************************************/
    public void GetFriendClearInfo(int _stage, string[] _friendList, System.Action<string> _callback)
    {
        // Passes null as the friend-clear result.
        _callback(null);
    }

    /************************************************************************
    
	 *  @title  フレンドクリア表示
	
	************************************************************************/
    public void GetFriendClearInfo(string[] _friendList, System.Action _callback)
    {
        _callback();
    }

    /************************************************************************
    
	 *  @title  コンテキスト情報
	
	 *  @param	_platform	プラットフォーム
	 *  @param	_version	バージョン名
	
	************************************************************************/
    public void GetContextData(string _platform, string _version, System.Action _callback)
    {
        _callback();
    }

    /************************************************************************

     *  @title  イベント情報

	************************************************************************/
    public void GetEventInfo(System.Action _callback)
    {
        _callback();
    }


    /************************************************************************

     *  @title  イベント用ステージ情報

	************************************************************************/
    public void GetEventStageInfo(List<int> _cleardList, int _eventId, System.Action<string> _callback)
    {
        _callback(string.Empty);
    }

    public void ConsumeSerialCode(int _eventId, string _serialCode, System.Action<string> _callback)
    {
        _callback(string.Empty);
    }

    /************************************************************************
    
	 *  @title  お知らせ情報
	
	************************************************************************/
    public void GetInfomationList(System.Action<List<object>> _callback)
    {
        // If passed to InfomationManagerScript.SetInfomationList, a null list returns at once and
        // leaves any earlier notice list in place.
        _callback(null);
    }

    /************************************************************************
    
	 *  @title  ステージ編集情報
	
	************************************************************************/
    public void GetStageComposition(System.Action<List<object>> _callback)
    {
        // Null result, so callers must handle a null list.
        _callback(null);
    }

    /************************************************************************
    
	 *  @title  商品情報
	
	************************************************************************/
    public void GetShopList(System.Action<Dictionary<string, object>> _callback)
    {
        // Runs as a coroutine on this object, so the callback comes on a later frame, after
        // GetShopList has returned.
        StartCoroutine(RequestApi(API_SHOP_LIST, _callback));
    }

    /************************************************************************
    
	 *  @title  商品情報
	
	************************************************************************/
    public void GetShopDetail(List<int> _ids, System.Action<Dictionary<string, object>> _callback)
    {
        // The ids are not sent: the answer holds the descriptions of every item, and the caller
        // keeps those of the listed ones.
        StartCoroutine(RequestApi(API_SHOP_DETAIL, _callback));
    }

    public void GetShopedStage(System.Action<Dictionary<string, object>> _callback)
    {
        // Passes null, with no request made.
        _callback(null);
    }

    /************************************************************************
    
	 *  @title  API通信 (WWW)
	
	 *  @brief  m_ApiRoot + _api を取得してMiniJSONで解析する。コネクション中は表示する

	 *  @param	_callback	応答 ※通信エラー、またはJSONオブジェクトでない応答はnull
	
	************************************************************************/
    private IEnumerator RequestApi(string _api, System.Action<Dictionary<string, object>> _callback)
    {
        // Two overlapping requests share this one view: the first to finish hides it and removes
        // its input block while the other is still loading.
        ShowConnectView();

        // Starts as null so that both the error branch and a non-object answer hand null to the
        // callback.
        Dictionary<string, object> _result = null;
        // The using block disposes the WWW once its text or error has been read.
        using (WWW _www = new WWW(m_ApiRoot + _api))
        {
            // Yielding the WWW resumes this coroutine when the download has finished or failed.
            yield return _www;

            // A null or empty error string marks a successful download.
            if (string.IsNullOrEmpty(_www.error))
            {
                _result = MiniJSON.Json.Deserialize(_www.text) as Dictionary<string, object>;
            }
            else
            {
                // Logs the URL and error, and the callback still runs with the null result.
                Debug.LogWarning("*** API error " + _www.url + " : " + _www.error);
            }
        }

        // Hidden before the callback, which may start the next call.
        HideConnectView();
        _callback(_result);
    }
}
