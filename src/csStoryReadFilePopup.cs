using System;
using UnityEngine;

/// <summary>
/// Asks, as a story moves on to a new file, whether to read it now: the file's thumbnail and the
/// scenario's title. Read and close each close the popup and call their callback.
/// </summary>
public class csStoryReadFilePopup : csPopupComponentBase
{
	[SerializeField] private UITexture _texThumbnail;
	[SerializeField] private UILabel _labelTitle;

	private Action _evRead;
	private Action _evClose;

	public static void Show(string thumbnail, DetectScenarioData scenarioData, Action evRead, Action evClose)
	{
		show("Prefabs/Story/ReadFilePopup", thumbnail, scenarioData, evRead, evClose);
	}

	protected static void show(string prefab, string thumbnail, DetectScenarioData scenarioData, Action evRead, Action evClose)
	{
		csStoryReadFilePopup popup = (csStoryReadFilePopup)getComponentFromPrefab(prefab, C.MAINROOT(), 100);
		popup._texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + thumbnail);
		popup._labelTitle.text = scenarioData.SceStageTitle;
		popup._evRead = evRead;
		popup._evClose = evClose;
	}

	public void OnRead()
	{
		OnBack();
		_evRead();
	}

	public void OnClose()
	{
		OnBack();
		_evClose();
	}
}
