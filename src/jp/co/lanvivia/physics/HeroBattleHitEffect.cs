/*
 * SetActive(true) turns the contents off and then on, so an effect that is already showing
 * restarts. The time field counts seconds since this component was last enabled.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class HeroBattleHitEffect : MonoBehaviour
    {

        public float duration;
        public GameObject contents;

        public void SetActive(bool active)
        {
            contents.SetActive(false);
            contents.SetActive(active);
        }

        void OnEnable()
        {
            time = 0f;
        }

        private float time;
        void Update()
        {
            time += Time.deltaTime;
        }
    }
}
