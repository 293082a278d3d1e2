// Stands in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration (ranking service's plugin):
// an empty configuration made by its Builder.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
