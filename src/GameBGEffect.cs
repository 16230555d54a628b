/*
 * Shakes the child rigidbodies when told of a field collision, and exposes the material of the
 * child PostEffectShader, which is looked up on every access.
 */
using UnityEngine;

public class GameBGEffect : MonoBehaviour
{
    public Material Material
    {
        get
        {
            return gameObject.GetComponentInChildren<PostEffectShader>().Material;
        }
    }
    [SerializeField]
    float quakeFource;

    Rigidbody2D[] bodyList;

    void Awake()
    {
        // Captured once, so bodies added later are not shaken.
        bodyList = gameObject.GetComponentsInChildren<Rigidbody2D>();
    }

    public void OnFieldCollision(float mass)
    {
        // For example quakeFource 50 gives a random horizontal force and torque within ±5, plus an
        // upward push of 50 × mass.
        float maxQuake = quakeFource / 10;
        foreach (var body in bodyList)
        {
            // Yが動いてる時は震えない
            if (Mathf.Abs(body.velocity.y) > 0.1f)
            {
                continue;
            }

            body.AddForce(new Vector2(Random.Range(-maxQuake, maxQuake), quakeFource * mass));
            body.AddTorque(Random.Range(-maxQuake, maxQuake));
        }
    }
}
