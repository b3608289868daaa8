using System;
using UnityEngine;

/// <summary>
/// Tips before a story (the view Prefabs/StoryMap/&lt;name&gt; under the scene's MainRoot): closing
/// them goes on.
/// </summary>
public class csSumatoriScenarioTipsPopup : MonoBehaviour
{
	private Action _evClose;

	public static void showPopup(string name, Action evClose)
	{
		csSumatoriScenarioTipsPopup popup = csAssistFunc.LoadTargetProjectPrefab<csSumatoriScenarioTipsPopup>(C.MAINROOT(), "StoryMap", name);
		popup._evClose = evClose;
	}

	public void OnClose()
	{
		Destroy(gameObject);
		_evClose();
	}
}
