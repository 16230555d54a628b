/*
 * Represents one ball of the match-three question. Init tints its sprite and every particle system
 * under its effect with one colour and stores the attribute. OnBreak freezes the parent body,
 * shows the effect and hides the sprite contents. The manager reads Attribute and Radius to find
 * touching balls of the same kind.
 */
using UnityEngine;
using System;

namespace jp.co.lanvivia.physics
{
    public class Match3PuzzleElement : MonoBehaviour
    {
        [SerializeField]
        Match3Attribute attribute;

        [SerializeField]
        GameObject contents;

        [SerializeField]
        ParticleSystem effect;

        public Match3Attribute Attribute
        { get { return attribute; } }

        public float Radius
        {
            get
            {
                // This is the collider's unscaled radius; the manager multiplies it by the
                // transform's x scale.
                return this.gameObject.GetComponentInChildren<CircleCollider2D>().radius;
            }
        }

        public void Init(Match3Attribute attribute, Color color)
        {
            // 色セット.
            contents.GetComponent<SpriteRenderer>().color = color;
            SetParticleColor(color);

            // 属性セット.
            this.attribute = attribute;
        }

        public void OnBreak()
        {
            this.gameObject.GetComponentInParent<Rigidbody2D>().isKinematic = true;
            effect.gameObject.SetActive(true);
            contents.SetActive(false);
        }

        void SetParticleColor(Color color)
        {
            var particles = effect.gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                particle.startColor = color;
            }
        }
    }
}
