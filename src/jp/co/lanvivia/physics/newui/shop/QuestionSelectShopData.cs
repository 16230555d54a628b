/*
 * Holds one question-select shop entry parsed from a JSON-style tree of dictionaries, lists, longs
 * and strings. Descriptions keep their header prefix and are split on demand into header and main
 * text, which ListItemFactory maps to item types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace jp.co.lanvivia.physics.newui.shop
{
  public class QuestionSelectShopData
  {
    public string Name;
    public Color FrameColor;
    public string ButtonLabel;
    public bool IsGoldFrame;
    public string SKU;
    public string Price;
    public int ShopItemId;
    public int ShopDisplayId;
    public string StageLabel;
    public string ConsumeType;
    public List<string> ApplyTypeList;
    public List<string> Description;

    /// <summary>
    /// Empty entry: strings are empty, Price is "0", the frame is white and both lists are empty
    /// rather than null.
    /// </summary>
    public QuestionSelectShopData()
    {
      Name = string.Empty;
      SKU = string.Empty;
      Price = "0";
      FrameColor = Color.white;
      IsGoldFrame = false;
      ButtonLabel = string.Empty;
      ShopItemId = 0;
      ShopDisplayId = 0;
      StageLabel = string.Empty;
      ConsumeType = string.Empty;
      ApplyTypeList = new List<string>();
      Description = new List<string>();
    }

    public QuestionSelectShopData(object _jsondata)
    {
      // Any missing key throws, and integers are expected as long, hence the double casts to int.
      var _data = (Dictionary<string, object>)_jsondata;
      var _iap_data = (Dictionary<string, object>)_data["shop_item_info"];
      Name = (string)_data["contents"];
      // Zero means false and any other value true.
      IsGoldFrame = (((long)_data["is_gold_frame"] == 0) ? false : true);
      ButtonLabel = (string)_data["label"];
      ShopItemId = (int)(long)_data["shop_item_id"];
      ShopDisplayId = (int)(long)_data["shop_display_id"];
      StageLabel = (string)_data["stage_label"];
      // The string is read as two-digit hex pairs: "FF8000" gives red 255, green 128, blue 0, and
      // the blue part takes everything after the fourth character.
      string _rgb = (string)_data["frame_rgb"];
      string _r = _rgb.Substring(0, 2);
      string _g = _rgb.Substring(2, 2);
      string _b = _rgb.Substring(4);
      byte _byter = byte.Parse(_r, NumberStyles.HexNumber);
      byte _byteg = byte.Parse(_g, NumberStyles.HexNumber);
      byte _byteb = byte.Parse(_b, NumberStyles.HexNumber);
      FrameColor = new Color32(_byter, _byteg, _byteb, 255);

      var _desc_list = (List<object>)_data["description_list"];
      // Sorts the list inside the passed-in data in place, ascending by display_order; orders 3
      // and 1 come out as 1 then 3.
      _desc_list.Sort((a, b) =>
      {
        var _m = (Dictionary<string, object>)a;
        var _n = (Dictionary<string, object>)b;
        return ((int)(long)_m["display_order"] - (int)(long)_n["display_order"]);
      });

      int _n_lim = _desc_list.Count;
      Description = new List<string>(_n_lim);
      for (int _i = 0; _i < _n_lim; _i++)
      {
        var _desc_dic = (Dictionary<string, object>)_desc_list[_i];
        Description.Add((string)(_desc_dic["desctiption"]));
        Debug.Log(Description[_i]);
      }

      // A null shop_item_info ends parsing here, leaving SKU, ConsumeType, Price and ApplyTypeList
      // at null, since this constructor does not set defaults.
      if (_iap_data == null)
      {
        return;
      }
      SKU = (string)_iap_data["sku"];
      ConsumeType = (string)_iap_data["consume_type"];
      Price = (string)_iap_data["price"];

      var _applyType_list = (List<object>)_iap_data["apply_type"];
      _n_lim = _applyType_list.Count;
      ApplyTypeList = new List<string>(_n_lim);
      for (int _i = 0; _i < _n_lim; _i++)
      {
        ApplyTypeList.Add(
                (string)(_applyType_list[_i])
                );
      }
    }

    public int DescriptionListCount
    {
      get
      {
        if (Description == null)
        {
          return (0);
        }
        return (Description.Count);
      }
    }

    /// <summary>
    /// The header runs up to and including the first '&gt;': "&lt;d&gt;Sale" gives "&lt;d&gt;", a
    /// string with no '&gt;' gives an empty header, and an out-of-range index gives an empty
    /// string.
    /// </summary>
    public string GetDescriptionHeader(int _index)
    {
      if (_index < 0 || _index >= Description.Count)
      {
        return (string.Empty);
      }
      string _desctiption = Description[_index];
      int _index_of_header_end = _desctiption.IndexOf(">");
      string _header = _desctiption.Substring(0, _index_of_header_end + 1);
      return (_header);
    }

    /// <summary>
    /// Takes what follows the first '&gt;': "&lt;d&gt;Sale" gives "Sale", and a string with no
    /// '&gt;' is returned whole.
    /// </summary>
    public string GetDescriptionMainText(int _index)
    {
      if (_index < 0 || _index >= Description.Count)
      {
        return (string.Empty);
      }
      string _desctiption = Description[_index];
      int _index_of_header_end = _desctiption.IndexOf(">");
      string _args = _desctiption.Substring(_index_of_header_end + 1);
      return (_args);
    }
  }
}
