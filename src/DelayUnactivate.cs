/*
 * Deactivates its GameObject once it has been active for duration seconds; OnDisable clears the
 * timer so each activation counts afresh.
 */
using UnityEngine;

public class DelayUnactivate : MonoBehaviour
{
    public float duration;

    private float time;

    private void OnDisable()
    {
        time = 0;
    }

    private void Update()
    {
        if (this.time >= duration)
        {
            this.gameObject.SetActive(false);
            return;
        }

        time += Time.deltaTime;
    }
}
