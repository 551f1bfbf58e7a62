// Stand-in for the Google Play Games plug-in: PlayGamesPlatform signs in the one local test
// account that env SEVENS_GOOGLE_ACCOUNT names ("id|first name|last name|avatar URL"), read when
// Authenticate is called; unset or empty, Authenticate reports false. The callback runs at once.
// The avatar is never loaded (localUser.image stays null); GetUserImageUrl gives its URL.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private string imageUrl;

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public PlayGamesLocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(Action<bool> callback)
        {
            string account = Environment.GetEnvironmentVariable("SEVENS_GOOGLE_ACCOUNT");
            if (string.IsNullOrWhiteSpace(account))
            {
                user.Set(false, string.Empty, string.Empty);
                imageUrl = null;
                Debug.Log("Google Play Games: sign-in refused (SEVENS_GOOGLE_ACCOUNT is not set)");
            }
            else
            {
                string[] parts = (account + "|||").Split('|');
                user.Set(true, parts[0], (parts[1] + " " + parts[2]).Trim());
                imageUrl = parts[3];
            }
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        /// <summary>
        /// The signed-in account's avatar URL; null when no one is signed in.
        /// </summary>
        public string GetUserImageUrl()
        {
            return user.authenticated ? imageUrl : null;
        }
    }

    public class PlayGamesLocalUser
    {
        public bool authenticated { get; private set; }

        public string id { get; private set; } = string.Empty;

        public string userName { get; private set; } = string.Empty;

        /// <summary>
        /// Never loaded: always null.
        /// </summary>
        public Texture2D image
        {
            get { return null; }
        }

        internal void Set(bool signedIn, string userId, string name)
        {
            authenticated = signedIn;
            id = userId;
            userName = name;
        }
    }
}
