/*
 * Offers success and failure events for interstitial ads, through add and remove accessors that
 * combine handlers into private delegates.
 */
using System;

namespace jp.co.lanvivia.bakabonq.ad
{
    public class RegisterAdfuriInterstitialCallback : IRegisterAdCallback
    {
        /// <summary>
        /// Starting from an empty delegate lets the fields be invoked with no null check, even
        /// without subscribers.
        /// </summary>
        private Action onEventSuccess = () => { };
        private Action onEventFailed = () => { };

        public event Action EventSuccess
        {
            add { onEventSuccess += value; }
            remove { onEventSuccess -= value; }
        }

        public event Action EventFailed
        {
            add { onEventFailed += value; }
            remove { onEventFailed -= value; }
        }
        
        public void Initialize()
        {

        }

        public void Destroy()
        {

        }
    }
}
