/*
 * Keeps one notification manager for the whole app, reached through the static Instance property,
 * and declares three abstract operations that a platform subclass implements. The manager lives on
 * a GameObject, and Awake marks that object to survive scene loads.
 */
using UnityEngine;
using System;

namespace jp.co.lanvivia.bakabonq.notification {

	/// <summary>
	/// Notificationのマネージャベース.
	/// </summary>
	public abstract class NotificationManager : MonoBehaviour {

		private static NotificationManager ms_Instance;

		public static NotificationManager Instance {
			get {
				// Unity's overloaded equality makes a destroyed component compare equal to null,
				// so this lookup also reruns after destruction. A component already in the scene
				// is reused before a new GameObject is created.
				if(ms_Instance == null) {
					Action<Type> findInstance = (type) => {
						if((ms_Instance = FindObjectOfType(type) as NotificationManager) == null) {
							ms_Instance = new GameObject("NotificationManagerManager").AddComponent(type) as NotificationManager;
						}
					};
					// The Android implementation on Android, the editor's (no device calls) elsewhere.
					findInstance( ( Application.platform == RuntimePlatform.Android ) ? typeof(NotificationManagerAndroid) : typeof(NotificationManagerUnityEditor) );
				}
				return ms_Instance;
			}
		}

		/// <summary>
		/// 通知登録時、認証情報を登録
		/// </summary>
		public abstract void AuthNotification();

		/// <summary>
		/// ローカル通知を登録.
		/// </summary>
		public abstract void RegisterLocalNotification(int _delay, string _title, string _subtitle, string _body);

		/// <summary>
		/// 登録されたローカル通知を削除する.
		/// </summary>
		public abstract void UnregisterAllLocalNotification();

		protected virtual void Awake() {
			DontDestroyOnLoad(gameObject);
		}

		protected virtual void Update() { 
		}

		protected virtual void Destroy() {
		}
	}
}
