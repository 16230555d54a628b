using UnityEngine;

namespace jp.co.lanvivia.bakabonq.notification {
	/// <summary>
	/// A notification manager implementation for unity editor.
	/// </summary>
	public class NotificationManagerUnityEditor : NotificationManager {

		/// <summary>
		/// 通知登録時、認証情報を登録
		/// </summary>
		public override void AuthNotification() {

		}

		/// <summary>
		/// ローカル通知を登録.
		/// </summary>
		public override void RegisterLocalNotification(int _delay, string _title, string _subtitle, string _body) {

		}

		/// <summary>
		/// 登録されたローカル通知を削除する.
		/// </summary>
		public override void UnregisterAllLocalNotification() {

		}

	}
}
