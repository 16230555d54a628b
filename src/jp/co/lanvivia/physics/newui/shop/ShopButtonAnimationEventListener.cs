/*
 * Relays four shop-button animation moments to C# subscribers. Each private handler takes no
 * arguments, the shape a Unity animation event can call by method name, and forwards to the
 * matching public event. Subscribers attach to the focus-on and focus-off start and end events to
 * react as the button's focus animations play.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics.newui.shop
{
    public class ShopButtonAnimationEventListener : MonoBehaviour
    {
        /// <summary>
        /// カーソルが合うアニメが開始された時に実行
        /// </summary>
        public event System.Action OnFocusOnAnimationStart;

        /// <summary>
        ///　カーソルが合うアニメが終了した時に実行
        /// </summary>
        public event System.Action OnFocusOnAnimationEnd;

        /// <summary>
        /// カーソルが外れるアニメが開始した時に実行
        /// </summary>
        public event System.Action OnFocusOffAnimationStart;

        /// <summary>
        /// カーソルが外れるアニメが終了したした時に実行
        /// </summary>
        public event System.Action OnFocusOffAnimationEnd;


        /// <summary>
        /// カーソルが合うアニメが開始した時
        /// </summary>
        private void FocusOnAnimationStart()
        {
            // The null check skips the call when nobody has subscribed, which would otherwise
            // throw NullReferenceException; the other three handlers follow the same rule.
            if(OnFocusOnAnimationStart == null)
            {
                return;
            }
            OnFocusOnAnimationStart();
        }

        /// <summary>
        /// カーソルが合うアニメが終了した時
        /// </summary>
        private void FocusOnAnimationEnd()
        {
            if(OnFocusOnAnimationEnd == null)
            {
                return;
            }
            OnFocusOnAnimationEnd();
        }

        /// <summary>
        /// カーソルが外れるアニメが開始した時
        /// </summary>
        private void FocusOffAnimationStart()
        {
            if(OnFocusOffAnimationStart == null)
            {
                return;
            }
            OnFocusOffAnimationStart();
        }

        /// <summary>
        /// カーソルが外れるアニメが終了した時
        /// </summary>
        private void FocusOffAnimationEnd()
        {
            if(OnFocusOffAnimationEnd == null)
            {
                return;
            }
            OnFocusOffAnimationEnd();
        }
    }
}
