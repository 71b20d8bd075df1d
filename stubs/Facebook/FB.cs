// Stand-in for the Facebook SDK's sign-in: one local user; log-in, share, invite and pictures succeed at once.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string LocalUserId = "100000000000001";

        public static void LogIn(Action<bool> done)
        {
            AccessToken.CurrentAccessToken = new AccessToken(LocalUserId);
            done?.Invoke(true);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void ShareLink(string link, string text, Action<bool> done)
        {
            done?.Invoke(true);
        }

        public static void Invite(string message, Action<bool> done)
        {
            done?.Invoke(true);
        }

        /// <summary>The user's profile picture: a blank placeholder.</summary>
        public static void GetPicture(string userId, Action<Texture2D> done)
        {
            done(new Texture2D(50, 50));
        }
    }
}
