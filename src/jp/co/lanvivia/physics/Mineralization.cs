/*
 * Turns anything that touches this object into stone. A trigger entry or a collision finds the
 * touching collider's Rigidbody2D, adds a MineralizatedObject to that body once, and keeps it in a
 * list. OnReset releases each one and removes the component, so the bodies return to their
 * recorded state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
    public class Mineralization : MonoBehaviour
    {
        public Color stoneColor;
        List<MineralizatedObject> mineralizated = new List<MineralizatedObject>();

        // 当たり判定.
        void OnTriggerEnter2D(Collider2D collider)
        {
            OnMineralization(collider);
        }

        // 当たり判定.
        void OnCollisionEnter2D(Collision2D collision)
        {
            OnMineralization(collision.collider);
        }

        void OnMineralization(Collider2D collider)
        {
            // Rigidbodyアタッチオブジェクト取得.
            var rb2d = collider.gameObject.GetComponentInParent<Rigidbody2D>();
            if (rb2d == null)
            {
                return;
            }

            // 鉱石化済みならやらない.
            if (rb2d.gameObject.GetComponent<MineralizatedObject>() != null)
            {
                return;
            }

            var mo = rb2d.gameObject.AddComponent<MineralizatedObject>();
            mo.Init(stoneColor, "Untagged");
            mineralizated.Add(mo);
        }

        public void OnReset()
        {
            foreach (var mo in mineralizated)
            {
                mo.Release();
                Destroy(mo);
            }

            mineralizated.Clear();
        }
    }
}
