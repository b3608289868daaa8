/// <summary>
/// A stage of a thief season: the stage id the server loads its scenario by, its title and the coins
/// reading it costs, and where the player is with it.
/// </summary>
public class ThiefStageData
{
	// none: no status yet; locked: not open; mission: open behind a mission; open: open to read.
	public enum StageStatus
	{
		none,
		locked,
		mission,
		open,
	}

	public string StageIdFromMasterId { get; set; }
	public string StageTitle { get; set; }
	public string Thumbnail { get; set; }
	public int NeedCoin { get; set; }

	public StageStatus Status { get; set; }
	// The stage the player reads next.
	public bool IsCurrent { get; set; }
	public int PlayCount { get; set; }

	public bool IsCanRead
	{
		get { return Status != StageStatus.none && Status != StageStatus.locked; }
	}
}
