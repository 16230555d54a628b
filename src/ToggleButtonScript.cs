/*
 * Drives a sound mute toggle's three sprites, which are the effect, the icon and the label, from
 * the current mute state. The "posi" look is shown at rest and the "nega" look while pressed.
 * ButtonUp flips mute through the sound manager before redrawing. Sprites are found by exact name
 * in the shared system sprite array.
 */
using UnityEngine;
using System;


/// <summary>
/// シンプルなトグルボタンです
/// </summary>
public class ToggleButtonScript : MonoBehaviour 
{
	/// <summary>
	/// Name templates with {type} and {toggle} placeholders that SetButtonInfo fills in.
	/// </summary>
	private const string BUTTON_PATH = "menu_button_sound_{type}.png";
	private const string ICON_PATH = "menu_Soundbutton_{type}_icon_{toggle}.png";
	private const string MOJI_PATH = "menu_Soundbutton_{type}_{toggle}.png";

	public ButtonScript.ButtonLabel m_ButtonLabel;
	public SpriteRenderer[] m_SpriteRenderers;								//  0:eff 1:icon 2:moji


	void Start () 
	{
		string _type = "posi";

		// "on" means sound is muted.
		string _toggle = SoundManagerScript.Instance.Mute ? "on" : "off";

		Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;

		SetButtonInfo( _type, _toggle, _sprites);
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 指定のボタン情報をセット
	/// </summary>
	private void SetButtonInfo( string _type, string _toggle , Sprite[] _sprites)
	{
		string _path;
		Sprite _sprite;

		_path = BUTTON_PATH;
		_path = _path.Replace ("{type}", _type);
		// Array.Find returns null when no name matches, which leaves that renderer without a
		// sprite.
		_sprite = Array.Find(_sprites, (Sprite _s) => _s.name.Equals(_path));
		m_SpriteRenderers [0].sprite = _sprite;

		_path = ICON_PATH;
		// For example, type "nega" and toggle "off" give "menu_Soundbutton_nega_icon_off.png".
		_path = _path.Replace ("{toggle}", _toggle).Replace ("{type}", _type);
		_sprite = Array.Find(_sprites, (Sprite _s) => _s.name.Equals(_path));
		m_SpriteRenderers [1].sprite = _sprite;

		_path = MOJI_PATH;
		_path = _path.Replace ("{toggle}", _toggle).Replace("{type}",_type);
		_sprite = Array.Find(_sprites, (Sprite _s) => _s.name.Equals(_path));
		m_SpriteRenderers [2].sprite = _sprite;
	}

    /// <summary>
    /// ボタンダウンを検知
    /// </summary>
    public void ButtonDown()
    {
        // Shows the pressed look without changing the mute state.
        string _type = "nega";

        string _toggle = SoundManagerScript.Instance.Mute ? "on" : "off";

        Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;

        SetButtonInfo(_type, _toggle, _sprites);
    }

    /// <summary>
    /// ボタンダウン解除を検知
    /// </summary>
    public void ButtonReset()
    {
        string _type = "posi";

        string _toggle = SoundManagerScript.Instance.Mute ? "on" : "off";

        Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;

        SetButtonInfo(_type, _toggle, _sprites);
    }

	/// <summary>
	/// ボタン起こしを検知
	/// </summary>
	public void ButtonUp()
	{
		// Mute is flipped first, so the toggle read below reflects the new state.
		SoundManagerScript.Instance.ChangeMuteSound();

		// ボタン起こすことによって、モードを戻すので
		string _type = "posi";

		string _toggle = SoundManagerScript.Instance.Mute ? "on" : "off";

		Sprite[] _sprites = UtilityManagerScript.Instance.SystemSprites;

		SetButtonInfo( _type, _toggle, _sprites);
	}
}
