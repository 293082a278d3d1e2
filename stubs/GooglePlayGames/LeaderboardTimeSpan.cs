// Stands in for GooglePlayGames.BasicApi.LeaderboardTimeSpan (ranking service's plugin).
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        AllTime = 3
    }
}
