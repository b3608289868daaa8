using System.Collections.Generic;

/// <summary>
/// The stage master (XML/SceStage): every stage (file) of the detective variants with its group and
/// its place on the map.
/// </summary>
public class csSceStageParser
{
	private List<DetectStageData> _stages = new List<DetectStageData>();

	public csSceStageParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_stages.Add(new DetectStageData(row));
	}

	// The stages in the table's order, in a list of the caller's own.
	public List<DetectStageData> getDetectStageList()
	{
		return new List<DetectStageData>(_stages);
	}

	public DetectStageData getDetectStageData(string stageId)
	{
		return _stages.Find(s => s.StageID == stageId);
	}

	// The map's order: by the stages' sort numbers.
	public static int SortBySortNumber(DetectStageData a, DetectStageData b)
	{
		return a.SortNumber.CompareTo(b.SortNumber);
	}
}
