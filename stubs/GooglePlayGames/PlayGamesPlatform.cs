// Stands in for GooglePlayGames.PlayGamesPlatform (ranking service's plugin): keeps the best score
// per leaderboard and the progress per achievement in memory, and prints them when shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>
        /// The configuration argument is ignored here, unlike the plugin, which applies it to the
        /// client it creates.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration _configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        /// <summary>
        /// The highest score per board stays in this process's memory, where the plugin submits
        /// each score to the Play Games service.
        /// </summary>
        public void ReportScore(long _score, string _board, Action<bool> _callback)
        {
            if (!user.authenticated)
            {
                _callback(false);
                return;
            }
            long best;
            if (!scores.TryGetValue(_board, out best) || _score > best)
            {
                scores[_board] = _score;
            }
            Console.WriteLine("[ranking] score " + _score + " on " + _board + " (best " + scores[_board] + ")");
            _callback(true);
        }

        public void ReportProgress(string _achievementID, double _progress, Action<bool> _callback)
        {
            if (!user.authenticated)
            {
                _callback(false);
                return;
            }
            double old;
            if (!progress.TryGetValue(_achievementID, out old) || _progress > old)
            {
                progress[_achievementID] = _progress;
            }
            _callback(true);
        }

        /// <summary>
        /// Only prints the kept progress, where the plugin opens its native achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Console.WriteLine("[ranking] achievements:");
            foreach (KeyValuePair<string, double> p in progress)
            {
                Console.WriteLine("[ranking]   " + p.Key + " " + p.Value.ToString("0.#", CultureInfo.InvariantCulture) + "%");
            }
        }

        /// <summary>
        /// Only prints the best scores, where the plugin opens its native leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[ranking] leaderboards:");
            foreach (KeyValuePair<string, long> p in scores)
            {
                Console.WriteLine("[ranking]   " + p.Key + " " + p.Value);
            }
        }

        public void ShowLeaderboardUI(string _leaderboardId, LeaderboardTimeSpan _span, Action<bool> _callback)
        {
            long best;
            Console.WriteLine("[ranking] leaderboard " + _leaderboardId + " (" + _span + "): " + (scores.TryGetValue(_leaderboardId, out best) ? best.ToString() : "no score"));
            if (_callback != null) _callback(true);
        }
    }
}
