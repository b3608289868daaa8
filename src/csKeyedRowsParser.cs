using System.Collections.Generic;

/// <summary>
/// A master table read by one key column: the coin master (XML/Coin by coin_id: price) and the story
/// image master (XML/Imgs by img_key: the character it shows as u_char_no).
/// </summary>
public class csKeyedRowsParser
{
	private Dictionary<string, Dictionary<string, string>> _rows = new Dictionary<string, Dictionary<string, string>>();

	public csKeyedRowsParser(List<Dictionary<string, string>> rows, string key)
	{
		foreach (Dictionary<string, string> row in rows)
			_rows[row[key]] = row;
	}

	// Null for an unknown key.
	public Dictionary<string, string> getDic(string key)
	{
		Dictionary<string, string> row;
		return _rows.TryGetValue(key, out row) ? row : null;
	}
}
