// Stand-in for the game's server: the player's own status (HP, coins, registered name, tutorials still to see) from memory.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        private int _hp = 5;
        private int _coin;
        private int _freeCoin = 100;
        private string _firstName;
        private string _lastName;
        // A new player has the story's and the map's tutorials to see until the first scenario is read.
        private bool _tutorialsDone;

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
                { "unfinished_tutorial_cnt", _tutorialsDone ? 0 : 2 },
                { "unfinished_tutorial", _tutorialsDone ? string.Empty : "1:2" },
                { "regist_name", _firstName == null ? "N" : "Y" },
                { "first_name", _firstName ?? string.Empty },
                { "last_name", _lastName ?? string.Empty },
            });
        }

        [Route("/apiMy/registName")]
        private string MyRegistName(Request r)
        {
            _firstName = r.Field("first_name");
            _lastName = r.Field("last_name");
            return Ok(new Dictionary<string, object> { { "regist_name", "Y" }, { "first_name", _firstName }, { "last_name", _lastName } });
        }
    }
}
