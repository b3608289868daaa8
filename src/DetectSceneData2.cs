using System.Collections.Generic;

/// <summary>
/// A scenario of the SceMaster master as DETECT2 and SUMATORI read it: also whether it starts a new
/// part (a file of its own, which may have to be bought).
/// </summary>
public class DetectSceneData2 : DetectSceneData
{
	public bool IsPartStartFlag { get; private set; }

	public DetectSceneData2(Dictionary<string, string> row)
		: base(row)
	{
		IsPartStartFlag = row["part_start_flag"] == "1";
	}
}
