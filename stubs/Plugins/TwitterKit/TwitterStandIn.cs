// Stand-in for the Twitter SDK's platform side (the implementation of its internal ITwitter). No
// network: LogIn signs in at once as the user "standin", and Compose records the post in Posts
// (text, image path, hashtags) and reports it sent. Tests read Posts and may call Reset.
using System.Collections.Generic;
using TwitterKit.Unity;

namespace TwitterKit.Internal
{
	public sealed class TwitterStandIn : ITwitter
	{
		public const string USER_NAME = "standin";

		/// <summary>A post made through Compose.</summary>
		public sealed class Post
		{
			public string Text { get; internal set; }
			public string ImageUri { get; internal set; }
			public string[] Hashtags { get; internal set; }
		}

		private static readonly List<Post> s_Posts = new List<Post>();
		private static TwitterSession s_Session;

		/// <summary>Every post composed since the start or the last Reset, oldest first.</summary>
		public static IReadOnlyList<Post> Posts { get { return s_Posts; } }

		/// <summary>Signs out and forgets the posts.</summary>
		public static void Reset()
		{
			s_Session = null;
			s_Posts.Clear();
		}

		public void Init(string consumerKey, string consumerSecret)
		{
		}

		public void LogIn()
		{
			if (s_Session == null) s_Session = new TwitterSession(USER_NAME);
			Twitter.AnswerLogIn(s_Session, null);
		}

		public void LogOut()
		{
			s_Session = null;
		}

		public TwitterSession Session()
		{
			return s_Session;
		}

		public void RequestEmail(TwitterSession session)
		{
		}

		public void Compose(TwitterSession session, string imageUri, string text, string[] hashtags)
		{
			if (session == null || session != s_Session)
			{
				Twitter.AnswerCompose(null, "The session is not signed in.");
				return;
			}
			s_Posts.Add(new Post { Text = text, ImageUri = imageUri, Hashtags = hashtags == null ? new string[0] : (string[])hashtags.Clone() });
			Twitter.AnswerCompose(s_Posts.Count.ToString(), null);
		}
	}
}
