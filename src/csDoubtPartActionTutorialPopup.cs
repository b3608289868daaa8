using UnityEngine;

/// <summary>
/// How to doubt by swiping, shown before the first doubt action; closing it lets the action
/// begin.
/// </summary>
public class csDoubtPartActionTutorialPopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/Story/DoubtPartActionTutorialPopup";

	public delegate void DoubtPartActionTutorialPopup(csDoubtPartActionTutorialPopup popup);
	public event DoubtPartActionTutorialPopup evDoubtPartActionTutorialPopup;

	public static csDoubtPartActionTutorialPopup showPopup()
	{
		return (csDoubtPartActionTutorialPopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
	}

	public void OnClose()
	{
		if (evDoubtPartActionTutorialPopup != null)
		{
			evDoubtPartActionTutorialPopup(this);
		}
		OnBack();
	}
}
