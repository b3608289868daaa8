// Stand-in for the game's server: a scenario's rows, choices and suspects (data/<id>.json, else data/scenario.json), and the story images.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        [Route("/apiStory/getScenario")]
        private string STGetScenario(Request r) { return Scenario(r); }

        [Route("/apiStory/getSideScenario")]
        private string STGetSideScenario(Request r) { return Scenario(r); }

        // The scenario asked (a file's stage id: its first), which takes its HP: the story's header, rows,
        // choices and suspects with their counts (an ending's ends its stage), the player's status, and
        // one image each for the scenario after (downloaded while this one loads) and the next
        // (downloaded once this one plays).
        private string Scenario(Request r)
        {
            string id = ScenarioOf(r.Field("sce_master_id"));
            JsonObject story = Story(id);
            var res = story["header"].Deserialize<Dictionary<string, object>>();
            if (FileOfScenario(id) != null)
                _hp = System.Math.Max(0, _hp - (int)story["header"]["consumed_hp"]);
            foreach (KeyValuePair<string, object> status in Status())
                res[status.Key] = status.Value;
            res["sce_master_id"] = id;
            res["stage_ed_flag"] = IsEnding(id) ? 1 : 0;
            foreach (string list in new[] { "scenarios", "selects", "suspect" })
                res[list] = story[list];
            res["scenario_cnt"] = story["scenarios"].AsArray().Count;
            res["select_cnt"] = story["selects"].AsArray().Count;
            res["suspect_cnt"] = story["suspect"].AsArray().Count;
            res["pres_sce_img_cnt"] = 1;
            res["pres_sce_img"] = new[] { StoryImageInfo("pres_sce_img", "bg02") };
            res["next_sce_img_cnt"] = 1;
            res["next_sce_img"] = new[] { StoryImageInfo("next_sce_img", "bg03") };
            return Ok(res);
        }

        // A scenario's story: its own data file where there is one (data/<id>.json), else the one short
        // story (scenario.json); the titles and the HP it costs from its file's entry.
        private JsonObject Story(string sceMasterId)
        {
            string own = sceMasterId + ".json";
            JsonObject story = JsonNode.Parse(ReadData(File.Exists(Path.Combine(DataPath, own)) ? own : "scenario.json")).AsObject();
            JsonObject file = FileOfScenario(sceMasterId);
            if (file != null)
            {
                story["header"]["stage_title"] = (string)file["stage_title"];
                story["header"]["scene_sub_title"] = (string)Entry(file, sceMasterId)["scene_sub_title"];
                story["header"]["consumed_hp"] = (int)file["consumed_hp"];
            }
            return story;
        }

        private Dictionary<string, object> StoryImageInfo(string prefix, string name)
        {
            return new Dictionary<string, object>
            {
                { prefix + "_url", Url + "/apiResource/storyImage/" + name + ".zmg" },
                { prefix + "_ver", 1 },
                { prefix + "_name", name },
                { prefix + "_path", "STORY" },
                { prefix + "_type", "zmg" },
            };
        }

        // A story image's file. The stand-in has no art: the file only names itself.
        [Route("/apiResource/storyImage")]
        private string StoryImage(Request r) { return "image " + string.Join("/", r.Segments); }
    }
}
