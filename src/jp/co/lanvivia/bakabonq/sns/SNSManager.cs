using UnityEngine;
using System;
using TwitterKit.Unity;
using jp.co.zenvelia.share;

namespace jp.co.lanvivia.bakabonq.sns
{
	/// <summary>
	/// SNS投稿のマネージャベース.
	/// Twitter (login and posts with a screenshot) goes through TwitterKit; PostLine and the
	/// feedback mail are platform calls of the subclasses.
	/// </summary>
	public abstract class SNSManager : MonoBehaviour
	{
		// Twitterアプリのキー (set for a release build)
		private const string TWITTER_CONSUMER_KEY = "YOUR_CONSUMER_KEY";
		private const string TWITTER_CONSUMER_SECRET = "YOUR_CONSUMER_SECRET";

		/// <summary>
		/// Cached after the first lookup; a destroyed instance compares equal to null, so the
		/// getter then finds or creates a new one.
		/// </summary>
		private static SNSManager ms_Instance;

		public static SNSManager Instance
		{
			get
			{
				if( ms_Instance == null )
				{
					// The Android device gets the Android implementation; anything else the
					// editor one, which answers without any network.
					Type type = ( Application.platform == RuntimePlatform.Android ) ? typeof(SNSManagerAndroid) : typeof(SNSManagerUnityEditor);
					if( ( ms_Instance = FindObjectOfType( type ) as SNSManager ) == null )
					{
						ms_Instance = new GameObject( "SNSManager" ).AddComponent( type ) as SNSManager;
					}
				}
				return ms_Instance;
			}
		}

		// Parameterless, as the screens listen to them.
		public event Action EventLoginSuccess;
		public event Action EventLoginFailed;
		public event Action EventTweetSuccess;
		public event Action EventTweetFailed;

		protected virtual void Awake()
		{
			// Kept across scene loads so the cached instance stays valid.
			DontDestroyOnLoad( gameObject );
		}

		/// <summary>
		/// 初期化 (Twitter SDK)
		/// </summary>
		public void Initialize()
		{
			Twitter.Init( TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET );
		}

		/// <summary>
		/// Twitter認証. Answers with EventLoginSuccess or EventLoginFailed.
		/// </summary>
		public virtual void OAuthRequest()
		{
			Twitter.LogIn( OnLoginSuccess, OnLoginFailed );
		}

		/// <summary>
		/// テキストのみつぶやく
		/// </summary>
		public virtual void PostTweet(string _text)
		{
			Compose( _text, null );
		}

		/// <summary>
		/// 画像つきでつぶやく. Answers with EventTweetSuccess or EventTweetFailed.
		/// </summary>
		public virtual void PostTweet(string _text, string _imagePath)
		{
			Compose( _text, _imagePath );
		}

		/// <summary>
		/// アクティビティのPostLineで送る
		/// </summary>
		public abstract void PostLine(string _text);

		/// <summary>
		/// 他のアプリで共有する (the device's share of plain text)
		/// </summary>
		public virtual void PostMoreApp(string _text)
		{
			DataShareManager.Instance.SharePlainText( _text );
		}

		/// <summary>
		/// 問い合わせメール
		/// </summary>
		public abstract void SendFeedback(string _mailTitle, string _mailAddress, string _mainText);

		/// <summary>
		/// Not overridable: PostTweet(string) must not pass through an override that rewrites the
		/// image path.
		/// </summary>
		private void Compose(string _text, string _imagePath)
		{
			Twitter.Compose( Twitter.Session, _imagePath, _text, new string[] { GameData.TWITTER_HASHTAG }, _postId => OnTweetSuccess(), OnTweetFailed );
		}

		protected void OnLoginSuccess(TwitterSession _session)
		{
			if( EventLoginSuccess != null ) EventLoginSuccess();
		}

		protected void OnLoginFailed(string _error)
		{
			Debug.Log( "SNSManager login failed : " + _error );
			if( EventLoginFailed != null ) EventLoginFailed();
		}

		protected void OnTweetSuccess()
		{
			if( EventTweetSuccess != null ) EventTweetSuccess();
		}

		protected void OnTweetFailed(string _error)
		{
			Debug.Log( "SNSManager tweet failed : " + _error );
			if( EventTweetFailed != null ) EventTweetFailed();
		}
	}
}
