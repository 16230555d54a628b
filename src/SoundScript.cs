using UnityEngine;

public class SoundScript : MonoBehaviour {

    public AudioClip Clip { get; set; }

    //	オーディオコンポーネント
    public AudioSource m_Audio;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 音を鳴らす
	/// </summary>
	public void Play()
	{
        // When no clip is set, nothing plays and the clip on the audio source is left unchanged.
        if (null == Clip) { return; }

		m_Audio.clip = Clip;
		m_Audio.Play();
	}
}
