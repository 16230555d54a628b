/*
 * SNSManager for the editor: login and both tweet overloads report success at once without
 * posting, and the other posting and feedback calls do nothing.
 */
using UnityEngine;

namespace jp.co.lanvivia.bakabonq.sns
{
	public class SNSManagerUnityEditor : SNSManager
	{
		public override void OAuthRequest()
		{
			OnLoginSuccess(null);
		}
		
		public override void PostTweet(string _text)
		{
			OnTweetSuccess();
		}

		public override void PostTweet(string _text, string _url)
		{
			OnTweetSuccess();
		}
		
		public override void PostLine(string _text)
		{
		}
		
		public override void PostMoreApp(string _text)
		{
		}
		
		public override void SendFeedback(string _mailTitle,string _mailAddress,string _mainText)
		{
		}
	}
}
