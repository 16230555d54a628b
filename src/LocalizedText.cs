/*
 * Sets the assigned TextMesh once at start to the Japanese or English string, following the
 * utility manager's language flag; outside the game it leaves the text unchanged.
 */
using UnityEngine;

public class LocalizedText : MonoBehaviour
{
    [SerializeField]
    private TextMesh textMesh;

    [Multiline]
    [SerializeField]
    private string ja;

    [Multiline]
    [SerializeField]
    private string en;

    private void Start()
    {
        if (!ExtendUtil.IsInGame())
        {
            return;
        }

        if (!SingletonScript<UtilityManagerScript>.Instance.IsEnglish)
        {
            this.textMesh.text = this.ja;
        }
        else
        {
            this.textMesh.text = this.en;
        }
    }
}
