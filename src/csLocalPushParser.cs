using System.Collections.Generic;

/// <summary>
/// The local push table: the reminders the phone shows while the game is in the background.
/// </summary>
public class csLocalPushParser
{
	private List<csLocalPushInfo> _list = new List<csLocalPushInfo>();

	public csLocalPushParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_list.Add(new csLocalPushInfo(row));
	}

	public List<csLocalPushInfo> getLocalPushInfoList()
	{
		return _list;
	}
}
