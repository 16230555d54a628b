using System;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// ねばねばデータ
    /// </summary>
    [Serializable]
    public class ViscosityData
    {
        /// <summary>対象タグ</summary>
        public string targetTag;
        /// <summary>あたると無視するタグ</summary>
        public string[] ignoreTags;
        /// <summary>マテリアル</summary>
        public Material connectionMaterial;

        /// <summary>マージン</summary>
        public float margin = 0.5f;
        /// <summary>接続数</summary>
        public int maxConnection = 5;
        /// <summary>色</summary>
        public Color color;
        /// <summary>振動数</summary>
        public float frequency = 1;
        /// <summary>減衰比</summary>
        public float dampingRatio = 1;
        /// <summary>切断する最大距離</summary>
        public float breakDistance = Mathf.Infinity;
    }
}
