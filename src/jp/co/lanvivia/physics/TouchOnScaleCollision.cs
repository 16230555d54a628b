/*
 * Forwards collisions from child colliders to the nearest TouchOnScale on the same object or an
 * ancestor.
 */
namespace jp.co.lanvivia.physics {
    public class TouchOnScaleCollision : UnityEngine.MonoBehaviour {
        private void OnCollisionEnter2D(UnityEngine.Collision2D collision) {
            TouchOnScale tos = this.gameObject.GetComponentInParent<TouchOnScale>();
            // The collision is ignored when no TouchOnScale is found on this object or above it.
            if (tos == null) {
                return;
            }
            tos.OnCollisionEnter2D(collision);
        }
    }
    [System.Serializable]
    public class TouchOnScaleData {
        public string[] targetTagList;
        public float scale;
    public float scaleTime;
        public bool useScaleLimit;
        /// <summary>
        /// A zero vector turns that limit off.
        /// </summary>
        [UnityEngine.Header("このサイズ以上, 以下にはならない. 0は無視される")]
        public UnityEngine.Vector2 limitSizeMax = UnityEngine.Vector2.zero;
        public UnityEngine.Vector2 limitSizeMin = UnityEngine.Vector2.zero;
        public bool triggerOnDraw = true;
    }
}
