/// <summary>
/// A stage of a thief season: the stage id the server loads its scenario by, its title and the coins
/// reading it costs.
/// </summary>
public class ThiefStageData
{
	public string StageIdFromMasterId { get; set; }
	public string StageTitle { get; set; }
	public int NeedCoin { get; set; }
}
