/*
 * Default web view event handlers: a clicked URL opens through Application.OpenURL, and load
 * start, finish and failure are only logged. All are virtual so they can be overridden.
 */
using UnityEngine;

public class UnityWebViewEventListener : MonoBehaviour {
	
	public virtual void OnClickURL (string pUrl){
		Application.OpenURL(pUrl);
	}
	
	public virtual void OnLoadStart (string pUrl){
		Debug.Log (" *** OnLoadStart : " + pUrl);
	}

	public virtual void OnLoadFinish (string pUrl){
		Debug.Log (" *** OnLoadFinish : " + pUrl);
	}

	public virtual void OnLoadFailed (string pDescription){
		Debug.Log (" *** OnLoadFailed : " + pDescription);
	}
}
