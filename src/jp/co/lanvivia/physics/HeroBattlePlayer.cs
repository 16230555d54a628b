/*
 * Links the player's HPObject to a hit effect. On the first Update it finds the child HPObject and
 * MissileEmitter, registers a reset that hides the effect, and subscribes to damage. From then on,
 * the emitter runs only while the player is alive.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class HeroBattlePlayer : MonoBehaviour
    {

        [SerializeField]
        private HeroBattleHitEffect hitEffect;

        private bool isInitialized;
        private HPObject vital;
        private MissileEmitter emitter;
        void Update()
        {
            if (!isInitialized)
            {
                isInitialized = true;
                vital = gameObject.GetComponentInChildren<HPObject>();
                emitter = gameObject.GetComponentInChildren<MissileEmitter>();
                FindObjectOfType<QuestionBase>().RegisterResetDelegate(OnReset);
                vital.onDamage += onDamage;
            }
            emitter.enabled = vital.IsDead == false;
        }

        private void onDamage(float damage, Vector2 position)
        {
            Debug.Log("AAAA");
            // Moves the effect to the hit point and restarts it through the off-then-on toggle.
            hitEffect.transform.position = position;
            hitEffect.SetActive(true);
        }

        private void OnReset()
        {
            hitEffect.SetActive(false);
        }
    }
}
