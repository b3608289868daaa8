using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug overlay's log popup: the game manager's debug values, one "key = value" a line.
/// </summary>
public class csDebugPopup : MonoBehaviour
{
	private const string kPREFAB = "Prefabs/Common/DebugPopup";

	[SerializeField]
	private UILabel _log;

	public static void ShowDebugLogPopup()
	{
		GameObject go = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB);
		go.name = "DebugPopup";
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in C.GM().DebugLogs)
			lines.Add(pair.Key + " = " + pair.Value);
		go.GetComponent<csDebugPopup>()._log.text = string.Join("\n", lines.ToArray());
	}

	void OnClose()
	{
		Destroy(gameObject);
	}
}
