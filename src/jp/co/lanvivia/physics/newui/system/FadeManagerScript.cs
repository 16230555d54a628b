/*
 * Persistent singleton that fades a full-screen image between clear and black, blocks input during
 * each fade and calls a callback at the end. RequestFadeIn darkens the screen and must come before
 * RequestFadeOut, which clears it. m_State enforces this order by ignoring requests made out of
 * turn.
 */
using UnityEngine;
using System.Collections;
using System;
using jp.co.lanvivia.physics.newui;

namespace jp.co.lanvivia.physics.newui.system
{
    /// <summary>
    /// フェードマネージャー.
    /// </summary>
    public class FadeManagerScript : SingletonScript<FadeManagerScript>
	{
		private enum FadeState : int
		{
			IDLE = 0,
			FADE,
		}

		[SerializeField] private UnityEngine.UI.Image m_FadeImage;

		private FadeState m_State;

		/// <summary>
		/// アウェイク
		/// </summary>
		private void Awake()
		{
			// A duplicate, such as one in a reloaded scene, destroys itself, so only the first
			// instance persists across scene loads.
			if (this != Instance)
			{
				Destroy(this.gameObject);
				return;
			}

			m_State = FadeState.IDLE;

			DontDestroyOnLoad(this.gameObject);
		}

		/// <summary>
		/// フェードインリクエスト
		/// </summary>
		/// <param name="_endCall"></param>
		public void RequestFadeIn(System.Action _endCall)
		{
			if (m_State != FadeState.IDLE)
			{
				return;
			}

			m_State = FadeState.FADE;

			StartCoroutine(ExecFade(0, 1, _endCall));
		}

		/// <summary>
		/// フェードアウトリクエスト
		/// </summary>
		/// <param name="_endCall"></param>
		public void RequestFadeOut(System.Action _endCall)
		{
			// Fade-out is accepted only after a fade-in; the state flips to IDLE at once, not when
			// the fade ends.
			if (m_State != FadeState.FADE)
			{
				return;
			}

			m_State = FadeState.IDLE;

			StartCoroutine(ExecFade(1, -1, _endCall));
		}

		/// <summary>
		/// フェード実行
		/// </summary>
		/// <param name="_startAlpha"></param>
		/// <param name="_coe"></param>
		/// <param name="_endCall"></param>
		/// <returns></returns>
		private IEnumerator ExecFade(float _startAlpha, float _coe, System.Action _endCall)
		{
			InputManagerScript.Instance.ChangeInvalidMode(true);

			float _alpha = _startAlpha;

			while (true)
			{
				// Alpha moves by twice the frame time each frame, so a fade takes about half a
				// second; clamping caps a single step at 1.
				var _dim = Mathf.Clamp01(Time.deltaTime * 2);

				_alpha += _dim * _coe;

				m_FadeImage.color = new Color(0, 0, 0, _alpha);

				if (_alpha >= 1f || _alpha <= 0f)
				{
					// Snaps to the exact end alpha: 1 after fading in from 0, and 0 after fading
					// out from 1.
					m_FadeImage.color = new Color(0, 0, 0, 1 - _startAlpha);
					break;
				}

				yield return null;
			}

			InputManagerScript.Instance.ChangeInvalidMode(false);

			_endCall();
		}
	}
}
