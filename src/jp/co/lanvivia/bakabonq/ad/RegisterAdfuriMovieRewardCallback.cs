/*
 * Bridges the movie-reward utility's hooks to two plain events. Initialize points the
 * not-prepared, failed-playing and close hooks at this object, which raises EventFailed or
 * EventSuccess, and Destroy clears them. The utility is fetched afresh through the
 * UtilityManagerScript singleton each time.
 */
using System;

namespace jp.co.lanvivia.bakabonq.ad
{
    public class RegisterAdfuriMovieRewardCallback : IRegisterAdCallback
    {
        /// <summary>
        /// The empty delegates let the handlers below invoke them without null checks.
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
            var utility = SingletonScript<UtilityManagerScript>.Instance.adInstanceAccessor.adfurikunMovieRewardUtility;

            // Plain assignment replaces any handler the utility already held. Destroy nulls the
            // hooks whoever set them.
            utility.onNotPrepared     = OnNotPreparedMovieReward;
            utility.onFailedPlaying   = OnFailedPlayingMovieReward;
            utility.onCloseAd         = OnFinishMovieReward;
        }

        public void Destroy()
        {
            var utility = SingletonScript<UtilityManagerScript>.Instance.adInstanceAccessor.adfurikunMovieRewardUtility;

            utility.onNotPrepared = null;
            utility.onFailedPlaying = null;
            utility.onCloseAd = null;
        }

        public void OnNotPreparedMovieReward(string _appId)
        {
            onEventFailed();
        }

        public void OnFailedPlayingMovieReward(string _appId, string _adnetworkKey)
        {
            onEventFailed(); 
        }

        /// <summary>
        /// Closing the ad counts as success; the id arguments are not used.
        /// </summary>
        public void OnFinishMovieReward(string _appId, string _adnetworkKey)
        {
            onEventSuccess();
        }
    }
}
