/*
 * Downloads an image from the URL passed to Create and shows it in m_Image, sized to the texture
 * but optionally clamped per axis to a maximum, with a LayoutElement so layout groups use that
 * size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace jp.co.lanvivia.physics.newui.shop
{
  public class ListItemImageFromWWW : ListItemBase
  {

    [SerializeField]
    private bool m_IsWidthRound = false;

    [SerializeField]
    private float m_RoundWidthMax = 0.0f;

    [SerializeField]
    private bool m_IsHeightRound = false;

    [SerializeField]
    private float m_RoundHeightMax = 0.0f;

    [SerializeField]
    private UnityEngine.UI.Image m_Image;

    protected override void Awake()
    {
      base.Awake();
    }

    /// <summary>
    /// Waits for the download to finish before building a sprite from the texture at one pixel per
    /// unit; a failed download leaves the image hidden.
    /// </summary>
    public override IEnumerator Create(string _args)
    {
      Debug.Log("URL : " + _args);
      WWW _www = new WWW(_args);
      // Polls once per frame until the request is done, so the coroutine spans as many frames as
      // the download.
      while (!_www.isDone)
      {
        yield return (null);
      }
      if (!string.IsNullOrEmpty(_www.error))
      {
        _www.Dispose();
        yield break;
      }
      Texture2D _tex2d = _www.texture;
      _www.Dispose();
      // The sprite covers the whole texture with a centre pivot.
      Rect _rect = new Rect(0F, 0F, _tex2d.width, _tex2d.height);
      Vector2 _pivod = new Vector2(0.5F, 0.5F);
      Sprite _sprite = Sprite.Create(_tex2d, _rect, _pivod, 1F);
      m_Image.sprite = _sprite;

      m_Image.color = Color.white;
      m_Image.gameObject.SetActive(true);

      RectTransform _rtf = (RectTransform)m_Image.transform;

      float _width = _tex2d.width;
      // Clamps only when the flag is set: an 800-pixel-wide texture with m_RoundWidthMax 600 gets
      // width 600, but stays 800 when m_IsWidthRound is false; height works the same way.
      if (m_IsWidthRound == true && _width > m_RoundWidthMax)
      {
        _width = m_RoundWidthMax;
      }

      float _height = _tex2d.height;
      if (m_IsHeightRound == true && _height > m_RoundHeightMax)
      {
        _height = m_RoundHeightMax;
      }

      _rtf.sizeDelta = new Vector2(_width, _height);

      LayoutElement _le = m_Image.gameObject.AddComponent<LayoutElement>();
      _le.preferredHeight = _height;
      _le.preferredWidth = _width;
    }
  }
}
