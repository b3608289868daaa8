using System.Collections.Generic;

/// <summary>
/// The story data of the Detect variants (DETECT, DETECT2, SUMATORI): the scenario's kind and part,
/// its group and case ids, and its suspects.
/// </summary>
public class csStoryDatasDetect : csStoryDatasThief
{
	private List<SuspectData> _listSuspect = new List<SuspectData>();

	public string SceneType { get; private set; }
	public string ScenePartType { get; private set; }
	public bool IsPartStartFlag { get; private set; }
	public string GroupId { get; private set; }
	public string DetectId { get; private set; }
	public string SuspectId { get; private set; }
	public string DecisionId { get; private set; }
	public List<SuspectData> ListSuspect { get { return _listSuspect; } }

	// The Detect variants have no seasons: the season end flag stays false.
	public void setData(string sceneMasterId, string stageTitle, string stageSubTitle, string sceneSubTitle,
	                    bool stageEndFlag, bool sceneEndFlag, bool routeEndFlag, string sceneType, string scenePartType, bool isPartStartFlag,
	                    string endType, bool firstBadEndFlag, string groupId, string detectId, string suspectId, string decisionId)
	{
		setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, stageEndFlag, sceneEndFlag, routeEndFlag, false, endType, firstBadEndFlag);
		SceneType = sceneType;
		ScenePartType = scenePartType;
		IsPartStartFlag = isPartStartFlag;
		GroupId = groupId;
		DetectId = detectId;
		SuspectId = suspectId;
		DecisionId = decisionId;
	}

	public void addSuspectData(SuspectData data)
	{
		_listSuspect.Add(data);
	}

	public override void clearData()
	{
		base.clearData();
		_listSuspect.Clear();
	}
}
