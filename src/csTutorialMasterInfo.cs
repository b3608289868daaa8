using System;
using System.Collections.Generic;

/// <summary>
/// One tutorial of the master table: where it starts (the start type, and the scenario, page or
/// action it waits for when it names one).
/// </summary>
public class csTutorialMasterInfo
{
	public enum StartType
	{
		Story,
		ScenarioPage,
		ScenarioActionId,
		ScenarioEnd,
		HPZero,
		UseCoin,
		Detect2EnterBoughtFreeStageEnding,
		SumatoriShowMap,
		SumatoriMapClearFile00,
		SumatoriLiarsFromBadEnding,
		SumatoriEnterBoughtFreeStageEnding,
	}

	public string id;
	public StartType startType;
	public string startParam;

	public csTutorialMasterInfo(Dictionary<string, string> row)
	{
		id = row["id"];
		startType = (StartType)Enum.Parse(typeof(StartType), row["start_type"]);
		startParam = row["start_param"];
	}
}
