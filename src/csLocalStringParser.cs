using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The strings shipped inside the app (Resources/XML/LocalString), there before any table is read:
/// error and start-up messages.
/// </summary>
public class csLocalStringParser : MonoBehaviour
{
	private Dictionary<string, string> _strings = new Dictionary<string, string>();

	void Awake()
	{
		foreach (Dictionary<string, string> row in csStringManager.ReadRows("XML/LocalString"))
			_strings[row["key"]] = row["value"];
	}

	// An unknown key gives an empty string.
	public string getString(string key)
	{
		string value;
		return _strings.TryGetValue(key, out value) ? value : string.Empty;
	}
}
