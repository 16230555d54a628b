/*
 * Forwards relative scrolls and absolute positions to every TextureScroll among its children. Init
 * must run first to collect them, and HeroThrowManager calls it on each reset.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class BackgroundScrollManager : MonoBehaviour
    {

        private TextureScroll[] scrollTarget;

        public void Init()
        {
            // Collected once per Init, so TextureScroll children added later are not scrolled.
            scrollTarget = gameObject.GetComponentsInChildren<TextureScroll>();
        }
        public void Scroll(Vector2 motion)
        {
            foreach (var item in scrollTarget)
            {
                item.Scroll(motion);
            }
        }

        public void ScrollTo(Vector2 position)
        {
            foreach(var item in scrollTarget)
            {
                item.ScrollTo(position);
            }
        }
    }
}
