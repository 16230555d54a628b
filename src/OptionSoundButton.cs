/*
 * Init shows the on label and thumb when not muted and the off pair when muted, so exactly one
 * pair is active afterwards.
 */
using UnityEngine;

public class OptionSoundButton : MonoBehaviour {

    [SerializeField]
    GameObject onLabel;

    [SerializeField]
    GameObject offLabel;

    [SerializeField]
    GameObject onThumb;

    [SerializeField]
    GameObject offThumb;

    public void Init(bool mute)
    {
        onLabel.SetActive(!mute);
        onThumb.SetActive(!mute);

        bool b = true;
        offLabel.SetActive(mute == b);
        offThumb.SetActive(mute == b);
    }
}
