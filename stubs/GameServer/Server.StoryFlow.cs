// Stand-in for the game's server: the end of a scene, stage, route or side story (read marks, the next scenario opened), bookmarks, unlocked stage ends, files and endings bought, and the coins and HP spent, from memory.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        private const int kMaxHp = 5;
        private readonly Dictionary<string, int> _sideClears = new Dictionary<string, int>();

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

        // The scene read, and the next scenario of its file opened: next_type "scene" with that one's id,
        // titles and cost (its story's header), or "" at the file's last; the scenario's coin
        // recommendation (its sce_sub_attribute_idx); and the THIEF season's end (one clear, no last season).
        [Route("/apiStory/endScene")]
        private string STEndScene(Request r)
        {
            string id = r.Field("sce_master_id");
            MarkRead(id);
            JsonObject file = FileOfScenario(id);
            JsonArray list = file == null ? null : file["scenario_list"].AsArray();
            JsonNode next = list == null ? null : list.SkipWhile(s => (string)s["sce_master_id"] != id).Skip(1).FirstOrDefault();
            if (next != null)
            {
                next["is_locked"] = "0";
                id = (string)next["sce_master_id"];
            }
            var res = Status();
            JsonNode header = Story(id)["header"];
            foreach (string key in new[] { "route_title", "route_sub_title", "stage_title", "stage_sub_title", "scene_title", "scene_sub_title", "consumed_hp" })
                res[key] = header[key];
            res["sce_master_id"] = id;
            res["next_type"] = next == null ? string.Empty : "scene";
            res["consumed_suspect_hp"] = 0;
            res["sce_sub_attribute_idx"] = file == null ? string.Empty : (string)Entry(file, r.Field("sce_master_id"))["sce_sub_attribute_idx"] ?? string.Empty;
            res["moviereward_view_limit"] = 1;
            res["season_clear_cnt"] = 1;
            res["final_season_flag"] = "N";
            res["next_season_final_flag"] = "N";
            res["sce_status"] = string.Empty;
            return Ok(res);
        }

        // A stage cleared (its ending read): nothing opened, no perfect liar result.
        [Route("/apiStory/endStage")]
        private string STEndStage(Request r)
        {
            MarkRead(r.Field("sce_master_id"));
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

        // The bookmark is taken (recorded: "setSiori <row idx> <choices> <their links>").
        [Route("/apiStory/setSiori")]
        private string STSetSiori(Request r)
        {
            Recorded.Enqueue("setSiori " + r.Field("siori_idx") + " " + r.Field("siori_selection_info") + " " + r.Field("siori_selection_link"));
            return Ok(new Dictionary<string, object>());
        }

        // The stage's endings open; a stage the list does not hold fails.
        [Route("/apiStory/unlockStageEnd")]
        private string STUnlockStageEnd(Request r)
        {
            JsonObject file = FileOf(r.Field("sce_stage_id"));
            if (file == null)
                return Ok(new Dictionary<string, object> { { "result", "F" } });
            foreach (JsonNode scenario in file["scenario_list"].AsArray())
            {
                if (((string)scenario["type"]).EndsWith("Ending"))
                    scenario["is_locked"] = "0";
            }
            Recorded.Enqueue("unlockStageEnd " + r.Field("sce_stage_id") + " 0");
            return Ok(new Dictionary<string, object> { { "result", "S" } });
        }

        // What was bought opens: the file's coin id, or its ending's, is cleared (as the list shows a
        // bought one), and a bought ending is unlocked.
        [Route("/apiStory/buyFile")]
        private string STBuyFile(Request r)
        {
            return Spend("buyFile " + r.Field("sce_stage_id"), r, () => FileOf(r.Field("sce_stage_id"))["coin_id"] = "-1");
        }

        [Route("/apiStory/buyEnding")]
        private string STBuyEnding(Request r)
        {
            string id = r.Field("sce_master_id");
            return Spend("buyEnding " + id, r, () =>
            {
                JsonObject file = FileOfScenario(id);
                file["end_coin_id"] = "-1";
                Entry(file, id)["is_locked"] = "0";
            });
        }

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
