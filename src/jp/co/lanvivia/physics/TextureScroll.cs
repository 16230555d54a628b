/*
 * Scrolls the target renderer's main texture. Scroll adds motion to the stored position and
 * ScrollTo sets it outright; the offset divides the position by the x scale and multiplies it by
 * ratio.
 */
namespace jp.co.lanvivia.physics
{
    using UnityEngine;

    public class TextureScroll : MonoBehaviour
    {
        [SerializeField]
        private MeshRenderer target;

        private Vector2 position;

        [SerializeField]
        private float ratio = 1f;

        public void Scroll(Vector2 motion)
        {
            this.ScrollTo(this.position + motion);
        }

        public void ScrollTo(Vector2 position)
        {
            this.position = position;
            // Example: position (5, 2) with x scale 10 and ratio 1 gives an offset of (0.5, 0.2).
            this.target.material.SetTextureOffset("_MainTex", position / this.transform.localScale.x * this.ratio);
        }
    }
}
