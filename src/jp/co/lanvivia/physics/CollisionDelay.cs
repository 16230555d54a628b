/*
 * Keeps a box collider disabled for delay seconds after each enable, then turns it on. The timer
 * restarts whenever the component is re-enabled.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class CollisionDelay : MonoBehaviour
    {

        public float delay;
        public BoxCollider2D collider;
        void OnEnable()
        {
            Debug.LogWarning("AAAAAAAAAAAAAAAAAA");
            time = 0f;
            collider.enabled = false;
        }

        private float time;

        // Update is called once per frame
        void Update()
        {

            time += Time.deltaTime;
            // Set every frame, so the collider's state cannot be changed elsewhere.
            if (time > delay)
            {
                collider.enabled = true;
            }
            else
            {
                collider.enabled = false;
            }
        }
    }
}
