/*
 * Handles contacts for each collider of an IncreaseObject. A hit from a body with a Rigidbody2D on
 * it or a parent is passed to the IncreaseObject on this object or a parent. A new copy can
 * briefly become a trigger to find overlapping increasable objects, and collisions with those are
 * ignored until Update sees them move apart.
 */
namespace jp.co.lanvivia.physics
{
    using System.Collections.Generic;
    using UnityEngine;

    public class IncreaseCollision : MonoBehaviour
    {
        private Collider2D self;

        private List<Collider2D> ignored = new List<Collider2D>();

        /// <summary>
        /// Started as a coroutine from IncreaseObject.OnIncrease. A solid collider becomes a
        /// trigger for about one frame at 60 fps, so overlaps raise OnTriggerEnter2D instead of
        /// being pushed apart.
        /// </summary>
        public System.Collections.IEnumerator SetupCollision()
        {
            this.ignored.Clear();

            this.self = this.gameObject.GetComponent<Collider2D>();
            if (!this.self.isTrigger)
            {
                this.self.isTrigger = true;
                yield return new WaitForSeconds(0.016666668f);
                this.self.isTrigger = false;
            }
        }

        private void Update()
        {
            // Until SetupCollision has run, self is unset and nothing is tracked.
            if (self == null) return;

            // The separation limit is the full diagonal of this collider's bounds, so bounds of 3
            // by 4 give 5 units.
            float radius = Mathf.Sqrt(self.bounds.size.x * self.bounds.size.x + self.bounds.size.y * self.bounds.size.y);
            // Walks backwards so RemoveAt does not skip entries. A copy destroyed by a reset
            // leaves the list at once.
            for (int i = this.ignored.Count - 1; 0 <= i; --i)
            {
                if (this.ignored[i] == null)
                {
                    this.ignored.RemoveAt(i);
                }
                else if (Vector3.Distance(this.ignored[i].transform.position, this.transform.position) > radius)
                {
                    ExtendUtil.IgnoreChildlenCollisions(this.gameObject, this.ignored[i].gameObject, false);
                    this.ignored.RemoveAt(i);
                }
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            Rigidbody2D rigidbody = collision.gameObject.GetComponentInParent<Rigidbody2D>();
            if (rigidbody == null)
            {
                return;
            }

            IncreaseObject increase = this.gameObject.GetComponentInParent<IncreaseObject>();
            if (increase == null)
            {
                return;
            }

            increase.Increase(rigidbody, collision.collider);
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Only colliders that belong to an IncreaseObject are ignored and tracked.
            var same = collider.gameObject.GetComponentInParent<IncreaseObject>();
            if (same == null)
            {
                return;
            }

            ExtendUtil.IgnoreChildlenCollisions(this.gameObject, collider.gameObject);
            this.ignored.Add(collider);
        }
    }
}
