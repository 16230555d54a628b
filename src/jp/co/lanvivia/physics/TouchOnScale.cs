/*
 * Changes an object's scale step by step each time a tagged collider or drawn body hits it.
 * TouchOnScale adds a TouchOnScaleCollision relay to every collider under it, so hits on child
 * colliders also reach OnCollisionEnter2D. Each accepted hit moves targetScale by data.scale,
 * optionally clamped by a limit. Update then eases localScale from scale to targetScale over
 * data.scaleTime. OnReset returns everything to unit scale.
 */
namespace jp.co.lanvivia.physics {
    public class TouchOnScale : UnityEngine.MonoBehaviour {
        public TouchOnScaleData data;
        private bool isScaling;
        /// <summary>
        /// A large start value, but Update uses it only after StartScale has set it to 0.
        /// </summary>
        private float time = 999;
        /// <summary>
        /// The scale at the start of the current animation. It takes the value of targetScale when
        /// the animation ends.
        /// </summary>
        private UnityEngine.Vector2 scale = UnityEngine.Vector2.one;
        private UnityEngine.Vector2 targetScale = UnityEngine.Vector2.one;
        private void Start() {
            this.InitCollision();
        }
        private void Update() {
            if (!this.isScaling) {
                return;
            }
            if (this.time <= this.data.scaleTime) {
                // The fraction of scaleTime that has passed. With scaleTime 0.5 and time 0.25, the
                // scale is halfway between scale and targetScale.
                float value = this.time / this.data.scaleTime;
                this.transform.localScale = UnityEngine.Vector2.Lerp(this.scale, this.targetScale, value);
            } else {
                this.transform.localScale = this.targetScale;
                this.scale = this.targetScale;
                this.isScaling = false;
            }
            this.time += UnityEngine.Time.deltaTime;
        }
        public void OnCollisionEnter2D(UnityEngine.Collision2D collision) {
            // New hits are ignored until the current animation finishes.
            if (this.isScaling) {
                return;
            }
            UnityEngine.Rigidbody2D target = collision.collider.gameObject.GetComponentInParent<UnityEngine.Rigidbody2D>();
            if (!this.IsTarget(target, collision.collider)) {
                return;
            }
            // Each hit adds data.scale to both axes, so from (1,1) with a step of 0.5 the target
            // becomes (1.5,1.5).
            this.targetScale.x = this.targetScale.x + data.scale;
            this.targetScale.y = this.targetScale.y + data.scale;
            bool limitIf = false;
            if (this.data.useScaleLimit) {
                // A zero limit vector counts as unset. The maximum is checked first, and the
                // minimum only when no maximum is set.
                if (this.data.limitSizeMax != UnityEngine.Vector2.zero) {
                    if (this.targetScale.x >= this.data.limitSizeMax.x) {
                        this.targetScale.x = this.data.limitSizeMax.x;
                        limitIf = true;
                    } else if (this.targetScale.y >= this.data.limitSizeMax.y) {
                        this.targetScale.y = this.data.limitSizeMax.y;
                        limitIf = true;
                    }
                } else if (this.data.limitSizeMin != UnityEngine.Vector2.zero) {
                    if (this.targetScale.x <= this.data.limitSizeMin.x) {
                        this.targetScale.x = this.data.limitSizeMin.x;
                        limitIf = true;
                    } else if (this.targetScale.y <= this.data.limitSizeMin.y) {
                        this.targetScale.y = this.data.limitSizeMin.y;
                        limitIf = true;
                    }
                }
            }
            // When a limit clamps the target, no animation starts, but targetScale keeps the
            // clamped value. Example: with maximum (2,2), target (1.5,1.5) and step 0.5, x reaches
            // 2.0, which is clamped and not animated.
            if (!limitIf) {
                this.StartScale(this.targetScale);
            }
        }
        public void StartScale(UnityEngine.Vector2 targetScale) {
            this.time = 0;
            this.targetScale = targetScale;
            this.isScaling = true;
        }
        /// <summary>
        /// Also stops any animation that is running.
        /// </summary>
        public void OnReset() {
            this.scale = UnityEngine.Vector2.one;
            this.targetScale = UnityEngine.Vector2.one;
            this.isScaling = false;
            this.transform.localScale = UnityEngine.Vector2.one;
        }
        private bool IsTarget(UnityEngine.Rigidbody2D target, UnityEngine.Collider2D collider) {
            // With triggerOnDraw set, any body tagged draw_root counts, whatever the collider's
            // own tag is.
            if (target != null && this.data.triggerOnDraw && target.tag == "draw_root") {
                return true;
            }
            foreach (string tag in this.data.targetTagList) {
                if (collider.tag == tag) {
                    return true;
                }
            }
            return false;
        }
        private void InitCollision() {
            // Includes colliders on this object itself as well as on its children.
            UnityEngine.Collider2D[] colliderList = this.gameObject.GetComponentsInChildren<UnityEngine.Collider2D>();
            foreach (UnityEngine.Collider2D collider in colliderList) {
                collider.gameObject.AddComponent<TouchOnScaleCollision>();
            }
        }
    }
}
