/*
 * Switches the serialized target GameObject active when Activate is called.
 */
using UnityEngine;

public class ObjectActivator : MonoBehaviour
{
	[SerializeField] private GameObject target;

	public void Activate()
	{
		target.SetActive(true);
	}
}
