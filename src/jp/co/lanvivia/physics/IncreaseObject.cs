/*
 * Copies its own GameObject when another rigidbody hits it, up to a cap shared by all instances,
 * and pushes each copy away from the contact. IncreaseCollision components on child colliders
 * report hits to Increase. Init adds those components, and OnIncrease lets a copy briefly pass
 * through whatever it overlaps. Each object keeps the copies it made, and OnReset destroys them
 * depth first and zeroes the shared count.
 */
namespace jp.co.lanvivia.physics
{
    using System.Collections.Generic;
    using UnityEngine;

    public class IncreaseObject : MonoBehaviour
    {
        /// <summary>
        /// Counts copies made by all instances since the last reset; IsLimit stops copying at 200.
        /// </summary>
        public static int limitCount;

        public string targetTag = "Q_Craft_draw_root";
        public int increasableCount = -1;
        public float popupPower = 200;
        public bool isCopyTag = true;

        public bool increaseBySelf;

        private float time;

        private List<IncreaseObject> childs = new List<IncreaseObject>();

        private Dictionary<int, int> hittedPool = new Dictionary<int, int>();

        private bool isInitialized;

        public static bool IsLimit
        {
            get
            {
                return limitCount >= 200;
            }
        }

        private void Start()
        {
            this.Init();
        }

        private void OnDestroy()
        {
            // Destroying any instance, including copies removed by OnReset, zeroes the shared
            // count.
            IncreaseObject.limitCount = 0;
        }

        private void Update()
        {
            this.time += Time.deltaTime;
        }

        public void Init()
        {
            // Guards against adding a second IncreaseCollision per collider, since copies call
            // Init explicitly and again in Start, and a copy already carries those of its source.
            if (this.isInitialized)
            {
                return;
            }

            this.isInitialized = true;

            var collisions = this.gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var collision in collisions)
            {
                if (collision.gameObject.GetComponent<IncreaseCollision>() == null)
                {
                    collision.gameObject.AddComponent<IncreaseCollision>();
                }
            }
        }

        public void OnIncrease()
        {
            var collisions = this.gameObject.GetComponentsInChildren<IncreaseCollision>();
            foreach (var collision in collisions)
            {
                this.StartCoroutine(collision.SetupCollision());
            }
        }

        public void OnReset()
        {
            IncreaseObject.limitCount = 0;

            // Each child resets its own copies before it is destroyed, so a whole tree of copies
            // goes, although childs holds only direct copies.
            foreach (var child in this.childs)
            {
                child.OnReset();

                Destroy(child.gameObject);
            }

            this.childs.Clear();
            this.time = 0;
        }

        public void Increase(Rigidbody2D rigidbody, Collider2D collider)
        {
            if (IsLimit)
            {
                return;
            }

            // With increasableCount 3, copying stops once four copies exist; a value of -1 turns
            // this check off.
            if (this.childs.Count > this.increasableCount && this.increasableCount != -1)
            {
                return;
            }

            // Needs more than 0.3 seconds since the last copy or reset, because time is zeroed at
            // the end of each copy.
            if (this.time <= 0.3f)
            {
                return;
            }

            // A body without the target tag counts only if it carries an IncreaseObject and
            // increaseBySelf is set.
            if (rigidbody.gameObject.tag != this.targetTag)
            {
                if (rigidbody.gameObject.GetComponent<IncreaseObject>() == null)
                {
                    return;
                }

                if (!this.increaseBySelf)
                {
                    return;
                }
            }

            // The first hit from a body stores 0 and each later hit raises it, so one body can
            // cause at most eleven copies from this object.
            var id = rigidbody.gameObject.GetInstanceID();
            if (this.hittedPool.ContainsKey(id))
            {
                if (this.hittedPool[id] >= 10)
                {
                    return;
                }

                this.hittedPool[id]++;
            }
            else
            {
                this.hittedPool.Add(id, 0);
            }

            var copy = GameObject.Instantiate(this.gameObject) as GameObject;
            copy.transform.parent = this.transform.parent;
            if (!this.isCopyTag)
            {
                copy.tag = "Untagged";
            }

            var increase = copy.GetComponent<IncreaseObject>();
            increase.Init();
            increase.OnIncrease();
            this.childs.Add(increase);

            IncreaseObject.limitCount++;

            var thatRigidbody = increase.gameObject.GetComponent<Rigidbody2D>();
            // The force points from this object to the hitting collider, scaled by the copy's mass
            // and popupPower, and its y part is made non-negative. A direction of (0.6, -0.8) with
            // mass 2 and power 200 becomes a force of (240, 320).
            Vector2 dir = (collider.transform.position - this.transform.position).normalized * thatRigidbody.mass * this.popupPower;
            dir.y = Mathf.Abs(dir.y);
            thatRigidbody.AddForce(dir);

            this.time = 0f;
        }
    }
}
