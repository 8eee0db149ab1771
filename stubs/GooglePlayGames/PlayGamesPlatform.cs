// Stand-in for the Play Games SDK (GooglePlayGames): PlayGamesPlatform as the engine's social platform.
// Activate() makes it Social.Active; sign-in succeeds while the device is online; reported scores and
// achievement progress of the signed-in player are logged and kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user;

        // Kept in the order reported: (leaderboard id, score) and (achievement id, progress).
        public readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        public readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();

        // The screens asked for: "achievements", "leaderboards" or "leaderboard <id>".
        public readonly List<string> ShownScreens = new List<string>();

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(ILocalUser localUser, Action<bool> callback)
        {
            bool success = Application.internetReachability != NetworkReachability.NotReachable;
            user.authenticated = success;
            Debug.Log("PlayGamesPlatform.Authenticate: " + (success ? "signed in as " + user.userName : "no network"));
            if (callback != null)
            {
                callback(success);
            }
        }

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("PlayGamesPlatform.SignOut");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.ReportScore(" + score + ", " + board + ")" + (user.authenticated ? string.Empty : ": not signed in"));
            if (user.authenticated)
            {
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            }
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        /// <summary>
        /// Keeps the progress value as given, while the SDK reads it as a percentage from 0 to 100
        /// and uses it to reveal, unlock or increment the achievement.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.ReportProgress(" + achievementID + ", " + progress + ")" + (user.authenticated ? string.Empty : ": not signed in"));
            if (user.authenticated)
            {
                ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
            }
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public void ShowAchievementsUI()
        {
            Show("achievements");
        }

        public void ShowLeaderboardUI()
        {
            Show("leaderboards");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Show("leaderboard " + leaderboardId);
        }

        /// <summary>
        /// Records the screen even when no one is signed in, while the SDK logs an error and shows
        /// nothing before authentication.
        /// </summary>
        void Show(string screen)
        {
            Debug.Log("PlayGamesPlatform shows " + screen);
            ShownScreens.Add(screen);
        }
    }

    // The signed-in player of the stand-in.
    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        readonly PlayGamesPlatform platform;

        /// <summary>
        /// The name and player id are fixed in this stub, while in the SDK they come from the
        /// signed-in account.
        /// </summary>
        internal PlayGamesLocalUser(PlayGamesPlatform platform)
            : base("Play Games Player", "g00000000000000000001", string.Empty)
        {
            this.platform = platform;
        }

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(this, callback);
        }
    }
}
