// Stand-in for the ad SDK's two scene components, the interstitial (AdfurikunUtility) and the
// reward video (AdfurikunMovieRewardUtility). No ad is fetched or shown: an interstitial closes
// at once, and a reward video plays for one frame and then closes.
using System;
using System.Collections;
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	/// <summary>
	/// The interstitial closes at once: the receiver gets "AdfurikunIntersAdClose" with the index
	/// by SendMessage before this returns, as the SDK's close message would reach it.
	/// </summary>
	public void showIntersAd(GameObject receiver, int index)
	{
		if (receiver == null) return;
		receiver.SendMessage("AdfurikunIntersAdClose", index);
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	// The SDK's callbacks, assigned by the game (appId, and the ad network's key).
	public Action<string> onNotPrepared;
	public Action<string, string> onFailedPlaying;
	public Action<string, string> onCloseAd;

	private bool m_Playing;

	/// <summary>
	/// The video plays to its end and is closed on the next frame, raising onCloseAd then (never
	/// within this call: the caller marks the video as being watched after it returns). A call
	/// while a video plays is ignored. Played by a coroutine: on an inactive object nothing plays
	/// and nothing is raised.
	/// </summary>
	public void playMovieReward()
	{
		if (m_Playing) return;
		m_Playing = StartCoroutine(PlayMovie()) != null;
	}

	private IEnumerator PlayMovie()
	{
		yield return null;
		m_Playing = false;
		if (onCloseAd != null) onCloseAd(string.Empty, string.Empty);
	}
}
