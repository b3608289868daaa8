// Stand-in for the game's server: the tracking, activity, test and push-startup logs the client posts, kept in memory.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>What the logging calls brought, oldest first: "&lt;route&gt; &lt;fields&gt;".</summary>
        public readonly ConcurrentQueue<string> Logs = new ConcurrentQueue<string>();

        private string Logged(string line)
        {
            Logs.Enqueue(line);
            System.Console.WriteLine("GameServer " + line);
            return Ok(new Dictionary<string, object>());
        }

        [Route("/apiTracking/doTrack")]
        private string TrackingDoTrack(Request r) { return Logged("doTrack " + r.Field("tag")); }

        [Route("/apiActive/log")]
        private string ActiveLog(Request r) { return Logged("active " + r.Field("type")); }

        [Route("/apiTest/apiPurcharge")]
        private string TestApiPurcharge(Request r) { return Logged("apiPurcharge " + r.Field("log")); }

        [Route("/apiTest/recordDoubtResult")]
        private string TestRecordDoubtResult(Request r)
        {
            return Logged("recordDoubtResult " + r.Field("sce_master_id") + " " + r.Field("sce_idx") + " " + r.Field("doubt_result"));
        }
    }
}
