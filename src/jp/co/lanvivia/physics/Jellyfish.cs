/*
 * Lets this object pass through target-tagged objects once many copies exist. Each collision has
 * an even chance of being checked, and a match while more than 50 copies exist makes collisions
 * with that object ignored. The QuestionBase reset restores collisions with the last matched
 * object only.
 */
namespace jp.co.lanvivia.physics
{
    using UnityEngine;

    public class Jellyfish : MonoBehaviour
    {
        public string targetTag;

        private GameObject target;

        private QuestionBase question;

        private void Start()
        {
            if (!ExtendUtil.IsInGame())
            {
                return;
            }

            this.question = GameObject.FindObjectOfType<QuestionBase>();
            this.question.RegisterResetDelegate(this.OnReset);
        }

        /// <summary>
        /// Unregisters so that a disabled object gets no reset calls.
        /// </summary>
        private void OnDisable()
        {
            if (this.question != null)
            {
                this.question.UnRegisterResetDelegate(this.OnReset);
            }
        }

        private void OnReset()
        {
            if (this.target == null)
            {
                return;
            }

            if (this.gameObject != null)
            {
                ExtendUtil.IgnoreChildlenCollisions(this.gameObject, this.target, false);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Random.Range on ints excludes the upper bound, so r runs from 0 to 99 and half of
            // all contacts are skipped.
            var r = Random.Range(0, 100);
            if (r < 50)
            {
                return;
            }

            if (IncreaseObject.limitCount > 50 && collision.collider.gameObject.tag == this.targetTag)
            {
                this.target = collision.collider.gameObject;
                ExtendUtil.IgnoreChildlenCollisions(this.gameObject, this.target, true);
            }
        }
    }
}
