// Stand-in for the game's server: a scenario's rows, choices and suspects (data/scenario.json), and the story images.
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
    public partial class Server
    {
        [Route("/apiStory/getScenario")]
        private string STGetScenario(Request r) { return Scenario(r); }

        [Route("/apiStory/getSideScenario")]
        private string STGetSideScenario(Request r) { return Scenario(r); }

        [Route("/apiStory/getSiori")]
        private string STGetSiori(Request r) { return Scenario(r); }

        [Route("/apiTest/getScenario")]
        private string TestGetScenario(Request r) { return Scenario(r); }

        // The one short story, whatever id is asked (an ending's ends its stage): the data file's header, rows, choices and
        // suspects with their counts, the player's HP, and one image each for the scenario after
        // (downloaded while this one loads) and the next (downloaded once this one plays).
        private string Scenario(Request r)
        {
            var story = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(ReadData("scenario.json"));
            var res = story["header"].Deserialize<Dictionary<string, object>>();
            res["sce_master_id"] = ScenarioOf(r.Field("sce_master_id"));
            res["stage_ed_flag"] = IsEnding((string)res["sce_master_id"]) ? 1 : 0;
            res["hp"] = _hp;
            foreach (string list in new[] { "scenarios", "selects", "suspect" })
                res[list] = story[list];
            res["scenario_cnt"] = story["scenarios"].GetArrayLength();
            res["select_cnt"] = story["selects"].GetArrayLength();
            res["suspect_cnt"] = story["suspect"].GetArrayLength();
            res["pres_sce_img_cnt"] = 1;
            res["pres_sce_img"] = new[] { StoryImageInfo("pres_sce_img", "bg02") };
            res["next_sce_img_cnt"] = 1;
            res["next_sce_img"] = new[] { StoryImageInfo("next_sce_img", "bg03") };
            return Ok(res);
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
