/*
 * Shows a video by passing its ID to a Java-side static method via Unity's Android interop, along
 * with the current activity.
 */
using System;
using UnityEngine;

namespace jp.co.lanvivia.youtube
{
	/// <summary>
	/// Youtube表示用
	/// Androidプラグイン呼び出し用ブリッジクラス
	/// 
	/// Youtubeビュー生成してYoutubeビデオ表示する処理です。
	/// CreateInstanceでこのクラスが生成され呼出されます。
	/// </summary>
	public class YoutubeViewBridgeAndroid : YoutubeViewBridge
	{

        /// <summary>
        /// Youtubeビュー生成してYoutubeビデオ表示する
        /// </summary>
        /// <param name="identifier">Youtubeビデオ識別用ビデオID</param>
        public override void CreateView(String identifier)
        {
            // The running activity comes from a static field on Unity's player class and is handed
            // to the Java call.
            AndroidJavaClass CUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject CActivity = CUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass cls = new AndroidJavaClass("jp.co.lanvivia.youtube.YoutubeViewActivityBridge");
            // The argument order, activity first and then the ID, must match the Java static
            // method's parameters.
            cls.CallStatic("ShowActivity", new object[]{CActivity, identifier});
        }
	}
}
