/*
 * Builds the shop's scrolling button list from raw shop data, keeps one button selected and
 * mirrored in the detail window, and sends purchase and restore requests. The selection lives in
 * m_PrevIndex, which starts at 2 and is read by the play, purchase and restore paths. Purchase and
 * restore block input through InputManagerScript until a result handler unblocks it, and each
 * completed item is applied through an executor from ExecutorFactory.
 */
using UnityEngine;
using System.Collections.Generic;

using jp.co.zenvelia.resman;
using jp.co.zenvelia.resman.res;

using jp.co.lanvivia.physics.data;

namespace jp.co.lanvivia.physics.newui.shop
{
  public class ShopListScript : MonoBehaviour
  {
    [SerializeField]
    private RectTransform m_ScrollRect;
    [SerializeField]
    private RectTransform m_ScrollRoot;
    [SerializeField]
    private ShopDetailWindowScript m_ShopDetailWindow;
    [SerializeField]
    private GameObject m_Connecting;

    private List<ShopButtonScript> m_ShopButtons = new List<ShopButtonScript>();

    /// <summary>
    /// Held from CreateShopButtonList until ReleaseShopButton returns the reference to the asset
    /// manager.
    /// </summary>
    private GameAsset m_ShopButtonAsset;
    private int m_PrevIndex;

    public void CreateShopButtonList(List<object> _list)
    {
      m_ShopButtons.Clear();
      // Index 2 is selected first, so the list needs at least three entries, or the window setup
      // below throws.
      m_PrevIndex = 2;

      var _alm = AssetLoadManager.Instance;
      m_ShopButtonAsset = _alm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.ShopButton));

      int _count = _list.Count;

      for (int _i = 0; _i < _count; ++_i)
      {
        GameObject _go = (GameObject)GameObject.Instantiate(m_ShopButtonAsset.Asset);
        RectTransform _rtf = ((RectTransform)_go.transform);
        _rtf.SetParent(m_ScrollRoot, false);

        //最初だけ初期化後に画像変更にしたい為、ここで判断しておく
        bool _firstly_selected = (m_PrevIndex == _i) ? true : false;

        //初期化処理
        var _sbs = _go.GetComponent<ShopButtonScript>();
        // Each entry is registered in ShopPurchaseData under its stage label as it is built.
        var _sd = new ShopData(_list[_i]);
        ShopPurchaseData.ShopDataAdd(_sd.StageLabel, _sd);

        // The callback passes its string to OnButtonClick, which parses it as the button index.
        _sbs.Initialize(_i, _sd, _firstly_selected, (string _args) =>
        {
          OnButtonClick(_args);
        });
        m_ShopButtons.Add(_sbs);
      }

      m_ShopDetailWindow.InitializeWindow(m_ShopButtons[m_PrevIndex].GetShopData, m_ShopButtons[m_PrevIndex].FrameColor);
    }

    public void ReleaseShopButton()
    {
      // Destroys every child of the scroll root; m_ShopButtons is only cleared by the next
      // CreateShopButtonList.
      foreach (Transform _trans in m_ScrollRoot)
      {
        GameObject.Destroy(_trans.gameObject);
      }
      var _alm = AssetLoadManager.Instance;
      m_ShopButtonAsset = _alm.ReleaseAssetRef(m_ShopButtonAsset);
    }

    public void OnClickPlayStage()
    {
      SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);

      ShopButtonScript _sbs = m_ShopButtons[m_PrevIndex];
      ShopData _sd = _sbs.GetShopData;

      StageInformation _si = GameData.GetStageInformationFromStageLabel(_sd.StageLabel);
      // A label with no stage information leaves the layer unchanged.
      if (_si == null)
      {
        return;
      }
      GameData.PlayStageIndex = GameData.GetPageIndexFromStageCompositionData(_si);

      var _lmg = SingletonScript<LayerManagerScript>.Instance;
      _lmg.SetNextLayer(LayerManagerScript.MainLayer.QUESTION_SELECT, false);
    }

    public void OnButtonClick(string _args)
    {
      // The detail window's item creation is interrupted first, then focus moves from the old
      // button to the new one and the window shows the new entry.
      m_ShopDetailWindow.InterruptCreateListItem();

      SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
      m_ShopButtons[m_PrevIndex].FocusOffAnimationStart();
      int _current_index = int.Parse(_args);
      m_ShopButtons[_current_index].FocusOnAnimationStart();
      m_ShopDetailWindow.InitializeWindow(m_ShopButtons[_current_index].GetShopData, m_ShopButtons[_current_index].FrameColor);
      m_PrevIndex = _current_index;
    }

    public void OnClickPurchase()
    {
      SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
      m_Connecting.SetActive(true);
      // The connecting overlay and blocked input stay on until OnPurchaseFinished or
      // OnPurchaseFailed turns them off; the request carries this object's name.
      SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
      ShopButtonScript _sbs = m_ShopButtons[m_PrevIndex];
      PurchaseManager.PurchaseRequest(_sbs.GetShopData.SKU, this.gameObject.name);
    }

    public void OnClickRestore()
    {
      SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
      // Restore blocks input without showing the connecting overlay; both restore handlers unblock
      // it.
      SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
      PurchaseManager.RestoreRequest(this.gameObject.name);
    }

    private void OnPurchaseFinished(string _sku)
    {
      Debug.Log("Unity **_sku: " + _sku);
      Debug.Log("Unity **OnPurchaseFinished**");
      SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

      ShopButtonScript _sbs = m_ShopButtons[m_PrevIndex];
      ShopData _sd = _sbs.GetShopData;
      // The purchase applies to the currently selected button, whose SKU was requested.
      jp.co.lanvivia.physics.shop.ExecutorFactory.create(_sd).Exec();
      SingletonScript<UtilityManagerScript>.Instance.CreateCommonDialogCanvas(_sd.ButtonLabel + "を購入しました", "OK", () =>
      {
        m_ShopDetailWindow.InitializeWindow(_sd, _sd.FrameColor);
        if (GameData.IsSpecifyStageUnlock == true)
        {
          GameData.IsSpecifyStageUnlock = false;
          var _lmg = SingletonScript<LayerManagerScript>.Instance;
          _lmg.SetNextLayer(LayerManagerScript.MainLayer.QUESTION_SELECT, false);
        }
      }, 26);

      m_Connecting.SetActive(false);
    }

    private void OnPurchaseFailed(string _errorCode)
    {
      Debug.Log("Unity **OnPurchaseFailed**");
      SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

      // Error code "7" selects the registered-error text and any other code the generic
      // purchase-error text.
      if (_errorCode == "7")
      {
        string _line = SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_registered_error);
        SingletonScript<UtilityManagerScript>.Instance.CreateCommonDialogCanvas(_line, "OK", () => { }, 26);
      } else
      {
        string _line = SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_purchase_error);
        SingletonScript<UtilityManagerScript>.Instance.CreateCommonDialogCanvas(_line, "OK", () => { }, 26);
      }
      m_Connecting.SetActive(false);
    }

    private void OnPurchaseRestored(string _skus)
    {
      Debug.Log("Unity **OnPurchaseRestored**");
      SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

      string _line = SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_succeess_restoration);

      // Each restored SKU is looked up among the buttons and applied; SKUs without a button are
      // skipped.
      if (!string.IsNullOrEmpty(_skus))
      {
        // "a,b" gives two SKUs; each is matched by a linear search over the buttons, so a repeated
        // SKU is applied again.
        string[] _skuArray = _skus.Split(',');
        int _lim_j = _skuArray.Length;

        for (int _j = 0; _j < _lim_j; ++_j)
        {
          int _n_lim = m_ShopButtons.Count;
          ShopData _itera = null;
          for (int _i = 0; _i < _n_lim; ++_i)
          {
            if (_skuArray[_j] == m_ShopButtons[_i].GetShopData.SKU)
            {
              _itera = m_ShopButtons[_i].GetShopData;
              break;
            }
          }

          if (_itera == null)
          {
            continue;
          }
          jp.co.lanvivia.physics.shop.ExecutorFactory.create(_itera).Exec();
        }
      }

      // After applying, the window is refreshed for the selected button and RestoreFlag is set
      // even when no SKU matched or the string was empty.
      m_ShopDetailWindow.InitializeWindow(m_ShopButtons[m_PrevIndex].GetShopData, m_ShopButtons[m_PrevIndex].FrameColor);
      GameData.RestoreFlag = true;
      m_Connecting.SetActive(false);
    }

    private void OnPurchaseRestoreFailed()
    {
      Debug.Log("Unity **OnPurchaseRestoreFailed**");
      // A failed restore just unblocks input and hides the overlay, with no message.
      SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
      m_Connecting.SetActive(false);
    }
  }
}
