/*
 * Handles the option screen header. Escape closes an open privacy policy first, and otherwise acts
 * as the back button; header buttons route through OnClick, which plays a click sound.
 */
using UnityEngine;


public class OptionHeaderScript : MonoBehaviour {

        private const string BACK = "back";
		private const string PRIVACY_POLICY = "pp";

		[SerializeField]
		private OptionLayerScript m_OptionLayerScript = null;

	    /// <summary>
	    /// Set when a back transition starts, so repeated Escape presses start only one.
	    /// </summary>
	    private bool m_IsBack = false;


	    void Update () 
	    {
		    if ( Input.GetKeyUp( KeyCode.Escape ) )
		    {
				if (m_IsBack) return;

				// プライバシーポリシーが開いていたら、プライバシーポリシーを閉じる
				if ( SingletonScript<PrivacyPolicyViewer>.Instance.IsOpen )
				{
					SingletonScript<PrivacyPolicyViewer>.Instance.Close();
				}
				else
				{
					m_IsBack = true;
		    		OnClick( BACK );
				}
		    }
	    }


	    public void OnClick( string _param )
	    {
	    	SingletonScript<SoundManagerScript>.Instance.SEPlay( SoundManagerScript.SE.BUTTON );

		    switch ( _param )
		    {
				case BACK:
					// ボタンは押下直後に無効化されるため、
					// 擬似的にレイヤー遷移中にローディング近いものを表示する
					SingletonScript<LoadingDisplay>.Instance.Show(() => {
						// Runs when the loading display calls back; only then is m_IsBack cleared
						// and the layer told to go back.
						SingletonScript<LoadingDisplay>.Instance.Hide();
						m_IsBack = false;
						m_OptionLayerScript.OnPressHeaderBackButton();
					}, LoadingDisplay.Mode.Left);
					break;
				case PRIVACY_POLICY:
					SingletonScript<PrivacyPolicyViewer>.Instance.Open();
					break;
		    }
	    }
}
