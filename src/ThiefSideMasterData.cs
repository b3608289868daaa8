/// <summary>
/// A side story of the thief variant: its row of the stage master (a character's side story: its
/// titles, thumbnail, kind and coins) and the player's status with it, which starts locked until a
/// saved status is merged in.
/// </summary>
public class ThiefSideMasterData
{
	public string StageId { get; set; }
	public string StageTitle { get; set; }
	public string StageSubTitle { get; set; }
	public string ThumbnailForSeasonMap { get; set; }
	public string SideType { get; set; }
	public int NeedCoin { get; set; }

	public bool IsLocked { get; set; }
	public bool IsNew { get; set; }
	public bool IsUnRead { get; set; }

	// The status of the saved entry for the same side story replaces this one's.
	public void mergeSideStatus(ThiefSideMasterData status)
	{
		IsLocked = status.IsLocked;
		IsNew = status.IsNew;
		IsUnRead = status.IsUnRead;
	}
}
