using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial shown over the screen (a view under the scene's MainRoot): its texts one a tap, then
/// the callback. While one is loading, touches are blocked.
/// </summary>
public class csTutorial : MonoBehaviour
{
	private const string kPREFAB = "Prefabs/Common/Tutorial";

	[SerializeField] private UILabel _labelText;

	private csTutorialMasterInfo _info;
	private csTutorialManager.TutorialCallback _callback;
	private List<string> _texts = new List<string>();
	private int _index;

	public static bool IsLoadingTutorial { get; private set; }

	// The texts are the tutorial's rows of the tutorial data still to be shown.
	public static void Show(csTutorialMasterInfo info, csTutorialManager.TutorialCallback callback)
	{
		csTutorial tutorial = csAssistFunc.LoadResObj(C.MAINROOT(), kPREFAB).GetComponent<csTutorial>();
		tutorial._info = info;
		tutorial._callback = callback;
		foreach (Dictionary<string, string> row in C.GM().StrMgr.TutorialData.SceneDataList)
		{
			if (row["tutorial_id"] == info.id)
				tutorial._texts.Add(row["text"]);
		}
		tutorial.showText();
	}

	public void OnNext()
	{
		_index++;
		showText();
	}

	private void showText()
	{
		if (_index < _texts.Count)
		{
			_labelText.text = _texts[_index];
			return;
		}
		Destroy(gameObject);
		if (_callback != null)
			_callback(_info);
	}
}
