/*
 * Singleton loading screen that drives LoadingDisplayAnimator. Show activates the objects, starts
 * the entry animation and calls onAppeared once IsAppear is true. Hide starts the exit animation
 * and deactivates both objects once IsFinished is true. Each call stops the previous coroutine, so
 * a Hide before the screen has appeared means onAppeared never runs.
 */
using System;
using System.Collections;
using UnityEngine;
using jp.co.lanvivia.physics.newui;

/// <summary>
/// LoadingDisplay.
/// </summary>
public class LoadingDisplay : SingletonScript<LoadingDisplay> {
	public enum Mode {
		Left,
		Right,
	}

	[SerializeField] private LoadingDisplayAnimator loadingAnim = null;
	[SerializeField] private GameObject ui = null;
    [SerializeField] private Animator icon = null;
	private Coroutine coroutine = null;
	
	public void Show(System.Action onAppeared, Mode mode = Mode.Left) {
		StopRunningCoroutine();

		loadingAnim.gameObject.SetActive (true);
		ui.SetActive (true);

		loadingAnim.Show (mode);

		coroutine = StartCoroutine (WaitAppear (onAppeared));
	}

	public void Hide() {
		StopRunningCoroutine ();

		loadingAnim.Hide ();

		coroutine = StartCoroutine (WaitFinish ());
	}

	/// <summary>
	/// ローディングのアイコンの表示.
	/// </summary>
	public void ShowIcon() {
        icon.gameObject.SetActive(true);
	}

	/// <summary>
	/// ローディングのアイコンの非表示.
	/// </summary>
	public void HideIcon() {
        icon.gameObject.SetActive(false);
	}

	private IEnumerator WaitAppear(System.Action onAppeared) {
		// Polls every frame; IsAppear is set only by the animator's OnAppear, so if that is never
		// called the callback never runs.
		while (!loadingAnim.IsAppear) {
			yield return null;
		}

		onAppeared ();
	}

	private IEnumerator WaitFinish() {
		while (!loadingAnim.IsFinished) {
			yield return null;
		}

		loadingAnim.gameObject.SetActive (false);
		ui.SetActive (false);
	}

	private void StopRunningCoroutine() {
		if (coroutine != null) {
			StopCoroutine (coroutine);
		}
	}
}
