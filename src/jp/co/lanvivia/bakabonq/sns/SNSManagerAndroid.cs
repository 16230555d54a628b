using UnityEngine;

namespace jp.co.lanvivia.bakabonq.sns
{
	public class SNSManagerAndroid : SNSManager
	{
		public override void PostTweet(string _text, string _url)
		{
			base.PostTweet(_text, "file://"+_url);

		}

		public override void PostLine(string _text)
		{
			// Each Java class and object handle sits in a using block, so it is released as soon
			// as the call returns.
			using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
                    obj_Activity.Call("PostLine", new object[] { _text });
				}
			}
		}

		public override void SendFeedback(string _mailTitle, string _mailAddress, string _mainText)
		{
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (var postClass = new AndroidJavaClass("com.example.requestreviewdialog.RequestReview"))
                    {
                        // Passes the activity first, then the title, the address and the body, in
                        // that order.
                        postClass.CallStatic("SendFeedBack", new object[] { obj_Activity, _mailTitle, _mailAddress, _mainText });
                    }
                }
            }
		}
	}
}
