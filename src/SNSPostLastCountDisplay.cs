/*
 * Shows how many of five SNS posts remain by formatting max(0, 5 − GameData.SNSPostedNum) into the
 * serialized format string, redrawing only when the count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SNSPostLastCountDisplay : MonoBehaviour
{
	[SerializeField]
	private string format;

	private Text display;
	private int cache = -9999;

	private void Awake()
	{
		this.display = this.gameObject.GetComponent<Text>();
	}

	private void Update()
	{
		if ( this.cache == GameData.SNSPostedNum ) {
			return;
		}

		this.UpdateText();
	}

	private void UpdateText()
	{
		this.cache = GameData.SNSPostedNum;
		// E.g. 3 posts show 2 and 7 posts show 0.
		this.display.text = string.Format( this.format, Mathf.Max( 0, 5 - this.cache ) );
	}
}
