/*
 * Shows an integer distance with an m suffix on the TextMesh of its own GameObject, so 30 shows as
 * 30m.
 */
namespace jp.co.lanvivia.physics
{
    using UnityEngine;

    public class MeterText : MonoBehaviour
    {
        [HideInInspector]
        public MeterText next;

        private TextMesh textMesh;

        private int distance;

        public int Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                this.Mesh.text = value.ToString() + "m";

                this.distance = value;
            }
        }

        public TextMesh Mesh
        {
            // Looks up the TextMesh on first use and caches it, so Distance works whenever it is
            // first set.
            get
            {
                if (this.textMesh == null)
                {
                    this.textMesh = this.gameObject.GetComponent<TextMesh>();
                }

                return this.textMesh;
            }
        }
    }
}
