using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the tutorials the player has still to see, as the server's user status lists them, and
/// starts each where it belongs.
/// </summary>
public class csTutorialManager : MonoBehaviour
{
	public delegate void TutorialCallback(csTutorialMasterInfo info);

	private static List<csTutorialMasterInfo> _tutorials = new List<csTutorialMasterInfo>();

	public static void Init(List<csTutorialMasterInfo> tutorials)
	{
		_tutorials = tutorials;
	}

	// The tutorial still to see that starts here: of this start type, and at this parameter when it
	// names one.
	private static csTutorialMasterInfo find(csTutorialMasterInfo.StartType type, string param)
	{
		return _tutorials.Find(t => t.startType == type && (string.IsNullOrEmpty(t.startParam) || t.startParam == param));
	}

	// Whether a tutorial would start here, without starting it.
	public static bool PrepareCheckTutorial(csTutorialMasterInfo.StartType type, string param)
	{
		return find(type, param) != null;
	}

	// Starts the tutorial that starts here, once; the callback follows when it is over. False when
	// there is none.
	public static bool CheckTutorial(csTutorialMasterInfo.StartType type, string param, TutorialCallback callback = null)
	{
		csTutorialMasterInfo info = find(type, param);
		if (info == null)
			return false;
		_tutorials.Remove(info);
		csTutorial.Show(info, callback);
		return true;
	}

	// True while a tutorial is shown over the screen: the story waits for it.
	public static bool IsTutorial()
	{
		return FindObjectOfType<csTutorial>() != null;
	}
}
