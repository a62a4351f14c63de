// Stand-in for Google Play Games (UnityEngine.Social, UnityEngine.SocialPlatforms, GooglePlayGames),
// not the service: sign-in succeeds for a local player while the service is up; scores and
// achievements are kept and printed, and a report answers success only when signed in. Only the
// members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Social.serviceUp;
            Console.WriteLine(authenticated ? "[play games] signed in as the local player" : "[play games] sign-in failed");
            // The callback runs at once, before Authenticate returns, whereas the real sign-in
            // answers later.
            callback(authenticated);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Down, the service refuses sign-in; a test's own switch.</summary>
        public static bool serviceUp = true;
        public static LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        internal static void Reset()
        {
            localUser = new LocalUser();
            scores.Clear();
            achievements.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated) scores[board] = score;
            Console.WriteLine("[play games] score " + score + " to " + board + (localUser.authenticated ? "" : " refused"));
            callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated) achievements[achievementID] = progress;
            Console.WriteLine("[play games] achievement " + achievementID + (localUser.authenticated ? " unlocked" : " refused"));
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI() =>
            Console.WriteLine("[play games] leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));

        public static void ShowAchievementsUI() =>
            Console.WriteLine("[play games] achievements: " + string.Join(", ", achievements.Keys));
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }
        /// <summary>
        /// Empty in this stub, unlike Google Play Games, where Activate makes Play Games the
        /// platform that Social's calls go to; here Social answers on its own.
        /// </summary>
        public static void Activate() { }
    }
}
