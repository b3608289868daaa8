// Stand-in for the game's server: coin packs the store was paid for, given to the player from memory.
namespace GameServer
{
    public partial class Server
    {
        // A pack gives as many charged coins as its price.
        [Route("/apiCoin/buy")]
        private string CoinBuy(Request r)
        {
            int coins = int.Parse(r.Field("price"));
            _coin += coins;
            Recorded.Enqueue("buyCoin " + r.Field("coin_id") + " " + coins);
            return Ok(Status());
        }
    }
}
