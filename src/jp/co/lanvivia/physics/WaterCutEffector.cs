/*
 * Sprays copies of data.particle outward in a ring around this object when OnAction is called, at
 * most once per data.interval seconds and only while the PhysicsObject is wet, with a count scaled
 * by wetness. Emitted objects are kept so OnReset can destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// 水切断エフェクタ
    /// </summary>
    public class WaterCutEffector : MonoBehaviour
    {
        /// <summary>ウォーターエフェクタデータ</summary>
        public WaterCutEffectorData data;

        /// <summary>時間計測用</summary>
        private float time;
        /// <summary>噴射済みリスト</summary>
        private List<GameObject> emitted = new List<GameObject>();

        /// <summary>
        /// 毎フレーム
        /// </summary>
        void Update()
        {
            time += Time.deltaTime;
        }

        /// <summary>
        /// アクション時
        /// </summary>
        public void OnAction()
        {
            if (time < data.interval) { return; }
            var obj = gameObject.GetComponent<PhysicsObject>();
            if (obj.wet <= 0) { return; }
            // The timer restarts only when emission goes ahead; with emitCount 20 and wet 0.5,
            // FloorToInt gives 10.
            time = 0;
            //量
            Emit(Mathf.FloorToInt(data.emitCount*obj.wet));
        }

        /// <summary>
        /// 噴射
        /// </summary>
        public void Emit(int count)
        {
            // If count is 0, interval is infinite and the loop still runs once at angle 0.
            float interval = (2f * Mathf.PI / count);
            for (float rad = 0f; rad <= 2*Mathf.PI; rad += interval)
            {
                Vector2 norm = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
                var obj = GameObject.Instantiate(data.particle);

                obj.SetActive(true);
                //親をエフェクタと同じにして、動作を伝える
                obj.transform.parent = transform.parent;
                // Placed emitRadius from this object's centre along the ring direction, which is
                // also the direction the force pushes it.
                obj.transform.position = new Vector3(transform.position.x + norm.x * data.emitRadius,
                    transform.position.y + norm.y * data.emitRadius);

                //水自身に判定を持たせない
                IgnoreCollisions(obj);

                //力を加える
                obj.GetComponent<Rigidbody2D>().AddForce(norm * data.power);
                emitted.Add(obj);
            }
        }

        /// <summary>
        /// リセット時
        /// </summary>
        public void OnReset()
        {
            foreach (var obj in emitted)
            {
                GameObject.Destroy(obj);
            }
            emitted.Clear();
        }

        /// <summary>
        /// 水の衝突を無視
        /// </summary>
        private void IgnoreCollisions(GameObject particle)
        {
            // Only the particle's first collider is set to ignore this object's colliders.
            var particleColl = particle.GetComponentInChildren<Collider2D>();
            var colls = gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var coll in colls)
            {
                Physics2D.IgnoreCollision(particleColl, coll);
            }
        }
    }

}
