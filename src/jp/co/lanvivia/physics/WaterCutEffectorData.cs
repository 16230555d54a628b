using System;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// 水切断エフェクタ
    /// </summary>
    [Serializable]
    public class WaterCutEffectorData
    {
        /// <summary>生成するオブジェクト</summary>
        public GameObject particle;
        /// <summary>出力大きさ</summary>
        public float power = 1;
        /// <summary>エフェクタの中心から生成するまでの距離</summary>
        public float emitRadius = 1;
        /// <summary>生成数</summary>
        public int emitCount = 20;
        /// <summary>噴射間隔</summary>
        public float interval = 0.5f;
    }
}
