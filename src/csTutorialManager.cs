using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the tutorials the player has still to see, as the server's user status lists them.
/// </summary>
public class csTutorialManager : MonoBehaviour
{
	private static List<csTutorialMasterInfo> _tutorials = new List<csTutorialMasterInfo>();

	public static void Init(List<csTutorialMasterInfo> tutorials)
	{
		_tutorials = tutorials;
	}

	// True while a tutorial is shown over the screen: the story waits for it.
	public static bool IsTutorial()
	{
		return FindObjectOfType<csTutorial>() != null;
	}
}
