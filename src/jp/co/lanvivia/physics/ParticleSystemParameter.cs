/*
 * Copies its public color, size, emission and index fields into the ParticleSystem every frame, so
 * animating those fields animates the particles. The float indexes are floored to pick a material
 * and a colour-over-lifetime gradient.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class ParticleSystemParameter : MonoBehaviour
    {

        [SerializeField]
        Material[] materials;

        [SerializeField]
        Gradient[] gradient;

        public Color color;
        public float size;
        public float emission;
        public float materialIndex;
        public float gradientIndex;

        private ParticleSystem particle;
        private ParticleSystemRenderer particleRenderer;

        /// <summary>
        /// Both components are expected on this same object.
        /// </summary>
        void Awake()
        {
            particle = gameObject.GetComponent<ParticleSystem>();
            particleRenderer = gameObject.GetComponent<ParticleSystemRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            var em = particle.emission;
            // A constant rate: min and max are both emission.
            em.rate = new ParticleSystem.MinMaxCurve(emission, emission);
            particle.startSize = size;
            particle.startColor = color;
            // materialIndex 1.7 floors to 1, the second material; both indexes must stay within
            // their arrays.
            particleRenderer.material = materials[Mathf.FloorToInt(materialIndex)];
            var col = particle.colorOverLifetime;
            col.color = new ParticleSystem.MinMaxGradient(gradient[Mathf.FloorToInt(gradientIndex)]);
        }
    }
}
