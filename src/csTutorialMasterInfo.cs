using System.Collections.Generic;

/// <summary>
/// One tutorial of the master table.
/// </summary>
public class csTutorialMasterInfo
{
	public string id;

	public csTutorialMasterInfo(Dictionary<string, string> row)
	{
		id = row["id"];
	}
}
