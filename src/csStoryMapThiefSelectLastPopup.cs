using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stages of a THIEF season to pick the one to read: one line a stage with its coins. Picking
/// one that can be read (OnSelectStage with its index) closes the popup and tells evSelect; close
/// tells evCancel.
/// </summary>
public class csStoryMapThiefSelectLastPopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/StoryMap/StoryMapThiefSelectLastPopup";

	[SerializeField] private UILabel _labelStages;

	private List<ThiefStageData> _stages;
	private Action<ThiefStageData> _evSelect;
	private Action _evCancel;

	public static csStoryMapThiefSelectLastPopup show(List<ThiefStageData> stages, Action<ThiefStageData> evSelect, Action evCancel)
	{
		csStoryMapThiefSelectLastPopup popup = (csStoryMapThiefSelectLastPopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		List<string> lines = stages.ConvertAll(x => x.StageTitle + " (" + x.NeedCoin + ")");
		popup._labelStages.text = string.Join("\n", lines.ToArray());
		popup._stages = stages;
		popup._evSelect = evSelect;
		popup._evCancel = evCancel;
		return popup;
	}

	// At a season's end: the stages of that season of the story map, to read one again.
	public static csStoryMapThiefSelectLastPopup showReselect(string seasonId, Action<ThiefStageData> evSelect, Action evCancel)
	{
		return show(C.GM().GameInfo.getCurrentStoryInfo<StoryInfoThief>().getSeasonData(seasonId).StageList, evSelect, evCancel);
	}

	public void OnSelectStage(string index)
	{
		ThiefStageData stage = _stages[csAssistFunc.ToInt(index)];
		if (!stage.IsCanRead)
			return;
		removePopup();
		_evSelect(stage);
	}

	public void OnClose()
	{
		removePopup();
		_evCancel();
	}

	public void removePopup()
	{
		OnBack();
	}
}
