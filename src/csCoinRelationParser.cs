using System.Collections.Generic;

/// <summary>
/// Which items a coin sale gives (XML/CoinRelation: coin_id, item_id), so that a sale the player
/// already holds is known.
/// </summary>
public class csCoinRelationParser
{
	private List<Dictionary<string, string>> _rows;

	public csCoinRelationParser(List<Dictionary<string, string>> rows)
	{
		_rows = rows;
	}

	// True when the player holds an item the coin gives.
	public bool checkHaveItem(List<string> itemIds, string coinId)
	{
		return _rows.Exists(row => row["coin_id"] == coinId && itemIds.Contains(row["item_id"]));
	}
}
