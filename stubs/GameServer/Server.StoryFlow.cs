// Stand-in for the game's server: the end of a scene, stage, route or side story, bookmarks, unlocked stage ends, and the coins and HP spent, from memory.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
    public partial class Server
    {
        private const int kMaxHp = 5;
        private readonly Dictionary<string, int> _sideClears = new Dictionary<string, int>();

        /// <summary>What comes after an ended scene: next_type ("" nothing, "scene", "suspect", "liar") and the next scenario (none: the same). Set by a test.</summary>
        public string NextType = string.Empty;
        public string NextSceMasterId;

        /// <summary>Each spend, unlock and bookmark recorded, oldest first: "&lt;action&gt; &lt;id&gt; &lt;coins&gt;" (a bookmark: see setSiori).</summary>
        public readonly ConcurrentQueue<string> Recorded = new ConcurrentQueue<string>();

        // The player's status, which every story-flow reply carries.
        private Dictionary<string, object> Status()
        {
            return new Dictionary<string, object>
            {
                { "hp", _hp }, { "ticket_update_time", string.Empty }, { "ticket_update_max_time", string.Empty },
                { "pt", 0 }, { "level", 1 }, { "coin", _coin }, { "free_coin", _freeCoin }, { "free_coin_expire_date", string.Empty },
            };
        }

        // The scene read: the next scenario's titles and cost (the story's header), what comes next, no
        // coin recommendation, and the THIEF season's end (one clear, no last season).
        [Route("/apiStory/endScene")]
        private string STEndScene(Request r)
        {
            var res = Status();
            var header = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(ReadData("scenario.json"))["header"];
            foreach (string key in new[] { "route_title", "route_sub_title", "stage_title", "stage_sub_title", "scene_title", "scene_sub_title", "consumed_hp" })
                res[key] = header.GetProperty(key);
            res["sce_master_id"] = NextSceMasterId ?? r.Field("sce_master_id");
            res["next_type"] = NextType;
            res["consumed_suspect_hp"] = 0;
            res["sce_sub_attribute_idx"] = string.Empty;
            res["moviereward_view_limit"] = 1;
            res["season_clear_cnt"] = 1;
            res["final_season_flag"] = "N";
            res["next_season_final_flag"] = "N";
            res["sce_status"] = string.Empty;
            return Ok(res);
        }

        // A stage cleared: nothing opened, no perfect liar result.
        [Route("/apiStory/endStage")]
        private string STEndStage(Request r)
        {
            var res = Status();
            res["liar_result"] = "N";
            res["liberation_stage_cnt"] = 0;
            res["retry_to_liar"] = "N";
            res["sce_sub_attribute_idx"] = string.Empty;
            return Ok(res);
        }

        [Route("/apiStory/endRoute")]
        private string STEndRoute(Request r)
        {
            var res = Status();
            res["clear_flag"] = "Y";
            res["route_end_info"] = new Dictionary<string, object>();
            res["sce_status"] = string.Empty;
            return Ok(res);
        }

        // A side story read: how often it was read before, and nothing it gives.
        [Route("/apiStory/endSideScene")]
        private string STEndSideScene(Request r)
        {
            string id = r.Field("sce_master_id");
            int before;
            _sideClears.TryGetValue(id, out before);
            _sideClears[id] = before + 1;
            return Ok(new Dictionary<string, object>
            {
                { "clear_cnt", before }, { "certify_cnt", 0 }, { "charainfo_cnt", 0 }, { "remember_cnt", 0 }, { "item_id", string.Empty }, { "item_cnt", 0 },
            });
        }

        // The bookmark is taken (recorded: "setSiori <row idx> <choices> <their links>"); the stand-in
        // gives the story from its start again (getSiori).
        [Route("/apiStory/setSiori")]
        private string STSetSiori(Request r)
        {
            Recorded.Enqueue("setSiori " + r.Field("siori_idx") + " " + r.Field("siori_selection_info") + " " + r.Field("siori_selection_link"));
            return Ok(new Dictionary<string, object>());
        }

        [Route("/apiStory/unlockStageEnd")]
        private string STUnlockStageEnd(Request r)
        {
            Recorded.Enqueue("unlockStageEnd " + r.Field("sce_stage_id") + " 0");
            return Ok(new Dictionary<string, object> { { "result", "S" } });
        }

        [Route("/apiStory/buyFile")]
        private string STBuyFile(Request r) { return Spend("buyFile " + r.Field("sce_stage_id"), r); }

        [Route("/apiStory/buyEnding")]
        private string STBuyEnding(Request r) { return Spend("buyEnding " + r.Field("sce_master_id"), r); }

        [Route("/apiStory/useCoin")]
        private string STUseCoin(Request r) { return Spend("useCoin " + r.Field("sce_stage_id"), r); }

        [Route("/apiMy/chargeHp")]
        private string MyChargeHp(Request r)
        {
            return Spend("chargeHp -", r, () => _hp = kMaxHp);
        }

        [Route("/apiMy/chargeFree")]
        private string MyChargeFree(Request r)
        {
            _hp = kMaxHp;
            Recorded.Enqueue("chargeFree " + r.Field("social_type") + " 0");
            return Ok(Status());
        }

        // The coins sent are taken, free ones first; with too few nothing is taken and the reply fails.
        private string Spend(string what, Request r, System.Action paid = null)
        {
            int coin = int.Parse(r.Field("coin"));
            if (_freeCoin + _coin < coin)
                return JsonSerializer.Serialize(new Dictionary<string, object> { { "result", "F" }, { "res_data", new Dictionary<string, object>() } });
            int free = System.Math.Min(coin, _freeCoin);
            _freeCoin -= free;
            _coin -= coin - free;
            Recorded.Enqueue(what + " " + coin);
            if (paid != null)
                paid();
            return Ok(Status());
        }
    }
}
