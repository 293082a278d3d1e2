// Stands in for GooglePlayGames.PlayGamesLocalUser (ranking service's plugin): signing in always
// succeeds, with the account id of the PLAY_GAMES_ID setting (default "player000001").
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        string userId = string.Empty;

        public string id { get { return userId; } }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> _callback)
        {
            userId = StandIn.Setting("PLAY_GAMES_ID", "player000001");
            authenticated = true;
            Console.WriteLine("[ranking] signed in as " + userId);
            _callback(true);
        }
    }
}
