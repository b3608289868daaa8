using System.Collections.Generic;

/// <summary>
/// The coin recommendations of the detective variants (XML/SceSubAttribute). The server names the one
/// to show after a scene by its idx; the one shown when HP runs out with no coins left is picked here
/// by the scenario (or, failing that, its stage) and by what the player has bought before: none,
/// before today, or today.
/// </summary>
public class csSceSubAttributeParser
{
	private List<Dictionary<string, string>> _rows;
	private List<csRecommandCoinDetectInfo> _infos = new List<csRecommandCoinDetectInfo>();

	public csSceSubAttributeParser(List<Dictionary<string, string>> rows)
	{
		_rows = rows;
		foreach (Dictionary<string, string> row in rows)
			_infos.Add(new csRecommandCoinDetectInfo(row));
	}

	// Null for an empty or unknown idx: no recommendation.
	public csRecommandCoinDetectInfo getRecommandCoinDetectInfo(string idx)
	{
		return find(row => row["idx"] == idx);
	}

	public csRecommandCoinDetectInfo getRecomandCoinNoTicket(string stageId, string sceMasterId, bool isHavePurchaseHistory, bool isHavePurchaseHistoryToday)
	{
		string history = isHavePurchaseHistoryToday ? "today" : (isHavePurchaseHistory ? "before" : "none");
		return find(row => row["no_ticket"] == sceMasterId && row["history"] == history)
			?? find(row => row["no_ticket"] == stageId && row["history"] == history);
	}

	private csRecommandCoinDetectInfo find(System.Predicate<Dictionary<string, string>> match)
	{
		int i = _rows.FindIndex(match);
		return i < 0 ? null : _infos[i];
	}
}
