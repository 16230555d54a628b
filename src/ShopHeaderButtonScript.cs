/*
 * Routes the shop header's buttons. Each UI button passes one of three fixed strings to OnClick,
 * which plays the button sound and then returns to the previous layer, opens the option layer, or
 * calls the deep link. The deep-link button is shown or hidden once at Start from
 * GameData.ShowMirrativFlag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ショップヘッダーのボタンスクリプト
/// </summary>
public class ShopHeaderButtonScript : MonoBehaviour
{
		[SerializeField]
		private GameObject m_MirrativButton;
	
		/// <remarks>イベントを受けた時は<c>OnClick()</c>を利用して欲しいのでprivateにしておく</remarks>
		private const string BACK = "back";
		private const string MENU = "menu";
		private const string MIRRATIV = "mirrativ";

		private void Start()
		{
			m_MirrativButton.SetActive(GameData.ShowMirrativFlag);
		}
	
		/// UnityEngine.UI ボタンがクリックされた時に呼び出される
		public void OnClick( string _param )
		{
			// SE再生
			SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);

			// An unmatched string still plays the sound but changes nothing.
			switch(_param) 
	    {
        // 戻るボタン
        case BACK:
            SingletonScript<LayerManagerScript>.Instance.ChangePrevLayer();
            break;

        // メニューボタンタップ時
        case MENU:
            SingletonScript<LayerManagerScript>.Instance.SetNextLayer(LayerManagerScript.MainLayer.OPTION, true);
            break;

        case MIRRATIV:
            SingletonScript<UtilityManagerScript>.Instance.CallMirrativDeepLink();
            break;
	    }
		}
}
