/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

namespace jp.co.lanvivia
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

    }
}
