/*
 * Mutes its AudioSource at start if the sound manager is muted; PlayGameBGM stops that source, has
 * the manager play bgm, and marks IsPlaying true.
 */
using UnityEngine;

public class TitleSoundController : MonoBehaviour {

  [SerializeField]AudioClip bgm;
  [SerializeField] AudioSource source;
  public bool IsPlaying = false;

  void Start() {
    if (SingletonScript<SoundManagerScript>.Instance.Mute) {
      source.mute = true;
    }
  }

  public void Stop() {
    source.Stop();
  }
	public void PlayGameBGM () {
    this.Stop();
    SingletonScript<SoundManagerScript>.Instance.BGMPlay(bgm, true);
    this.IsPlaying = true;
	}

}
