/*
 * Forwards collision-enter events from its own collider to the nearest ViscosityObject above it,
 * and on reset turns the collider off and on so contacts still touching are reported as new.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// ねばねばオブジェクトと衝突(コンポーネント追加に必要)
    /// </summary>
    public class ViscosityObjectCollision : MonoBehaviour
    {
        /// <summary>リセット時</summary>
        public void OnReset()
        {
            Collider2D col = gameObject.GetComponent<Collider2D>();
            col.enabled = false;
            col.enabled = true;
        }
        
        /// <summary>
        /// 衝突した時の処理
        /// </summary>
        /// <param name="collision">衝突時の情報</param>
        void OnCollisionEnter2D(Collision2D collision)
        {
            ViscosityObject obj = gameObject.GetComponentInParent<ViscosityObject>();
            if (obj == null)
            {
                return;
            }
            obj.OnCollision(collision);
        }
    }
}
