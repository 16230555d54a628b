/*
 * One sticky link between this object and a touched collider, made of a SpringJoint2D and a drawn
 * line. Connect creates the joint and two anchor objects at the contact point, one under this
 * transform and one under the touched Rigidbody2D or left in world space. Each Update redraws the
 * line between the anchors and sets IsDisconnected once they are further apart than breakDistance;
 * ViscosityObject polls that flag and calls Disconnect, which destroys the joint, anchors and
 * line.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// ねばねば繋がる時の処理
    /// </summary>
    public class ViscosityConnection : MonoBehaviour
    {
        /// <summary>ジョイント操作コンポーネント</summary>
        private SpringJoint2D joint;
        /// <summary>子ラインレンダラー</summary>
        private LineRenderer line;
        /// <summary>あたり判定を受け取ったオブジェクト</summary>
        private Collider2D connectCollider;
        /// <summary>ねばねばデータ</summary>
        private ViscosityData data;
        /// <summary>接続元のアンカー</summary>
        private GameObject startAnchor;
        /// <summary>絶賛接続中のオブジェクト</summary>
        private GameObject endAnchor;
        /// <summary>切断フラグ</summary>
        private bool isDisconnected;

        /// <summary>
        /// キープロパティ
        /// </summary>
        public int Key { get { return connectCollider.GetInstanceID(); } }
        /// <summary>
        /// Only ever set to true; a broken connection is removed by its owner, not rejoined.
        /// </summary>
        public bool IsDisconnected { get { return isDisconnected; } }

        /// <summary>
        /// 毎フレーム
        /// </summary>
        void Update()
        {
            UpdateLineRenderer();
            CheckDisconnect();
        }

        /// <summary>
        /// 接続
        /// </summary>
        /// <param name="contact">あたったところ</param>
        /// <param name="collider">あたったオブジェクト</param>
        public void Connect(Vector2 contact, Collider2D collider, ViscosityData data)
        {
            this.data = data;
            connectCollider = collider;
            Rigidbody2D rigid = collider.gameObject.GetComponentInParent<Rigidbody2D>();

            //バネのコンポーネントを追加して、設定
            joint = gameObject.AddComponent<SpringJoint2D>();
            joint.enableCollision = true;
            joint.autoConfigureConnectedAnchor = false; //自動にさせない
            // The joint's anchor is local to this body, so the contact offset is rotated back by
            // this object's z rotation; scale is not taken into account.
            joint.anchor = CalcAnchorPosition(transform, contact) - (Vector2)transform.position;
            joint.dampingRatio = data.dampingRatio;
            joint.frequency = data.frequency;
            startAnchor = new GameObject("StartAnchor");
            endAnchor = new GameObject("EndAnchor");
            startAnchor.transform.position = contact;
            startAnchor.transform.parent = transform;
            if (rigid != null)
            {
                endAnchor.transform.position = contact;
                endAnchor.transform.parent = rigid.transform;

                //接続先が指定できる時
                joint.connectedBody = rigid;
                // Read from endAnchor so the connected anchor is the contact point expressed in
                // the touched body's transform.
                joint.connectedAnchor = endAnchor.transform.localPosition;
            }
            else
            {
                //固定
                joint.connectedAnchor = contact;
                // Without a Rigidbody2D the end anchor stays unparented at the contact point,
                // matching the world-space connectedAnchor.
                endAnchor.transform.position = contact;
            }

            //ライン描画
            InitLineRenderer(data);
        }

        /// <summary>
        /// 切断
        /// </summary>
        public void Disconnect()
        {
            // Only the joint, anchors and line are destroyed here; the component itself is
            // destroyed by ViscosityObject.
            GameObject.Destroy(joint);
            startAnchor.transform.parent = null;
            endAnchor.transform.parent = null;
            GameObject.Destroy(startAnchor.gameObject);
            GameObject.Destroy(endAnchor.gameObject);
            GameObject.Destroy(line.gameObject);
        }

        /// <summary>
        /// 回転を考慮してアンカーの位置を計算して返す
        /// </summary>
        /// <param name="root">基準となるトランスフォーム</param>
        /// <param name="contact">ぶつかった場所</param>
        /// <returns>計算したアンカーの位置</returns>
        private Vector2 CalcAnchorPosition(Transform root, Vector2 contact)
        {
            // Example: root at the origin turned 90 degrees and contact at (0, 1) give length 1
            // and angle 90 degrees, reduced to 0, so the result is (1, 0), the local +x axis.
            float leng = Vector2.Distance(contact, root.position);
            float rot = Mathf.Atan2(contact.y - root.position.y, contact.x - root.position.x);
            rot -= (root.eulerAngles.z * Mathf.Deg2Rad);

            Vector3 pos = root.position;
            return new Vector2(pos.x + Mathf.Cos(rot) * leng, root.position.y + Mathf.Sin(rot) * leng);
        }

        /// <summary>
        /// ライン描画器を初期化
        /// </summary>
        /// <param name="data">ねばねばデータ</param>
        private void InitLineRenderer(ViscosityData data)
        {
            GameObject obj = new GameObject("Line");
            line = obj.AddComponent<LineRenderer>();
            line.material = data.connectionMaterial;
            line.SetWidth(0.05f, 0.01f);
            line.SetColors(data.color, data.color);
            obj.transform.parent = transform;
        }

        /// <summary>
        /// ライン描画
        /// </summary>
        private void UpdateLineRenderer()
        {
            Vector2 posA = startAnchor.transform.position;
            Vector2 posB = endAnchor.transform.position;
            Vector2 dire = ((Vector2)transform.position - posA).normalized;
            // The line's start is pulled margin units from the start anchor toward this object's
            // centre.
            posA += dire * data.margin;

            line.SetPosition(0, new Vector3(posA.x, posA.y, 1));
            line.SetPosition(1, new Vector3(posB.x, posB.y, 1));
        }
        
        /// <summary>
        /// 切れる状態になっているか
        /// </summary>
        private void CheckDisconnect()
        {
            var dist = Vector3.Distance(startAnchor.transform.position, endAnchor.transform.position);
            if (dist > data.breakDistance)
            {
                // With the default infinite breakDistance this is never reached.
                isDisconnected = true;
            }
        }
    }
}
