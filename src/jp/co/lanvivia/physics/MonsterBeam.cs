/*
 * A sweeping monster beam. Each enable resets its flags, sets its rotation to start, replays the
 * Anim state and shows both hit effects. Before OnEmit a fire effect marks where a ray from the
 * beam meets a target-tagged collider. After OnEmit the beam rotates by speed, and the normal
 * effect marks the hit instead. Once its z angle drops under 90 it plays End and disables its
 * hitbox. OnFinish sets isDone, which MosterManager polls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace jp.co.lanvivia.physics
{
    public class MonsterBeam : MonoBehaviour
    {
        public bool isDone;

        /// <summary>
        /// Z rotation, in degrees, applied on every enable.
        /// </summary>
        public float start;
        /// <summary>
        /// Euler degrees per second, applied only after OnEmit.
        /// </summary>
        public Vector3 speed;

        public ParticleSystem mainParticle;

        public string targetTag;
        public ParticleSystem hitEffectNormal;
        public ParticleSystem hitEffectFire;

        /// <summary>
        /// Turned off once the emitted beam's ray reaches a target.
        /// </summary>
        public Collider2D fireCollider;

        private bool isEmitted;

        void OnEnable()
        {
            isEmitted = false;
            isDone = false;
            isFinish = false;
            isFireFinished = false;
            transform.eulerAngles = new Vector3(0f, 0f, start);
            // Restarts Anim from time 0, so each activation replays the whole sequence.
            gameObject.GetComponent<Animator>().Play("Anim", 0, 0f);
            hitEffectFire.gameObject.SetActive(true);
            hitEffectNormal.gameObject.SetActive(true);
            // Cached once: the first BoxCollider2D on this object or its children.
            if(hitBox == null)
            {
                hitBox = gameObject.GetComponentInChildren<BoxCollider2D>();
            }
        }

        private BoxCollider2D hitBox;
        private bool isFinish;
        private bool isFireFinished;

        // Update is called once per frame
        void Update()
        {
            // After finishing, the hitbox stays off and the hit effects stay as they are until the
            // next enable.
            if (isFinish)
            {
                hitBox.enabled = false;
                return;
            }
            UpdateHitEffect(isEmitted);
            // The hitbox is on both before emission and during the sweep.
            hitBox.enabled = true;
            if (!isEmitted)
            {
                return;
            }
            // 発射アニメーション終わり
            transform.Rotate(speed * Time.deltaTime);
            // eulerAngles.z lies in [0, 360). With start 150 and speed z -30, the beam finishes on
            // the first frame after 2 seconds; a positive speed finishes when the angle wraps past
            // 360.
            if(transform.eulerAngles.z <90f && !isFinish)
            {
                // 終了
                isFinish = true;
                gameObject.GetComponent<Animator>().Play("End",0,0f);
            }
        }

        void UpdateHitEffect(bool isEmitted)
        {
            // The ray starts at the beam's origin along its local up and has no length limit.
            var hits = Physics2D.RaycastAll(transform.position, transform.up);
            foreach (var hit in hits)
            {
                // The first target-tagged hit that places an effect ends the method.
                if(hit.collider.gameObject.tag == targetTag)
                {
                    if (isEmitted)
                    {
                        if (!hitEffectNormal.isPlaying)
                        {
                            hitEffectNormal.Play();
                        }
                        hitEffectNormal.transform.position = hit.point;
                        fireCollider.enabled = false;
                        return;
                    }
                    else if(!isFireFinished)
                    {
                        // Before emission the fire effect marks the hit until OnFireFinished.
                        // After that, target hits place nothing and both effects end up stopped.
                        if(!hitEffectFire.isPlaying)
                        {
                            hitEffectFire.Play();
                        }
                        hitEffectFire.transform.position = hit.point;
                        return;
                    }
                }
            }
            // Reached when no target hit placed an effect, so neither effect keeps playing.
            if (hitEffectNormal.isPlaying)
            {
                hitEffectNormal.Stop();
            }
            if (hitEffectFire.isPlaying)
            {
                hitEffectFire.Stop();
            }
        }

        /// <summary>
        /// Starts the sweep and switches the hit marker from the fire effect to the normal one.
        /// </summary>
        public void OnEmit()
        {
            isEmitted = true;
        }

        public void OnFinish()
        {
            isDone = true;
        }

        public void OnFireFinished()
        {
            // The fire effect cannot restart until the next enable clears this flag.
            isFireFinished = true;
            if(hitEffectFire.isPlaying)
            {
                hitEffectFire.Stop();
            }
        }

        /// <summary>
        /// Hides both hit effect objects; OnEnable shows them again.
        /// </summary>
        public void Reset()
        {
            hitEffectFire.gameObject.SetActive(false);
            hitEffectNormal.gameObject.SetActive(false);
        }

        public void Stop()
        {
            mainParticle.Stop();
            hitEffectFire.gameObject.SetActive(false);
            hitEffectNormal.gameObject.SetActive(false);
        }
    }
}
