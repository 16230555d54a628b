/*
 * Plays left or right entry and exit clips and exposes two flags that LoadingDisplay polls. The
 * flags are set true only by OnAppear and OnFinished.
 */
using UnityEngine;

/// <summary>
/// LoadingDisplayAnimator.
/// </summary>
public class LoadingDisplayAnimator : MonoBehaviour {
	[SerializeField] private Animator animator = null;

	/// <summary>
	/// Stored by Show so that Hide plays the exit clip on the same side as the entry.
	/// </summary>
	private LoadingDisplay.Mode mode = LoadingDisplay.Mode.Left;
	public bool IsAppear { get { return isAppear; } }
	private bool isAppear = false;
	public bool IsFinished { get { return isFinished; } }
	private bool isFinished = false;
	public Animator Animator { get { return animator; } }

	public void Show(LoadingDisplay.Mode mode) {
		this.mode = mode;

		// Only the flag for the starting phase is reset, and playing from normalized time 0
		// restarts the clip even if it is already running.
		isAppear = false;
		if (mode == LoadingDisplay.Mode.Left) {
			animator.Play ("Entry_Left", 0, 0f);
		} else if (mode == LoadingDisplay.Mode.Right) {
			animator.Play ("Entry_Right", 0, 0f);
		}
	}

	public void Hide() {
		isFinished = false;
		if (mode == LoadingDisplay.Mode.Left) {
			animator.Play ("Exit_Left", 0, 0f);
		} else if (mode == LoadingDisplay.Mode.Right) {
			animator.Play ("Exit_Right", 0, 0f);
		}
	}

	public void OnAppear() {
		isAppear = true;
	}

	public void OnFinished() {
		isFinished = true;
	}
}
