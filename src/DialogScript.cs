/*
 * Fills a shared dialog's text and one or two buttons, then switches the input manager to the
 * given check layer. Each button callback first hides the common dialog through
 * UtilityManagerScript, then runs the caller's action if there is one.
 */
using UnityEngine;
using System;

/// <summary>
/// 共通ダイアログ（UI.CommonDialog）の表示内容とボタンの設定
/// </summary>
public class DialogScript : MonoBehaviour
{
	[SerializeField]
	private TextMesh m_Text;

	[SerializeField]
	private ButtonScript m_YesButton;

	[SerializeField]
	private ButtonScript m_NoButton;

	/// <summary>
	/// ボタン1つのダイアログ
	/// </summary>
	public void SetDialog(string _text, float _ofsX, string _yes, Action _yesFunc, string _layer)
	{
		SetText(_text, _ofsX);
		SetButton(m_YesButton, _yes, _yesFunc);
		// With one button the second is hidden; the two-button form reactivates it.
		m_NoButton.gameObject.SetActive(false);
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer(_layer);
	}

	/// <summary>
	/// ボタン2つのダイアログ
	/// </summary>
	public void SetDialog(string _text, float _ofsX, string _yes, string _no, Action _yesFunc, Action _noFunc, string _layer)
	{
		SetText(_text, _ofsX);
		SetButton(m_YesButton, _yes, _yesFunc);
		SetButton(m_NoButton, _no, _noFunc);
		m_NoButton.gameObject.SetActive(true);
		SingletonScript<InputManagerScript>.Instance.ChangeCheckLayer(_layer);
	}

	private void SetText(string _text, float _ofsX)
	{
		m_Text.text = _text;
		Vector3 _pos = m_Text.transform.localPosition;
		// The offset is added to the current position, not assigned, so repeated SetDialog calls
		// on the same instance accumulate the shift.
		_pos.x += _ofsX;
		m_Text.transform.localPosition = _pos;
	}

	// 押されたらダイアログを閉じてから処理を呼ぶ
	private void SetButton(ButtonScript _button, string _label, Action _func)
	{
		_button.SetButtonText(_label);
		_button.Callback = () =>
		{
			SingletonScript<UtilityManagerScript>.Instance.HideCommonDialog();
			if (_func != null)
			{
				_func();
			}
		};
	}
}
