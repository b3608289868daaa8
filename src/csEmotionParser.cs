using System.Collections.Generic;

/// <summary>
/// The emotion (picture letter) table: the tags a story's text may carry for a picture, each key a
/// pattern the text effect jumps over whole.
/// </summary>
public class csEmotionParser
{
	private List<string> _keys = new List<string>();

	public csEmotionParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_keys.Add(row["key"]);
	}

	public string[] getEmotionKeys()
	{
		return _keys.ToArray();
	}
}
