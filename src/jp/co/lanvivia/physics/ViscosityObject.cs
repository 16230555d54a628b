/*
 * Creates sticky spring links to objects it collides with and removes them when they stretch too
 * far or on reset. Start adds a ViscosityObjectCollision to each Collider2D in this hierarchy, and
 * those forward collision-enter events to OnCollision, which filters by tag and caps links per
 * collider before adding a ViscosityConnection. Each Update drops connections that report
 * IsDisconnected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// ねばねば結合挙動スクリプト
    /// </summary>
    public class ViscosityObject : MonoBehaviour
    {
        /// <summary>ねばねばデータ</summary>
        public ViscosityData data;

        /// <summary>接続リスト</summary>
        private List<ViscosityConnection> connectionList = new List<ViscosityConnection>();
        /// <summary>接続数リスト</summary>
        private Dictionary<int, int> connectionCounter = new Dictionary<int, int>();
        /// <summary>衝突リスト</summary>
        private List<ViscosityObjectCollision> collisionList = new List<ViscosityObjectCollision>();

        /// <summary>
        /// 開始時
        /// </summary>
        void Start()
        {
            InitCollision();
        }

        /// <summary>
        /// 毎フレーム
        /// </summary>
        void Update()
        {
            UpdateConnection();
        }

        /// <summary>
        /// 衝突した時に呼ばれる
        /// </summary>
        /// <param name="collision">衝突した情報</param>
        public void OnCollision(Collision2D collision)
        {
            //対象じゃない
            if (!IsTarget(collision.collider.gameObject)) { return; }

            //あたった対称の親のタグが"draw_root" かつ 特定の物体(ゴミなど)に当たっていない場合も
            if (collision.collider.transform.parent != null && collision.collider.transform.parent.gameObject.tag=="draw_root"&& collision.collider.gameObject.GetComponentInParent<Rigidbody2D>()==null) {
                return;
            }

            // Counts are kept per collider instance, the same ID a connection returns as Key; with
            // maxConnection 5, the sixth contact with one collider is ignored.
            int key = collision.collider.GetInstanceID();
            if (!connectionCounter.ContainsKey(key)) { connectionCounter.Add(key, 0); }
            
            //接続数を超えている
            if (connectionCounter[key] >= data.maxConnection) { return; }
            connectionCounter[key]++;
            var connection =  gameObject.AddComponent<ViscosityConnection>();
            // Only the first contact point is used, even when the collision reports several.
            connection.Connect(collision.contacts[0].point, collision.collider, data);
            connectionList.Add(connection);
        }

        /// <summary>
        /// 接続対象か
        /// </summary>
        /// <param name="obj">判定対象オブジェクト</param>
        /// <returns>true: 接続対象です false: 対象外です</returns>
        private bool IsTarget(GameObject obj)
        {
            foreach (string tag in data.ignoreTags)
            {
                if (tag == obj.tag) { return false; }
            }
            // Ignored tags win over targetTag; an empty or null targetTag accepts any tag not
            // ignored.
            return string.IsNullOrEmpty(data.targetTag) ||  obj.tag == data.targetTag;
        }

        /// <summary>
        /// リセットされた場合
        /// </summary>
        public void OnReset()
        {
            foreach (ViscosityConnection connection in connectionList)
            {
                connection.Disconnect();
                // Disconnect removes the joint, anchors and line; the component itself is
                // destroyed separately.
                Destroy(connection);
            }
            connectionList.Clear();
            connectionCounter.Clear();

            foreach (var collision in collisionList)
            {
                // Toggles each child collider so objects still touching can raise new collision
                // events after reset.
                collision.OnReset();
            }
        }

        /// <summary>
        /// 接続を更新
        /// </summary>
        private void UpdateConnection()
        {
            // Walking backwards keeps indices valid while RemoveAt shortens the list.
            for (int i = connectionList.Count - 1; i >= 0; i--)
            {
                var connection = connectionList[i];
                if (connection.IsDisconnected)
                {
                    if (connectionCounter.ContainsKey(connection.Key))
                    {
                        // Removing the whole entry sets that collider's count back to zero, even
                        // if other links to it still exist.
                        connectionCounter.Remove(connection.Key);
                    }
                    connection.Disconnect();
                    Destroy(connection);
                    connectionList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 衝突初期化
        /// </summary>
        private void InitCollision(){
            // GetComponentsInChildren also returns colliders on this object itself.
            var list = gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var coll in list)
            {
                collisionList.Add(coll.gameObject.AddComponent<ViscosityObjectCollision>());
            }
        }
    }
}
