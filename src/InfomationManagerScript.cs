/*
 * Keeps a list of notice URLs sent by the server and shows them one after another in a single
 * popup window. SetInfomationList sorts the entries by priority and replaces the stored list.
 * InfomationNotificationPopup then loads and instantiates the popup asset and starts a coroutine.
 * That coroutine opens each URL and polls the popup's IsEnd flag once per frame before moving on.
 * When every URL has been shown, it empties the list, releases the asset reference and destroys
 * the popup. The popup field is null except while this runs, and IsInfomationPopupDraw reports
 * that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfomationManagerScript : SingletonScript<InfomationManagerScript>
{
    /*----------------------------------------------------------------------
     *
	 *  Field
	 *  
	----------------------------------------------------------------------*/
	private CollaboPopupWindow m_InfomationPopup;
	private List<string> m_UrlList;
	private jp.co.zenvelia.resman.res.GameAsset m_CollaboPopupWindowAsset;

    /*----------------------------------------------------------------------
     *
	 *  Properties
	 *  
	----------------------------------------------------------------------*/
	public bool IsInfomationPopupDraw{
		get{
			return (m_InfomationPopup != null);
		}
	}

    /*----------------------------------------------------------------------
     *
	 *  Initialize
	 *  
	----------------------------------------------------------------------*/
	void Awake() {
		// A second copy of this manager removes its own GameObject, so only the singleton instance
		// keeps the list and the popup.
		if ( this != InfomationManagerScript.Instance ) {
			Destroy( this.gameObject );
			return;
		}
		
		//シーン切り替えしても、このオブジェクトが消されないように設定
		GameObject.DontDestroyOnLoad( this.gameObject );

		m_InfomationPopup = null;
		m_UrlList = new List<string>();
	}

    /*----------------------------------------------------------------------
     *
	 *  Methods
	 *  
	----------------------------------------------------------------------*/
	
	//! お知らせリストの設定
	//! サーバからは優先度降順で送られているはずなので昇順に器詰めなおしておく
	public void SetInfomationList(List<object> _list){
		if(_list == null){
			return;
		}
		
		// Sort
		_list.Sort(
			delegate(object a, object b){
				Dictionary<string, object> aData = a as Dictionary<string, object>;
				Dictionary<string, object> bData = b as Dictionary<string, object>;
				// The unbox only works when each "priority" is a boxed long. A result below zero
				// puts a first, so the order is ascending: priorities 3 and 1 give 3 - 1 = 2,
				// which places the priority-1 entry first.
				return (int)(long)aData["priority"] - (int)(long)bData["priority"];
			}
		);
		
		// Data 設定
		// A second call replaces the earlier list rather than adding to it.
		m_UrlList.Clear();
		foreach(object _data in _list){
			Dictionary<string, object> _postData = _data as Dictionary<string, object>;
			// Each entry must be a dictionary with a string "url". The URLs keep the sorted order,
			// which is the order the popup shows them in.
			m_UrlList.Add( (string)_postData["url"] );
		}
	}
	
	//! お知らせポップアップ
	public void InfomationNotificationPopup(){
		// ポップアップ描画中
		if(m_InfomationPopup != null){
			// A call while the popup is showing does nothing, so the list is never walked twice at
			// the same time.
			return;
		}
		
		// ポップアップデータ設定
		if(m_UrlList.Count <= 0){
			// With no URLs, no asset is loaded and no popup is created.
			return;
		}

		// Reviewer Mode
		if(GameData.IsReviewMode){
			return;
		}
		
		// 初期化
		m_CollaboPopupWindowAsset = jp.co.zenvelia.resman.res.AssetLoadManager.Instance.GetAsset( SystemAssets.GetUIInfo(SystemAssetsEnum.UI.CollaboPopupWindow) );
		GameObject _popupObject = GameObject.Instantiate( m_CollaboPopupWindowAsset.Asset as GameObject ) as GameObject;
		m_InfomationPopup = _popupObject.GetComponent<CollaboPopupWindow>();
		
		// Started by name, so it runs as a coroutine on this object and the method returns before
		// any URL is shown.
		StartCoroutine("InfomationNotificationDraw");
	}
	
	IEnumerator InfomationNotificationDraw(){
		foreach(string _url in m_UrlList){
			m_InfomationPopup.OpenURL( _url );
			// Waits for the nested coroutine to finish, so the next URL opens only after the popup
			// reports the current one ended.
			yield return StartCoroutine("WaitPopupWindow");
		}
		
		// 終わったら消す
		// The shown notices are dropped, so a later call shows only a list set after this one.
		m_UrlList.Clear();
		// ReleaseAssetRef's return value is stored back into the field, which replaces the handle
		// taken in InfomationNotificationPopup.
		m_CollaboPopupWindowAsset = jp.co.zenvelia.resman.res.AssetLoadManager.Instance.ReleaseAssetRef( m_CollaboPopupWindowAsset );
		Destroy( m_InfomationPopup.gameObject );
		// Clearing the field re-enables InfomationNotificationPopup and makes
		// IsInfomationPopupDraw false.
		m_InfomationPopup = null;
	}
	
	IEnumerator WaitPopupWindow(){
		// Checks once per frame until the popup sets IsEnd.
		while(m_InfomationPopup.IsEnd == false){
			yield return null;
		}
	}
}
