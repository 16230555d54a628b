/*
 * Platform-neutral Twitter contract: Init with consumer credentials, log in or out, and use a
 * session for email or compose.
 */
using TwitterKit.Unity;

namespace TwitterKit.Internal
{
    internal interface ITwitter
    {
        void Init(string consumerKey, string consumerSecret);
        void LogIn();
        void LogOut();
        TwitterSession Session();
        void RequestEmail(TwitterSession session);
        void Compose(TwitterSession session, string imageUri, string text, string[] hashtags);
    }
}
