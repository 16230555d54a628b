/*
 * Android backend for sharing. Awake, after the base class keeps the object across scene loads,
 * fetches the current Activity from UnityPlayer and a static handle to the Java share plugin
 * class. Share then calls the plugin's static share method with that Activity, the DataType as its
 * int value, the message and the path. Failures in either step are logged instead of thrown.
 */
using UnityEngine;

namespace jp.co.zenvelia.share
{
	/// <summary>
	/// DataShareManagerのAndroid実装クラス
	/// </summary>
	public class DataShareManagerAndroid : DataShareManager
	{
		// フィールド//////////////////////////////////////////////////////////////////////////
		// プラグインクラス
		private AndroidJavaClass plugInJavaClass;
		// Activity
		private AndroidJavaObject activity;
		
		/// <summary>
		/// Awake
		/// </summary>
		protected override void Awake()
		{
			// 初期化処理を継承する
			base.Awake();
	
			// The using block disposes only the UnityPlayer class handle; the Activity reference
			// is kept for every later Share call.
			using( AndroidJavaClass _cls = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
				this.activity = _cls.GetStatic<AndroidJavaObject>( "currentActivity" );
			}
	
			// プラグインオブジェクトの参照を取得
			try {
				this.plugInJavaClass = new AndroidJavaClass( "jp.co.zenvelia.share.DataShareManager" );
			} catch( System.Exception _e) {
				Debug.LogError( _e.Message );
				Debug.LogError( _e.StackTrace );
			}
		}
		
		/// <summary>
		/// 共有する
		/// </summary>
		/// <param name="type">データの種類</param>
		/// <param name="message">メッセージ</param>
		/// <param name="param">ファイルパス[LocalPath]</param>
		public override void Share( DataType type, string message, string param = "" )
		{
			// プラグインのメソッドを実行する
			try {
				// If the plugin lookup failed in Awake, plugInJavaClass is null and the resulting
				// exception is caught and logged here.
				this.plugInJavaClass.CallStatic( "share", this.activity, (int)type, message, param );			
			} catch( System.Exception _e ) {
				Debug.LogError( _e.Message );
				Debug.LogError( _e.StackTrace );
			}
		}
	}	
}
