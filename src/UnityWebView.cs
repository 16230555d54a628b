/*
 * Places a native Android web view over the screen area covered by this object's BoxCollider2D.
 * Awake finds the camera and collider, creates the Java-side view, applies the JavaScript setting
 * and the first placement, and may load the URL. LateUpdate places the native view again when the
 * position, scale or collider-size hashes differ from the stored ones. Every public method
 * forwards to the Java object, so it only works after Init in Awake and before Dispose in
 * OnDestroy.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class UnityWebView : MonoBehaviour {
	// ビューのURL
	public string url;		
	// ビューを表示しているカメラ
	public Camera viewCamera;	
	// 表示時にURLを読み込むか
	public bool isLoadOnAwake;	

	// Javascriptを有効化するか
	public bool enableJavascript;
	
	// Unity側での画面表示向き
	private WVScreenOrientation mScreenOrieantation;
	// Webビューの表示矩形
	private BoxCollider2D mCollider;
	// Updateで更新があったか取るためのハッシュ
	private int[] mTransformHashes;
	// ネイティブのWebビューオブジェクト
	private AndroidJavaObject mNativeWebView;
	
	private enum WVScreenOrientation{
		UNKNOWN, PORTRAIT, LANDSCAPE
	};
	 
	void Awake () {
		if (viewCamera == null) viewCamera = Camera.main;
		// The collider must be fetched first, because GetTransformHashes reads its bounds.
		mCollider = gameObject.GetComponent<BoxCollider2D>();
		mTransformHashes = GetTransformHashes();
		
		InitScreenOrientation();
		// Init creates mNativeWebView, and the JavaScript setting and SetNativeView calls below
		// need it.
		Init();
		
		SetJavaScriptEnabled(enableJavascript);
		SetNativeView();

		if (!url.Equals(String.Empty) && isLoadOnAwake){
			LoadURL(url);
		}
	}
	
	private void InitScreenOrientation(){
		mScreenOrieantation = WVScreenOrientation.UNKNOWN;
		
		// Any orientation other than Portrait, including PortraitUpsideDown, is recorded as
		// LANDSCAPE.
		if (Screen.orientation == ScreenOrientation.Portrait){
			mScreenOrieantation = WVScreenOrientation.PORTRAIT;
		}
		else{
			mScreenOrieantation = WVScreenOrientation.LANDSCAPE;
		}
	}
	
	void LateUpdate () {
		bool isUpdated = false;
		int[] currentTransformHashes = GetTransformHashes();
		for (int i = 0 ; i < currentTransformHashes.Length ; i++){
			if (currentTransformHashes[i] != mTransformHashes[i]){
				isUpdated = true;
				break;
			}
		}
		
		if (isUpdated){
			SetNativeView();
		}
	}
	
	public void SetVisibility(bool pIsVisible){
		mNativeWebView.Call("setVisibility", pIsVisible);
	}
	
	/// <summary>
	/// Hides the native view and releases the Java object that holds it.
	/// </summary>
	private void OnDestroy(){
		SetVisibility(false);
		mNativeWebView.Dispose();
	}
	
	/**
	 * Updateでの更新を検知するためのハッシュ
	 */
	private int[] GetTransformHashes(){
		// Hash equality stands in for value equality, so a change whose hash matches the old one
		// goes unnoticed.
		return new int[]{
			gameObject.transform.position.GetHashCode(),
			gameObject.transform.localScale.GetHashCode(),
			mCollider.bounds.size.GetHashCode(),
		};
	}
	
	private Rect CalcScreenViewRect(){
		Vector2 centerCoords = gameObject.transform.position;
		Vector2 displaySize = new Vector2(mCollider.size.x * this.transform.localScale.x, mCollider.size.y * this.transform.localScale.y);
		Vector2 upperLeftCoords = viewCamera.WorldToScreenPoint(new Vector2(centerCoords.x + mCollider.offset.x - displaySize.x / 2,centerCoords.y + mCollider.offset.y + displaySize.y / 2));
		Vector2 lowerRightCoords = viewCamera.WorldToScreenPoint(new Vector2(centerCoords.x + mCollider.offset.x + displaySize.x / 2,centerCoords.y + mCollider.offset.y - displaySize.y / 2));
				
		// Flips Unity's bottom-left screen origin to a top-left origin. For example, upper-left
		// (100,400), lower-right (300,300) and Screen.height 800 give x 100, y 400, width 200 and
		// height 100.
		return new Rect(upperLeftCoords.x, Screen.height - upperLeftCoords.y, lowerRightCoords.x - upperLeftCoords.x, upperLeftCoords.y - lowerRightCoords.y);
	}
	
	private void SetNativeView(){
		Rect nativeViewRect = CalcScreenViewRect();
		SetPosition(new Vector2(nativeViewRect.x, nativeViewRect.y));
		SetSize(new Vector2(nativeViewRect.width, nativeViewRect.height));
	}

	private void SetPosition(Vector2 pCoords){
		// Casting to int truncates, so 100.7 is sent as 100.
		mNativeWebView.Call("setPosition", (int)pCoords.x, (int)pCoords.y);
	}
	
	private void SetSize(Vector2 pSize){
		mNativeWebView.Call("setSize", (int)pSize.x, (int)pSize.y);
	}
	
	public void SetJavaScriptEnabled(bool pIsEnable){
		mNativeWebView.Call("setJavaScriptEnabled", pIsEnable);
	}

	public void LoadURL(string pUrl){
		mNativeWebView.Call("load", pUrl);
	}
	
	private void Init() {
		mNativeWebView = new AndroidJavaObject("jp.co.lanvivia.webviewplugin.WebViewPlugin");
		mNativeWebView.Call("init", gameObject.name);
	}
	public void CancelLoading (){
	}
}
