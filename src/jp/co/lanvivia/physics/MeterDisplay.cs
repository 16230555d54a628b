/*
 * Lays out a row or column of MeterText labels as a scrolling ruler. Setting Distance shifts the
 * labels back by the fractional part and relabels them with whole multiples of the step.
 */
namespace jp.co.lanvivia.physics
{
    using System.Collections.Generic;
    using UnityEngine;

    public class MeterDisplay : MonoBehaviour
    {
        public enum Mode
        {
            Horizontal,
            Vertical
        }

        [SerializeField]
        private Mode mode;

        [SerializeField]
        private List<MeterText> elements;
        [SerializeField]
        private float distance;
        [SerializeField]
        private int offset;

        private int count;

        [SerializeField]
        private int fineness = 1;
        public float scale = 1f;

        public float Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                this.UpdateTexts(value);
                this.distance = value;
            }
        }

        private void Start()
        {
            // Gives the number of labels on each side of the centre one, so 5 elements give 2.
            this.count = (this.elements.Count - 1) / 2;

            this.UpdateTexts(0);
        }

        private void UpdateTexts(float current)
        {
            current += offset;

            // The step between labels, in units; fineness times scale must round to at least 1.
            int meter = Mathf.RoundToInt(this.fineness * this.scale);
            // Example: with 5 labels, step 10 and current 23, axis is 20, fraction 3 and start
            // -20. The labels read 0, 10, 20, 30, 40 at offsets -23, -13, -3, 7, 17.
            int axis = Mathf.RoundToInt(Mathf.FloorToInt(current / meter) * meter);
            float fraction = current - axis;
            int start = -(this.count * meter);
            for (int i = 0; i < this.elements.Count; i++)
            {
                var displacement = Vector2.zero;
                if (this.mode == Mode.Horizontal)
                {
                    displacement.x = start - fraction;
                }

                if (this.mode == Mode.Vertical)
                {
                    displacement.y = start - fraction;
                }

                this.elements[i].transform.localPosition = displacement;

                this.elements[i].Distance = axis + start;
                start += meter;
            }
        }
    }
}
