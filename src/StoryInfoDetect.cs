using System;
using System.Collections.Generic;

/// <summary>
/// The current story of the detective variants (DETECT, DETECT2, SUMATORI), with the player's files
/// as the story map last fetched them and the story's scene groups; the other variants' stories are
/// one too, as the story reads it in every variant.
/// </summary>
public class StoryInfoDetect : StoryInfo
{
	/// <summary>
	/// One scene group of the story, that the ready screen starts from.
	/// </summary>
	public class SceneGroupInfo
	{
		public string GroupId { get; private set; }
		public string Title { get; private set; }

		public SceneGroupInfo(string groupId, string title)
		{
			GroupId = groupId;
			Title = title;
		}
	}

	private List<SceneGroupInfo> _listGroup = new List<SceneGroupInfo>();

	public List<SceneGroupInfo> ListGroup { get { return _listGroup; } }

	// The stage the player got free of charge: its ending opens without the ending's sale.
	public string BoughtFreeStageId { get; set; }

	// The files in the server's order.
	public List<DetectFileData> FileDataList { get; set; } = new List<DetectFileData>();

	public DetectFileData GetFileData(string stageId)
	{
		return FileDataList.Find(f => f.SceStageId == stageId);
	}

	// The file after this one; null after the last.
	public DetectFileData GetNextFileData(DetectFileData fileData)
	{
		int next = FileDataList.IndexOf(fileData) + 1;
		return next < FileDataList.Count ? FileDataList[next] : null;
	}

	// The scenario of any file; null when no file has it.
	public DetectScenarioData GetScenarioData(string sceMasterId)
	{
		foreach (DetectFileData file in FileDataList)
		{
			DetectScenarioData scenario = Array.Find(file.ScenarioList, s => s.SceMasterId == sceMasterId);
			if (scenario != null)
				return scenario;
		}
		return null;
	}

	// The file's scenario of that kind (a file has one of each ending).
	public DetectScenarioData GetScenarioDataWithType(string stageId, DetectScenarioType type)
	{
		return Array.Find(GetFileData(stageId).ScenarioList, s => s.Type == type);
	}

	// The server names a scenario's kind as the enum does; any other name is a plain scenario.
	public DetectScenarioType GetScenarioType(string type)
	{
		DetectScenarioType scenarioType;
		return Enum.TryParse(type, out scenarioType) ? scenarioType : DetectScenarioType.Normal;
	}

	// The stage of the file that holds the scenario; null when no file does.
	public string ConvertSceMasterIdToStageId(string sceMasterId)
	{
		DetectFileData file = FileDataList.Find(f => Array.Exists(f.ScenarioList, s => s.SceMasterId == sceMasterId));
		return file == null ? null : file.SceStageId;
	}
}
