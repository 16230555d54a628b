/*
 * Writes the current and best scores into two TextMesh labels as whole numbers followed by m, so
 * 12 becomes 12m.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class HeroThrowScoreDisplay : MonoBehaviour
    {

        [SerializeField]
        private TextMesh score;
        [SerializeField]
        private TextMesh hiScore;

        public void SetHiScore(int hiScore)
        {
            this.hiScore.text = hiScore.ToString() + "m";
        }

        public void SetScore(int score)
        {
            this.score.text = score.ToString() + "m";
        }
    }
}
