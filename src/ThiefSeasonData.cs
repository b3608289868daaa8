using System.Collections.Generic;

/// <summary>
/// A season of the thief variant's story map: its stages in order.
/// </summary>
public class ThiefSeasonData
{
	private List<ThiefStageData> _stageList = new List<ThiefStageData>();

	public string SeasonId { get; set; }
	public List<ThiefStageData> StageList { get { return _stageList; } }
}
