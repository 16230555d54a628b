/*
 * Plays background music through one assigned AudioSource and short effects through two
 * AudioSources added in Awake. A shared mute flag blocks new playback. SetMuteMode and
 * ChangeMuteSound also stop or restart the music and write the flag to save data. Each SE value
 * indexes both m_SE and SE_PARAM, and SE_NUM only marks the end of the list.
 */
using UnityEngine;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using jp.co.lanvivia.bakabonq.save;

public class SoundManagerScript : SingletonScript<SoundManagerScript>
{
    public enum SE
    {
        BUTTON,
        CLEAR,
        SE_NUM,
    }

	private const int CACHE_AUDIO_LIST_MAX = 5;
	private const int SE_SOURCE_MAX = 2;

	public AudioClip[] m_BGM;
	public AudioClip[] m_SE;
	public string[] m_BGMName;
	public AudioClip[] m_DefaultBGM;

	public AudioSource m_BGMSource;

	AudioSource[] m_SESource = new AudioSource[SE_SOURCE_MAX];

	List<AudioClip> m_CacheAudioList;

	struct SEInfo
	{
		public bool mute;
		public bool loop;
		public float volume;
		public SEInfo(bool _mute, bool _loop, float _volume)
		{
			mute = _mute;
			loop = _loop;
			volume = _volume;
		}
	}
	/// <summary>
	/// Mute, loop and volume are applied when an effect starts, with one entry for each SE value
	/// before SE_NUM.
	/// </summary>
	static readonly ReadOnlyCollection<SEInfo> SE_PARAM = new ReadOnlyCollection<SEInfo>(new SEInfo[]{
		new SEInfo(false, false, 1.0f),
		new SEInfo(false, false, 1.0f),
	});

	bool m_Mute = false;
	/// <summary>
	/// The setter only changes the flag; unlike SetMuteMode, it neither stops the music nor saves.
	/// </summary>
	public bool Mute
	{
		get { return m_Mute; }
		set
		{
			m_Mute = value;
		}
	}
		
	// Use this for initialization
	void Awake()
	{
		if (this != Instance) {
			GameObject.Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		for( int c = 0; c < SE_SOURCE_MAX; c++){
			m_SESource[c] = this.gameObject.AddComponent<AudioSource>();
		}

		m_CacheAudioList = new List<AudioClip>();
	}

    public void SetBGMVolume(float _volume)
    {
        if (m_Mute)
        {
            Debug.Log("SetBGMVolume 1 volume=" + _volume.ToString());
            return;
        }
        if (m_BGMSource == null)
        {
            Debug.Log("SetBGMVolume 2 volume=" + _volume.ToString());
            return;
        }

        // The volume change is dropped when muted, when there is no music source, or when nothing
        // is playing.
        if (!m_BGMSource.isPlaying)
        {
            Debug.Log("SetBGMVolume 3 volume=" + _volume.ToString());
            return;

        }
        Debug.Log("SetBGMVolume 4 volume=" + _volume.ToString());

        m_BGMSource.volume = _volume;
    }

	/// <summary>
	/// Clips are compared by name, so a request for the same track keeps it playing and does not
	/// restart it unless _fourceReplay is set. While muted, the clip is still assigned, so unmuting
	/// plays it.
	/// </summary>
	public void BGMPlay(AudioClip _audio, bool _fourceReplay = false)
	{
			Debug.Log ("BGM Play");

			if (_audio == null) {
				return;
			}

			Debug.Log ("BGM Play 1");

			bool isSame = false;
			if (m_BGMSource.clip != null) {
				isSame = m_BGMSource.clip.name.Equals(_audio.name);
			}

			if (!isSame) {
				m_BGMSource.clip = _audio;
			}

			if (m_Mute || (isSame && !_fourceReplay)) {
				return;
			}
			m_BGMSource.Play();
	}

	public void BGMStop()
	{
		m_BGMSource.Stop();
		// Clearing the clip makes the next BGMPlay of the same track count as a new one.
		m_BGMSource.clip = null;
	}

	public void SEPlay(SE _se)
	{

		if (m_Mute) {
			return;
		}

		if( _se == SE.SE_NUM ){
			return;
		}
			
		Debug.Log ("Play SE");

		// The same effect already playing on any source is not started again on an idle one.
		if( System.Array.Exists( m_SESource, s => s.isPlaying && s.clip == m_SE[(int)_se] ) ){
			return;
		}

		// The first idle source takes the effect; when both sources are busy, the request is
		// dropped.
		for( int i = 0, l = m_SESource.Length; i < l; i++ ){
			if( m_SESource[i].isPlaying && m_SESource[i].clip == m_SE[(int)_se] ){
				return;
			}

			if (!m_SESource [i].isPlaying) {
				m_SESource [i].clip = m_SE [(int)_se];

				m_SESource [i].mute = SE_PARAM [(int)_se].mute;
				m_SESource [i].loop = SE_PARAM [(int)_se].loop;
				m_SESource [i].volume = SE_PARAM [(int)_se].volume;

				m_SESource [i].Play (); 

				break;
			}
		}
	}

	public bool IsPlayingSE(SE _se)
	{
		if (m_Mute) {
			return false;
		}

		if( _se == SE.SE_NUM ){
			return false;
		}
			
		// Reports on the first source holding that clip; while muted, it always returns false.
		for( int i = 0, l = m_SESource.Length; i < l; i++ ){
			if( m_SESource[i].clip == m_SE[(int)_se] ){
				return m_SESource[i].isPlaying;
			}
		}
		return false;
	}


	public void SEStop(SE _se)
	{
		if( _se == SE.SE_NUM ){
			return;
		}
			
		for( int i = 0, l = m_SESource.Length; i < l; i++ ){
			if( m_SESource[i].isPlaying && m_SESource[i].clip == m_SE[(int)_se] ){
				m_SESource[i].Stop();
				// Clearing the clip stops IsPlayingSE from finding this source.
				m_SESource[i].clip = null;
				break;
			}
		}
	}

	/// <summary>
	/// Unmuting calls Play on the current clip, which starts it from the beginning. The flag is
	/// then saved to system data and to option data.
	/// </summary>
	public void SetMuteMode(bool _isMute){

		if (_isMute == true) {
			m_Mute = true;

			if (m_BGMSource.isPlaying == true) {
				m_BGMSource.Stop();
			}
		}
		else {
			m_Mute = false;

			if (m_BGMSource != null) {
				m_BGMSource.Play();
			}
		}

		SaveDataManaged.systemData.mute = m_Mute;
		SaveDataManaged.SaveSystemData();

		GameData.SaveOptionData();

	}

	/// <summary>
	/// Toggles the same state as SetMuteMode and saves it the same way.
	/// </summary>
	public void ChangeMuteSound(){

		Debug.Log ("!!!! ChangeMuteSound : " + m_Mute.ToString() );

		if (m_Mute == true) {
			m_Mute = false;

			if (m_BGMSource != null) {
				m_BGMSource.Play();
			}

		}
		else {
			m_Mute = true;


			if (m_BGMSource.isPlaying == true) {
				m_BGMSource.Stop();
			}
		}

		SaveDataManaged.systemData.mute = m_Mute;
		SaveDataManaged.SaveSystemData();

		GameData.SaveOptionData();
	}
}
