// Stand-in for the game's server: the player's own status (HP and coins) from memory.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        private int _hp = 5;
        private int _coin;
        private int _freeCoin = 100;

        [Route("/apiMy/getUserState")]
        private string MyGetUserState(Request r)
        {
            return Ok(new Dictionary<string, object>
            {
                { "user_id", "1" },
                { "hp", _hp },
                { "coin", _coin },
                { "free_coin", _freeCoin },
                { "level", 1 },
                { "pt", 0 },
                { "unfinished_tutorial_cnt", 1 },
                { "unfinished_tutorial", "1" },
            });
        }
    }
}
