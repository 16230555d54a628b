/*
 * Turns one rigidbody object into stone and can undo it. Init records the tag and sprite colour of
 * each child object that has a collider, keyed by instance ID, and tints the sprite with the given
 * colour. It also saves the body's kinematic setting and then makes the body kinematic. Release
 * writes the recorded tags, colours and kinematic setting back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
    public class MineralizatedObject : MonoBehaviour
    {
        class ChildState
        {
            public string tag;
            public Color color;

            public ChildState(string tag, Color color)
            {
                this.tag = tag;
                this.color = color;
            }
        }

		SpriteRenderer spriteRenderer;
		bool isKinematic;
        string beforeTag;
        Dictionary<int, ChildState> state = new Dictionary<int, ChildState>();

        public void Init(Color color, string mineralizatedTag)
        {
            var colliders = this.gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var collider in colliders)
            {
                // An object with several colliders is kept once, with its colour before the first.
                if (state.ContainsKey(collider.gameObject.GetInstanceID()))
                {
                    continue;
                }

                var renderer = collider.gameObject.GetComponent<SpriteRenderer>();

                // Objects without a sprite renderer are recorded as white, and Release never
                // applies that colour because it also needs a renderer.
                Color beforeColor = (renderer != null ? renderer.color : Color.white);

                state.Add(collider.gameObject.GetInstanceID(), 
                          new ChildState(collider.gameObject.tag, beforeColor));

                if (renderer != null)
                {
                    // Lerp with t = 1 returns the target colour, so the sprite takes the stone
                    // colour fully.
                    renderer.color = Color.Lerp(beforeColor, color, 1f);
                }
            }

            // Kinematic.
			isKinematic = this.gameObject.GetComponent<Rigidbody2D>().isKinematic;
			this.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        }

        public void Release()
        {
            var colliders = this.gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var collider in colliders)
            {
                // Every collider object found here must have been recorded by Init, because the
                // lookup has no fallback.
                var childState = state[collider.gameObject.GetInstanceID()];

                collider.gameObject.tag = childState.tag;

                var renderer = collider.gameObject.GetComponent<SpriteRenderer>();
                if (renderer != null)
                {
                    renderer.color = childState.color;
                }
            }

            this.gameObject.GetComponent<Rigidbody2D>().isKinematic = isKinematic;
        }
    }
}
