// Stand-in for Google Play Games (GooglePlayGames) and Unity's Social API that it backs. There is no
// Play Games here: sign-in succeeds unless a test's own call sets signInFails; reported achievements
// and scores are kept in memory, and the two UI calls print them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated => signedIn;
            public void Authenticate(Action<bool> callback)
            {
                signedIn = !signInFails;
                Host.Print("Play Games sign-in: " + (authenticated ? "signed in" : "failed"));
                callback(signedIn);
            }
        }

        static readonly LocalUser user = new LocalUser();
        public static bool signInFails;
        static bool signedIn;
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static ILocalUser localUser => user;
        internal static void SignOut() => signedIn = false;

        /// <summary>
        /// This and ReportScore store the value and answer true even when no one is signed in,
        /// whereas Play Games answers false before sign-in.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI() =>
            Host.Print("Leaderboard: " + string.Join(", ", scores));

        public static void ShowAchievementsUI() =>
            Host.Print("Achievements: " + string.Join(", ", achievements.Keys));
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;
        public void SignOut()
        {
            UnityEngine.Social.SignOut();
            UnityEngine.Host.Print("Play Games: signed out");
        }
    }
}
