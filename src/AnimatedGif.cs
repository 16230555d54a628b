/*
 * Draws a test button that asks the serialized AdfurikunUtility to show an interstitial ad for
 * this object at index 0; two handlers only log.
 */
using UnityEngine;
using jp.co.lanvivia.bakabonq.sns;

public class AnimatedGif : MonoBehaviour {
    // スクリプトインスペクタからマネージャをセットする
    [SerializeField]
    private AdfurikunUtility m_WebView;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    /// <summary>
    /// The rect follows the screen size on each GUI pass: on 1080x1920 it spans x 390–690 and y
    /// 1820–1920.
    /// </summary>
    private void OnGUI() {
        int width = Screen.width;
        int height = Screen.height;
        // テスト用ボタン
        if( GUI.Button(new Rect( width / 2 - 150, height - 100, 300, 100), "View Change") ) {
            m_WebView.showIntersAd( gameObject, 0 );
        }
    }
    
    private void AdfurikunIntersAdClose( int _index ){
        Debug.Log( "!!!! AdfurikunIntersAdClose" );
    }
    
    private void AdfurikunIntersAdNotDisplayed( int _index ){
        Debug.Log( "!!!! AdfurikunIntersAdNotDisplayed" );
    }
}
