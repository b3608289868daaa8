// Stand-in for the game's server: the story map's file list with each file's scenarios (data/files.json), as the player plays it, and the latest notice's index.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        private JsonObject _files;

        [Route("/apiMy/getFileList")]
        private string MyGetFileList(Request r)
        {
            return Ok(_files);
        }

        private IEnumerable<JsonObject> Files()
        {
            return _files["file_list"].AsArray().Select(f => f.AsObject());
        }

        private JsonObject FileOf(string stageId)
        {
            return Files().FirstOrDefault(f => (string)f["sce_stage_id"] == stageId);
        }

        // The file that lists the scenario; null for an id the list does not hold.
        private JsonObject FileOfScenario(string sceMasterId)
        {
            return Files().FirstOrDefault(f => Entry(f, sceMasterId) != null);
        }

        private static JsonObject Entry(JsonObject file, string sceMasterId)
        {
            return file["scenario_list"].AsArray().Select(s => s.AsObject()).FirstOrDefault(s => (string)s["sce_master_id"] == sceMasterId);
        }

        // The map starts a file's request by the file's stage id: that is its first scenario. Any
        // other id is a scenario's own.
        private string ScenarioOf(string id)
        {
            JsonObject file = FileOf(id);
            return file == null ? id : (string)file["scenario_list"][0]["sce_master_id"];
        }

        // Whether the scenario is a file's ending (or its other ending), which ends the file's stage.
        private bool IsEnding(string sceMasterId)
        {
            JsonObject file = FileOfScenario(sceMasterId);
            return file != null && ((string)Entry(file, sceMasterId)["type"]).EndsWith("Ending");
        }

        // The scenario read: marked so. The player's first read ends the new player's tutorials.
        private void MarkRead(string sceMasterId)
        {
            JsonObject file = FileOfScenario(sceMasterId);
            if (file == null)
                return;
            Entry(file, sceMasterId)["status"] = "R";
            _tutorialsDone = true;
        }
    }
}
