/*
 * Instantiates the prefab, places it under the same parent as this factory, and returns its
 * ShootingEnemy.
 */
using UnityEngine;

public class ShootingEnemyFactory : MonoBehaviour {

    public GameObject prefab;

    public ShootingEnemy Create()
    {
        var component = Instantiate<GameObject>(prefab).GetComponent<ShootingEnemy>();
        component.transform.parent = transform.parent;
        return component;
    }
}
