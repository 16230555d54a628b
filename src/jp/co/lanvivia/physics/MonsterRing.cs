/*
 * Moves a ring once OnEmit is called, translating it along its local axes by speed per second, and
 * sets isDone when its world x falls below -7. Each enable puts it back at its parent's origin and
 * clears both flags.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class MonsterRing : MonoBehaviour
    {

        public bool isDone;
        public Vector3 speed;

        private bool isEmitted;

        // Use this for initialization
        void OnEnable()
        {

            isEmitted = false;
            isDone = false;
            transform.localPosition = Vector3.zero;
        }

        // Update is called once per frame
        void Update()
        {
            if (!isEmitted)
            {
                return;
            }
            // 発射アニメーション終わり
            transform.Translate(speed * Time.deltaTime);
            if (transform.position.x < -7f)
            {
                isDone = true;
            }
        }

        public void OnEmit()
        {
            isEmitted = true;
        }
    }
}
