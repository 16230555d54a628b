/*
 * Reacts to the first collision with each collider by switching the background material's "_Noice"
 * float to 1 and forwarding the collider's mass to GameBGEffect. Update counts elapsed time and
 * resets the value to 0 once the duration has passed. The background is found lazily, and Init
 * clears both the hit history and that reference.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FieldCollisionObserver : MonoBehaviour
{
    float duration;
    private List<int> hitList = new List<int>();

    GameBGEffect bg;
    /// <summary>
    /// Starts far above any duration, so no effect runs before the first hit.
    /// </summary>
    float time = 999;
    bool isEffect;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (bg == null)
        {
            bg = FindObjectOfType<GameBGEffect>();
            bg.Material.SetFloat("_Noice", 0);
        }

        if (time > duration)
        {
            if (isEffect)
            {
                bg.Material.SetFloat("_Noice", 0);
                isEffect = false;
            }
            return;
        }

        time += Time.deltaTime;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions are ignored until Update has found the background.
        if (bg == null)
        {
            return;
        }

        var obj = collision.collider.gameObject;
        int id = obj.GetInstanceID();
        // Each collider object triggers only once until Init clears the list.
        if (hitList.Contains(id))
        {
            return;
        }

        isEffect = true;
        time = 0;

        float mass = 1;

        var rigid = collision.collider.GetComponentInParent<Rigidbody2D>();
        if (rigid != null)
        {
            // The duration scales with mass, for example mass 15 gives 15 / 150 = 0.1 seconds.
            // Without a Rigidbody2D it is 0.05 seconds and mass stays 1.
            duration = rigid.mass / 150;
            mass = rigid.mass;
        }
        else
        {
            duration = 0.05f;
        }

        bg.Material.SetFloat("_Noice", 1);
        bg.OnFieldCollision(mass);

        hitList.Add(id);
    }

    public void Init()
    {
        hitList.Clear();
        bg = null;
    }
}
