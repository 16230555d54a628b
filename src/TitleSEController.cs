/*
 * Plays the shared button sound effect through the sound manager singleton.
 */
using UnityEngine;

public class TitleSEController : MonoBehaviour {
  
  public void PlaySE() {
    SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
  }
}
