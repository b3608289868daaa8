using System.Collections.Generic;

/// <summary>
/// A scenario of the SceMaster master: how it ends ("GG" the true ending, "BB" the other one, empty
/// when it is no ending).
/// </summary>
public class DetectSceneData
{
	public string EdType { get; private set; }

	public DetectSceneData(Dictionary<string, string> row)
	{
		EdType = row["ed_type"];
	}
}
