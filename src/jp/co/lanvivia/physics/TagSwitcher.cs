/*
 * Changes this object's tag from tagA to tagB the first time, during play, that it collides with
 * an object tagged collisionTag. The isCollisioned flag keeps later hits from acting until reset
 * puts back tagA and clears it.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class TagSwitcher : QuestionGimmickBehaviour
    {
        [SerializeField]
        private string tagA;

        [SerializeField]
        private string tagB;

        [SerializeField]
        private string collisionTag;

        private bool isCollisioned;

        protected override void OnStart()
        {

        }

        protected override void OnReset()
        {
            gameObject.tag = tagA;
            isCollisioned = false;
        }

        protected override void OnUpdate()
        {

        }

        void OnCollisionEnter2D(Collision2D collision2d)
        {
            if (!IsInGame() || isCollisioned)
            {
                return;
            }

            // Other tags leave the flag unset, so a later matching hit still switches.
            if (collision2d.collider.gameObject.tag != collisionTag)
            {
                return;
            }

            isCollisioned = true;
            gameObject.tag = tagB;

            var collider2d = gameObject.GetComponent<Collider2D>();
            collider2d.enabled = false;
            collider2d.enabled = true;
        }
    }
}
