// Stands in for the engine's UnityEngine.SocialPlatforms.ISocialPlatform: rankings and
// achievements of a social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long _score, string _board, Action<bool> _callback);
        void ReportProgress(string _achievementID, double _progress, Action<bool> _callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
