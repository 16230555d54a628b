/*
 * Turns a description header into a new list item: one switch serves the shop layer and one the
 * question-select layer, and each creator instantiates a UI prefab from the asset manager and
 * returns its ListItemBase.
 */
using UnityEngine;

using jp.co.zenvelia.resman;
using jp.co.zenvelia.resman.res;

namespace jp.co.lanvivia.physics.newui.shop
{
  public static class ListItemFactory
  {
    /// <summary>
    /// Headers match what QuestionSelectShopData.GetDescriptionHeader returns, everything up to and
    /// including the first '&gt;', so "&lt;d&gt;Hello" yields "&lt;d&gt;".
    /// </summary>
    private const string HEADER_DESCRIPTION = "<d>";
    private const string HEADER_IMAGE_B64 = "<i>";
    private const string HEADER_URL = "<u>";

    /// <summary>
    /// ヘッダー文字毎に作成する物を分ける。
    /// </summary>
    /// <param name="_header">Header.</param>
    public static ListItemBase createShopLayerItem(string _header)
    {
      Debug.Log("!!!!!! HEADER : " + _header);
      // "<d>" gives a text item and "<u>" an image item loaded from a URL; "<i>" and any unmatched
      // header reach the null return, so callers must check the result.
      switch (_header)
      {
        case HEADER_DESCRIPTION:
          return CreateDescriptionItemShopLayer();

        case HEADER_IMAGE_B64:
          break;

        case HEADER_URL:
          return CreateImageFromURLItemShopLayer();
      }
      return (null);
    }

    /// <summary>
    /// ヘッダー文字毎に作成する物を分ける。
    /// </summary>
    /// <param name="_header">Header.</param>
    public static ListItemBase createQuestionSelectLayerItem(string _header)
    {
      Debug.Log("!!!!!! HEADER : " + _header);
      // Same mapping as the shop layer, but with the question-select prefabs.
      switch (_header)
      {
        case HEADER_DESCRIPTION:
          return CreateDescriptionItemQuestionSelectLayer();

        case HEADER_IMAGE_B64:
          break;

        case HEADER_URL:
          return CreateImageFromURLItemQuestionSelectLayer();
      }
      return (null);
    }

    private static ListItemBase CreateDescriptionItemShopLayer()
    {
      // The asset reference is released right after instantiation; the result is the copy's
      // ListItemBase, or null if the prefab has none, and the copy is not parented here.
      var _alm = AssetLoadManager.Instance;
      var _g_asset = _alm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.ShopDetailListItemText));
      var _go = (GameObject)GameObject.Instantiate(_g_asset.Asset);
      _g_asset = _alm.ReleaseAssetRef(_g_asset);
      return (_go.GetComponent<ListItemBase>());
    }

    private static ListItemBase CreateImageFromURLItemShopLayer()
    {
      // Same steps as the text creator, with the image prefab; the four creators differ only in
      // the UI asset they load.
      var _alm = AssetLoadManager.Instance;
      var _g_asset = _alm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.ShopDetailListItemImage));
      var _go = (GameObject)GameObject.Instantiate(_g_asset.Asset);
      _g_asset = _alm.ReleaseAssetRef(_g_asset);
      return (_go.GetComponent<ListItemBase>());
    }

    private static ListItemBase CreateDescriptionItemQuestionSelectLayer()
    {
      var _alm = AssetLoadManager.Instance;
      var _g_asset = _alm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.ShopDetailListItemTextQuestionSelect));
      var _go = (GameObject)GameObject.Instantiate(_g_asset.Asset);
      _g_asset = _alm.ReleaseAssetRef(_g_asset);
      return (_go.GetComponent<ListItemBase>());
    }

    private static ListItemBase CreateImageFromURLItemQuestionSelectLayer()
    {
      var _alm = AssetLoadManager.Instance;
      var _g_asset = _alm.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.ShopDetailListItemImageQuestionSelect));
      var _go = (GameObject)GameObject.Instantiate(_g_asset.Asset);
      _g_asset = _alm.ReleaseAssetRef(_g_asset);
      return (_go.GetComponent<ListItemBase>());
    }
  }
}
