/*
 * Android implementation that forwards notification calls to Java through Unity's JNI bridge.
 * AuthNotification caches the current activity once, and the other two methods call methods on
 * that activity.
 */
using UnityEngine;

namespace jp.co.lanvivia.bakabonq.notification {
	/// <summary>
	/// A notification managerImplementation for Android.
	/// </summary>
	public class NotificationManagerAndroid : NotificationManager {

		/// <summary>
		/// Passed as the last argument to both Java calls, so registration and removal always send
		/// the same value.
		/// </summary>
		private const int PRIMARY_KEY = 100;
		private AndroidJavaObject m_NotificationClass = null;

		/// <summary>
		/// 通知登録時、認証情報を登録
		/// </summary>
		public override void AuthNotification() {
			// m_NotificationClass stays null until this runs, so the register and unregister
			// methods need AuthNotification to have been called first. Repeat calls return here
			// without fetching the activity again.
			if(m_NotificationClass != null)
				return;

			using(var unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				m_NotificationClass = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		/// <summary>
		/// ローカル通知を登録.
		/// </summary>
		public override void RegisterLocalNotification(int _delay, string _title, string _subtitle, string _body) {
			Debug.Log("!!!!!!! RegisterLocalNotification");
			m_NotificationClass.Call("RegisterLocalNotification", _delay, _title, _subtitle, _body, PRIMARY_KEY);
		}

		/// <summary>
		/// 登録されたローカル通知を削除する.
		/// </summary>
		public override void UnregisterAllLocalNotification() {
			m_NotificationClass.Call("UnregisterLocalNotification", PRIMARY_KEY);
		}
	}
}
