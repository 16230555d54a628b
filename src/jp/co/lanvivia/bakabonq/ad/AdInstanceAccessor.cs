/*
 * Serialized holder giving read-only access to two Adfurikun utility components, one for movie
 * rewards and one for interstitials. RegisterAdfuriMovieRewardCallback reaches it through
 * UtilityManagerScript.
 */
using UnityEngine;

namespace jp.co.lanvivia.bakabonq.ad
{
    public class AdInstanceAccessor : MonoBehaviour
    {
        [SerializeField] private AdfurikunMovieRewardUtility m_AdfurikunMovieRewardUtility;
        public AdfurikunMovieRewardUtility adfurikunMovieRewardUtility
        {
            get { return m_AdfurikunMovieRewardUtility; }
        }
        
        [SerializeField] private AdfurikunUtility m_AdfurikunInterstitialUtility;
        public AdfurikunUtility adfurikunInterstitialUtility
        {
            get { return m_AdfurikunInterstitialUtility; }
        }
    }
}
