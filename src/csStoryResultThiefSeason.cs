using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The end of a THIEF season over the story: the clear count, each doubt's result with the free coins
/// it earned, and the side stories it opened. Its buttons close it and tell the story where to go:
/// the story map, the next story (not after the last one), or an opened side story.
/// </summary>
public class csStoryResultThiefSeason : csFullSCComponentBase
{
	// An opened side story, by its stage.
	public class SideStory
	{
		public string StageId { get; private set; }

		public SideStory(string stageId)
		{
			StageId = stageId;
		}
	}

	public event Action evStoryMap;
	public event Action evNextStory;
	public event Action<SideStory> evSideMap;

	[SerializeField] private UILabel _labelClearCount;
	[SerializeField] private UILabel _labelDoubtResults;
	[SerializeField] private UILabel _labelSideStories;
	[SerializeField] private GameObject _objNextStory;

	private csStoryResultSwapData.Thief _data;

	public void Init(csStoryResultSwapData data)
	{
		_data = data.ThiefData;
		_labelClearCount.text = csGameManager.GetString("GH000013").Replace("@d", _data.ClearCount.ToString());
		List<string> results = _data.DoubtResults.ConvertAll(x => x[0] + " +" + x[1]);
		_labelDoubtResults.text = string.Join("\n", results.ToArray());
		_labelSideStories.text = string.Join("\n", _data.OpenSSMasterIds.ToArray());
		_objNextStory.SetActive(!_data.IsLastStory);
	}

	public void OnStoryMap()
	{
		Destroy(gameObject);
		evStoryMap();
	}

	public void OnNextStory()
	{
		Destroy(gameObject);
		evNextStory();
	}

	public void OnSideMap(string index)
	{
		Destroy(gameObject);
		evSideMap(new SideStory(_data.OpenSSMasterIds[csAssistFunc.ToInt(index)]));
	}
}
