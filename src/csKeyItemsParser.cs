using System.Collections.Generic;

/// <summary>
/// The key-items table: named settings of the game (page addresses, which item property an item id
/// fills, ...).
/// </summary>
public class csKeyItemsParser
{
	private Dictionary<string, string> _items = new Dictionary<string, string>();

	public csKeyItemsParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_items[row["key"]] = row["value"];
	}

	// An unknown key gives an empty string.
	public string getString(string key)
	{
		string value;
		return _items.TryGetValue(key, out value) ? value : string.Empty;
	}

	// The store page where the player reviews the game.
	public string getReviewUrl()
	{
		return getString("review_url");
	}
}
