/*
 * Holds target in the opposite state of value while the game runs, and switches it to value once
 * this object's QuestionElement reports clear; a question reset puts it back.
 */
using UnityEngine;

public class ClearObserveActivator : MonoBehaviour 
{

	[SerializeField]
	private GameObject target;

	[SerializeField]
	private bool value;

	private QuestionElement element;

	private void Start()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		var question = FindObjectOfType<QuestionBase>();
		question.RegisterResetDelegate(delegate
		{
			target.SetActive(!value);
		});

		target.SetActive(!value);
	}
	private void Update()
	{
		// The element is looked up every frame until it is found, because it may be attached after
		// Start.
		if (element ==null)
		{
			element = gameObject.GetComponent<QuestionElement>();
		}

		// Switches only once, when the element (once added) reports clear.
		if (target.activeInHierarchy != value && element != null && element.IsClear)
		{
			target.SetActive(value);
		}
	}
}
