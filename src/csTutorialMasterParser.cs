using System.Collections.Generic;

/// <summary>
/// The tutorial master table, and the ids of the tutorials the player has not finished yet.
/// </summary>
public class csTutorialMasterParser
{
	private Dictionary<string, csTutorialMasterInfo> _masters = new Dictionary<string, csTutorialMasterInfo>();

	public string[] TutorialMasterIds { get; set; }

	public csTutorialMasterParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
		{
			csTutorialMasterInfo info = new csTutorialMasterInfo(row);
			_masters[info.id] = info;
		}
	}

	// The masters of the given ids, in their order; ids not in the table are left out.
	public List<csTutorialMasterInfo> GetList(string[] ids)
	{
		List<csTutorialMasterInfo> list = new List<csTutorialMasterInfo>();
		foreach (string id in ids)
		{
			csTutorialMasterInfo info;
			if (_masters.TryGetValue(id, out info))
				list.Add(info);
		}
		return list;
	}
}
