using System;
using System.Collections.Generic;

/// <summary>
/// One stage (file) of the stage master (XML/SceStage): its group, its place on the map, what it
/// costs, and what the server last said it opens next.
/// </summary>
public class DetectStageData
{
	public string StageID { get; private set; }
	public DetectPageGroupKind PageGroup { get; private set; }
	public int SortNumber { get; private set; }
	public string CoinId { get; private set; }
	public int NeedHp { get; private set; }
	public int NeedReinvestigationHp { get; private set; }
	public DetectNextType NextType { get; private set; }

	public DetectStageData(Dictionary<string, string> row)
	{
		StageID = row["stage_id"];
		PageGroup = (DetectPageGroupKind)Enum.Parse(typeof(DetectPageGroupKind), row["page_group"]);
		SortNumber = row["sort"].ToInt();
		CoinId = row["coin_id"];
		NeedHp = row["need_hp"].ToInt();
		NeedReinvestigationHp = row["need_reinvestigation_hp"].ToInt();
	}

	// "suspect" and "liar" as the server writes them; anything else opens nothing.
	public void setNextType(string nextType)
	{
		if (nextType == "suspect")
			NextType = DetectNextType.Suspect;
		else if (nextType == "liar")
			NextType = DetectNextType.Liar;
		else
			NextType = DetectNextType.None;
	}
}
