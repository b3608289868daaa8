using System.Collections.Generic;

/// <summary>
/// The scenario master (XML/SceMaster): by scenario id, how each scenario ends and whether it starts
/// a new part.
/// </summary>
public class csSceMasterParser
{
	private Dictionary<string, DetectSceneData2> _scenarios = new Dictionary<string, DetectSceneData2>();

	public csSceMasterParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_scenarios[row["sce_master_id"]] = new DetectSceneData2(row);
	}

	// Null for a scenario the master does not hold.
	public DetectSceneData getDetectScenario(string sceMasterId)
	{
		return getDetect2Scenario(sceMasterId);
	}

	public DetectSceneData2 getDetect2Scenario(string sceMasterId)
	{
		DetectSceneData2 data;
		return sceMasterId != null && _scenarios.TryGetValue(sceMasterId, out data) ? data : null;
	}
}
