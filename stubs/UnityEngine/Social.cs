// Stand-in for the game service (UnityEngine.Social, UnityEngine.SocialPlatforms and the Google Play
// Games plug-in's PlayGamesPlatform): one in-process service. Sign-in succeeds, SignOut signs out;
// reported achievement progress and scores are kept and logged; the UIs log that they opened and, as
// on a phone, send the app to the background and back.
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

    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
        string unachievedDescription { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; Debug.Log("game service: signed in"); callback(true); }
        }

        internal static readonly LocalUser user = new LocalUser();
        static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return user; } }

        internal static void SignOut() { user.authenticated = false; Debug.Log("game service: signed out"); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID] = progress;
            Debug.Log("game service: achievement " + achievementID + " progress " + progress);
            callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            Debug.Log("game service: score " + score + " on " + board);
            callback(user.authenticated);
        }

        public static void ShowAchievementsUI() { Debug.Log("game service: achievements UI opened"); Engine.Covered(true); Engine.Covered(false); }

        /// <summary>
        /// This always gives an empty array. The real service returns the game's achievement list.
        /// </summary>
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(new IAchievementDescription[0]); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        /// <summary>
        /// This only returns the instance. The plug-in's Activate also makes Play Games the active
        /// platform behind Social.
        /// </summary>
        public static PlayGamesPlatform Activate() { return Instance; }
        public bool IsAuthenticated() { return UnityEngine.Social.localUser.authenticated; }
        public void SignOut() { UnityEngine.Social.SignOut(); }
        public void ShowLeaderboardUI(string leaderboardId) { UnityEngine.Debug.Log("game service: leaderboard UI opened: " + leaderboardId); UnityEngine.Engine.Covered(true); UnityEngine.Engine.Covered(false); }
    }

    public class TokenClient { }
}

// Empty declarations of the plug-in types that src/'s plug-in files name.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
}
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } }
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
    public interface PlayerStats { }
}
