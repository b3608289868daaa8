// Stand-in for the game's server: the story map's file list with each file's scenarios (data/files.json) and the latest notice's index.
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
    public partial class Server
    {
        [Route("/apiMy/getFileList")]
        private string MyGetFileList(Request r)
        {
            return Ok(JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(ReadData("files.json")));
        }

        // The map starts a file's request by the file's stage id: that is its first scenario. Any
        // other id is a scenario's own.
        private string ScenarioOf(string id)
        {
            using (JsonDocument files = JsonDocument.Parse(ReadData("files.json")))
            {
                foreach (JsonElement file in files.RootElement.GetProperty("file_list").EnumerateArray())
                {
                    if (file.GetProperty("sce_stage_id").GetString() == id)
                        return file.GetProperty("scenario_list")[0].GetProperty("sce_master_id").GetString();
                }
            }
            return id;
        }

        // Whether the scenario is a file's ending (or its other ending), which ends the file's stage.
        private bool IsEnding(string sceMasterId)
        {
            using (JsonDocument files = JsonDocument.Parse(ReadData("files.json")))
            {
                foreach (JsonElement file in files.RootElement.GetProperty("file_list").EnumerateArray())
                {
                    foreach (JsonElement scenario in file.GetProperty("scenario_list").EnumerateArray())
                    {
                        if (scenario.GetProperty("sce_master_id").GetString() == sceMasterId)
                            return scenario.GetProperty("type").GetString().EndsWith("Ending");
                    }
                }
            }
            return false;
        }
    }
}
