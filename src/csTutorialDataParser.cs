using System.Collections.Generic;

/// <summary>
/// The tutorial scene table: the rows each tutorial shows, and the rows of the tutorials still to
/// be shown to the player.
/// </summary>
public class csTutorialDataParser
{
	private List<Dictionary<string, string>> _rows;

	public List<Dictionary<string, string>> SceneDataList { get; private set; }

	public csTutorialDataParser(List<Dictionary<string, string>> rows)
	{
		_rows = rows;
		SceneDataList = new List<Dictionary<string, string>>();
	}

	public void makeSceneDataList(List<csTutorialMasterInfo> masters)
	{
		SceneDataList = new List<Dictionary<string, string>>();
		foreach (csTutorialMasterInfo master in masters)
		{
			foreach (Dictionary<string, string> row in _rows)
			{
				if (row["tutorial_id"] == master.id)
					SceneDataList.Add(row);
			}
		}
	}
}
