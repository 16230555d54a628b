/*
 * Holds the fields of an FPS meter: a serialized measurement interval, the computed rate, a frame
 * count and the previous time.
 */
using UnityEngine;

namespace jp.co.lanvivia.debug
{
    /// <summary>
    /// FPSメータ
    /// </summary>
    public class FPSDisplay : MonoBehaviour
    {
        [SerializeField] float interval;//計測間隔

        float fps;
        int count;
        float prevTime;

    }
}
