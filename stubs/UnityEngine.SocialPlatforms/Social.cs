// Stands in for the engine's UnityEngine.Social: calls go to the active social platform. Until a
// platform is activated (PlayGamesPlatform.Activate) there is none: the local user is not signed
// in, signing in fails and reports fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        // The local user while no platform is active.
        class NoUser : ILocalUser
        {
            public string id { get { return string.Empty; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> _callback)
            {
                _callback(false);
            }
        }

        static readonly ILocalUser noUser = new NoUser();

        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active != null ? Active.localUser : noUser; } }

        public static void ReportScore(long _score, string _board, Action<bool> _callback)
        {
            if (Active != null) Active.ReportScore(_score, _board, _callback);
            else _callback(false);
        }

        public static void ReportProgress(string _achievementID, double _progress, Action<bool> _callback)
        {
            if (Active != null) Active.ReportProgress(_achievementID, _progress, _callback);
            else _callback(false);
        }

        public static void ShowAchievementsUI()
        {
            if (Active != null) Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            if (Active != null) Active.ShowLeaderboardUI();
        }
    }
}
