using System.Collections.Generic;

/// <summary>
/// The current story of the thief variant, with the seasons of its story map.
/// </summary>
public class StoryInfoThief : StoryInfoDetect
{
	private List<ThiefSeasonData> _seasonList = new List<ThiefSeasonData>();

	public List<ThiefSeasonData> SeasonList { get { return _seasonList; } }

	// Null when the map holds no such season.
	public ThiefSeasonData getSeasonData(string seasonId)
	{
		return _seasonList.Find(x => x.SeasonId == seasonId);
	}
}
