/*
 * Deactivates its own GameObject on enable unless UtilityManagerScript's IsIPhoneX check returns
 * true.
 */
using UnityEngine;

public class EnableOnIPhoneX : MonoBehaviour
{
	void OnEnable()
	{
		if (!UtilityManagerScript.Instance.IsIPhoneX())
		{
			gameObject.SetActive(false);
		}
	}
}
