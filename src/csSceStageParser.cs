using System.Collections.Generic;

/// <summary>
/// The stage master (XML/SceStage): every stage (file) of the detective variants with its group and
/// its place on the map, and the thief variant's side stories (the rows with a char_no).
/// </summary>
public class csSceStageParser
{
	private List<DetectStageData> _stages = new List<DetectStageData>();
	private List<Dictionary<string, string>> _thiefSides = new List<Dictionary<string, string>>();

	public csSceStageParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
		{
			if (row.ContainsKey("char_no"))
				_thiefSides.Add(row);
			else
				_stages.Add(new DetectStageData(row));
		}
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

	// A character's side stories in the table's order, new each call (locked until a status is merged).
	public List<ThiefSideMasterData> getThiefSideListAtCharNo(int charNo)
	{
		return _thiefSides.FindAll(row => row["char_no"].ToInt() == charNo).ConvertAll(row => new ThiefSideMasterData
		{
			StageId = row["stage_id"],
			StageTitle = row["stage_title"],
			StageSubTitle = row["stage_sub_title"],
			ThumbnailForSeasonMap = row["thumbnail"],
			SideType = row["side_type"],
			NeedCoin = row["need_coin"].ToInt(),
			IsLocked = true,
		});
	}
}
