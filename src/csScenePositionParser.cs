using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story's named frame positions (XML/ScenePosition: key, x, y, relative). A relative position is
/// an offset from where the frame would be; the others are places on the screen.
/// </summary>
public class csScenePositionParser
{
	private Dictionary<string, Dictionary<string, string>> _positions = new Dictionary<string, Dictionary<string, string>>();

	public csScenePositionParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
			_positions[row["key"]] = row;
	}

	// A row with no position, or an unknown one, is at zero.
	public Vector2 getPosition(string key)
	{
		Dictionary<string, string> row = find(key);
		return row == null ? Vector2.zero : new Vector2(csAssistFunc.ToFloat(row["x"]), csAssistFunc.ToFloat(row["y"]));
	}

	public bool IsRelativePosition(string key)
	{
		Dictionary<string, string> row = find(key);
		return row != null && row["relative"] == "Y";
	}

	private Dictionary<string, string> find(string key)
	{
		Dictionary<string, string> row;
		return key != null && _positions.TryGetValue(key, out row) ? row : null;
	}
}
