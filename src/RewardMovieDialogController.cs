/*
 * Base for dialogs shown around a reward movie. Subclasses supply the success and failure
 * handlers. Show plays the Animator's Open state; Close plays Close, waits closeTime seconds,
 * hides the dialog and then calls onFinished.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class RewardMovieDialogController : MonoBehaviour
{
        [SerializeField] private float closeTime;
        [SerializeField] private Animator dialog;

        // ダイアログ表示中に、再生し終わった場合。
        public abstract void OnSuccessMovieReward();

        // ダイアログ表示中にキャンセルした場合。
        public abstract void OnFailedMovieReward();

        public virtual void Init()
        {
                dialog.gameObject.SetActive(false);
        }

        public void Show()
        {
                dialog.gameObject.SetActive(true);
                dialog.Play("Open", 0, 0.0f);
        }

        public void Close(Action onFinished)
        {
                StartCoroutine(CloseImpl(onFinished));
        }

        /// <summary>
        /// onFinished is invoked without a null check, so callers must pass a delegate.
        /// </summary>
        private IEnumerator CloseImpl(Action onFinished)
        {
                dialog.Play("Close", 0, 0.0f);
                yield return new WaitForSeconds(closeTime);

                dialog.gameObject.SetActive(false);
                onFinished();
        }
}
