// Stand-in for the Unity engine: Social, the Game Center sign-in. It signs in the one local test
// account that env SEVENS_GAMECENTER_ACCOUNT names ("id|first name|last name|avatar URL"), read
// when Authenticate is called; unset or empty, the sign-in fails. The callback runs at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);

        string userName { get; }

        string id { get; }

        Texture2D image { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalPlatform platform = new LocalPlatform();

        public static ISocialPlatform Active
        {
            get { return platform; }
        }

        public static ILocalUser localUser
        {
            get { return platform.localUser; }
        }

        private sealed class LocalPlatform : ISocialPlatform
        {
            private readonly LocalUser user = new LocalUser();

            public ILocalUser localUser
            {
                get { return user; }
            }
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string userName { get; private set; } = string.Empty;

            public string id { get; private set; } = string.Empty;

            /// <summary>
            /// Never loaded: always null.
            /// </summary>
            public Texture2D image
            {
                get { return null; }
            }

            public void Authenticate(Action<bool> callback)
            {
                string account = Environment.GetEnvironmentVariable("SEVENS_GAMECENTER_ACCOUNT");
                if (string.IsNullOrWhiteSpace(account))
                {
                    authenticated = false;
                    Debug.Log("Game Center: sign-in refused (SEVENS_GAMECENTER_ACCOUNT is not set)");
                }
                else
                {
                    string[] parts = (account + "|||").Split('|');
                    id = parts[0];
                    userName = (parts[1] + " " + parts[2]).Trim();
                    authenticated = true;
                }
                if (callback != null)
                {
                    callback(authenticated);
                }
            }
        }
    }
}
