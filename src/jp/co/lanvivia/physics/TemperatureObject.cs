/*
 * Holds a temperature that is pushed into each TemperatureObject in its contact list, and cools
 * over time when nothing heats it. Start takes the initial value from data and registers with each
 * collision observer of the PhysicsObject, whose enter and exit callbacks maintain targetList.
 * Each Update adds heat to the targets and flags them, and LateUpdate cools only unflagged
 * objects; since all Updates run before any LateUpdate, a push from any neighbour in the same
 * frame stops cooling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// 温度を持つオブジェクト
    /// </summary>
    public class TemperatureObject : MonoBehaviour, IPhysicsCollisionListener
    {
        /// <summary>温度 </summary>
        public TemperatureData data;

        /// <summary>現在の温度</summary>
        public float temperature;

        /// <summary>伝導が他から受けたか</summary>
        [HideInInspector]
        public bool conductionFromOther;

        /// <summary>伝導させる対象リスト </summary>
        private List<TemperatureObject> targetList = new List<TemperatureObject>();
        
        /// <summary>
        /// 開始時
        /// </summary>
        void Start()
        {
            temperature = data.temperature;
            InitCollision();
        }

        /// <summary>
        /// 毎フレーム
        /// </summary>
        void Update()
        {
            foreach (var target in targetList)
            {
                // Heat is only added to the target; this object's own temperature is not lowered.
                // With temperature 100, conduction 0.1, ratio 0.5 and deltaTime 0.02, the target
                // gains 0.1.
                target.Conduction(temperature * data.conduction * target.data.ratio * Time.deltaTime);
                target.conductionFromOther = true;
            }
        }

        /// <summary>
        /// 少し遅れて更新
        /// </summary>
        void LateUpdate()
        {
            // Cooling starts only above 10, and Conduction still clamps the result to
            // minTemperature.
            if (temperature > 10f && !conductionFromOther)
            {
                Conduction(-data.coolVelocity * Time.deltaTime);
            }
            conductionFromOther = false;
        }

        /// <summary>
        /// 伝導
        /// </summary>
        /// <param name="t">温度</param>
        public void Conduction(float t)
        {
            temperature += t;
            temperature = Mathf.Min(data.maxTemperature, temperature);
            temperature = Mathf.Max(data.minTemperature, temperature);
        }

        /// <summary>
        /// リセット
        /// </summary>
        public void OnReset()
        {
            temperature = data.temperature;
            conductionFromOther = false;
            // Clearing drops contacts that are still ongoing until a new enter callback adds them
            // again.
            targetList.Clear();
        }

        public void OnTriggerEnter2DAction(Collider2D collider)
        {
            TemperatureObject obj = collider.gameObject.GetComponentInParent<TemperatureObject>();
            if (obj == null) { return; }

            // A neighbour reached through two colliders is added twice and so heated twice; each
            // exit removes one entry.
            targetList.Add(obj);
        }

        public void OnTriggerStay2DAction(Collider2D collider)
        {
           
        }

        public void OnTriggerExit2DAction(Collider2D collider)
        {
            TemperatureObject obj = collider.gameObject.GetComponentInParent<TemperatureObject>();
            if (obj == null) { return; }

            targetList.Remove(obj);
        }

        public void OnCollisionEnter2DAction(Collision2D collision)
        {
            TemperatureObject obj = collision.collider.gameObject.GetComponentInParent<TemperatureObject>();
            if (obj == null) { return; }

            targetList.Add(obj);
        }

        public void OnCollisionStay2DAction(Collision2D collision)
        {

        }

        public void OnCollisionExit2DAction(Collision2D collision)
        {
            TemperatureObject obj = collision.collider.gameObject.GetComponentInParent<TemperatureObject>();
            if (obj == null) { return; }

            targetList.Remove(obj);
        }

        /// <summary>
        /// 当たり判定受け取りを初期化
        /// </summary>
        private void InitCollision()
        {
            var list = gameObject.GetComponent<PhysicsObject>().GetCollisionObservers();
            foreach (var observer in list)
            {
                observer.AddListener(this);
            }
        }
    }
}
