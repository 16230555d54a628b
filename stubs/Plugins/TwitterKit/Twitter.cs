// Stand-in for the Twitter SDK's public side (TwitterKit.Unity): the session, and the static
// Twitter class the game calls. It hands each call to the SDK's internal ITwitter, here
// TwitterStandIn (no network), whose answers come back through the Answer* calls below. Compiled
// into the game's assembly with ITwitter (see Game.csproj).
using System;
using TwitterKit.Internal;

namespace TwitterKit.Unity
{
	/// <summary>A signed-in user.</summary>
	public class TwitterSession
	{
		public string userName { get; private set; }

		internal TwitterSession(string userName)
		{
			this.userName = userName;
		}
	}

	public static class Twitter
	{
		private static ITwitter s_Twitter;

		private static Action<TwitterSession> s_LogInSuccess;
		private static Action<string> s_LogInFailure;
		private static Action<string> s_ComposeSuccess;
		private static Action<string> s_ComposeFailure;

		/// <summary>Must come before LogIn.</summary>
		public static void Init(string consumerKey, string consumerSecret)
		{
			if (s_Twitter == null) s_Twitter = new TwitterStandIn();
			s_Twitter.Init(consumerKey, consumerSecret);
		}

		/// <summary>The session of the signed-in user, or null.</summary>
		public static TwitterSession Session
		{
			get { return s_Twitter == null ? null : s_Twitter.Session(); }
		}

		/// <summary>Signs in; success gets the session, failure an error message.</summary>
		public static void LogIn(Action<TwitterSession> successCallback, Action<string> failureCallback)
		{
			if (s_Twitter == null)
			{
				if (failureCallback != null) failureCallback("Twitter.Init has not been called.");
				return;
			}
			s_LogInSuccess = successCallback;
			s_LogInFailure = failureCallback;
			s_Twitter.LogIn();
		}

		/// <summary>
		/// Posts the text with the image and hashtags as the session's user; success gets the id of
		/// the post, failure an error message.
		/// </summary>
		public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags, Action<string> successCallback, Action<string> failureCallback)
		{
			if (s_Twitter == null || session == null)
			{
				if (failureCallback != null) failureCallback("Compose needs a signed-in session.");
				return;
			}
			s_ComposeSuccess = successCallback;
			s_ComposeFailure = failureCallback;
			s_Twitter.Compose(session, imageUri, text, hashtags);
		}

		// The implementation's answers, each delivered once to the callback of the pending call.

		internal static void AnswerLogIn(TwitterSession session, string error)
		{
			Action<TwitterSession> success = s_LogInSuccess;
			Action<string> failure = s_LogInFailure;
			s_LogInSuccess = null;
			s_LogInFailure = null;
			if (session != null) { if (success != null) success(session); }
			else if (failure != null) failure(error);
		}

		internal static void AnswerCompose(string postId, string error)
		{
			Action<string> success = s_ComposeSuccess;
			Action<string> failure = s_ComposeFailure;
			s_ComposeSuccess = null;
			s_ComposeFailure = null;
			if (postId != null) { if (success != null) success(postId); }
			else if (failure != null) failure(error);
		}
	}
}
