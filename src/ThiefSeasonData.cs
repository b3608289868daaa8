using System.Collections.Generic;

/// <summary>
/// A season of the thief variant's story map: its stages in order, its side stories, and how its card
/// shows it (public or a teaser, bought, how far the player has read).
/// </summary>
public class ThiefSeasonData
{
	private List<ThiefStageData> _stageList = new List<ThiefStageData>();
	private List<ThiefSideMasterData> _sideList = new List<ThiefSideMasterData>();

	public string SeasonId { get; set; }
	public List<ThiefStageData> StageList { get { return _stageList; } }
	public List<ThiefSideMasterData> SideList { get { return _sideList; } }

	public string Title { get; set; }
	public string Thumbnail { get; set; }
	// False: the season is not out yet and its card is a teaser.
	public bool IsPublic { get; set; }
	public bool IsPurchased { get; set; }
	// How much of the season is read, 0 to 1.
	public float Progress { get; set; }
}
