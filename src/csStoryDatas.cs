using System.Collections.Generic;

/// <summary>
/// A scenario as the story plays it: its header (ids, titles, end flags), its rows, its choices, the
/// choices made before, the positions its sprites use and the images to download once it plays.
/// </summary>
public class csStoryDatas
{
	private List<SceneData> _listData = new List<SceneData>();
	private List<SelectData> _listSelect = new List<SelectData>();
	private List<SelectedData> _listSelected = new List<SelectedData>();
	private List<csStoryImageInfo> _listAfterDownload = new List<csStoryImageInfo>();
	private List<string> _listUsedPosKey = new List<string>();

	public string SceneMasterId { get; private set; }
	public string StageTitle { get; private set; }
	public string StageSubTitle { get; private set; }
	public string SceneSubTitle { get; private set; }
	public bool StageEndFlag { get; private set; }
	public bool SceneEndFlag { get; private set; }
	public bool RouteEndFlag { get; private set; }
	public bool SeasonEndFlag { get; private set; }
	public string EndTypeStr { get; private set; }
	public bool FirstBadEndFlag { get; private set; }

	public List<string> ListUsedPosKey { get { return _listUsedPosKey; } }

	public void setData(string sceneMasterId, string stageTitle, string stageSubTitle, string sceneSubTitle,
	                    bool stageEndFlag, bool sceneEndFlag, bool routeEndFlag, bool seasonEndFlag, string endType, bool firstBadEndFlag)
	{
		SceneMasterId = sceneMasterId;
		StageTitle = stageTitle;
		StageSubTitle = stageSubTitle;
		SceneSubTitle = sceneSubTitle;
		StageEndFlag = stageEndFlag;
		SceneEndFlag = sceneEndFlag;
		RouteEndFlag = routeEndFlag;
		SeasonEndFlag = seasonEndFlag;
		EndTypeStr = endType;
		FirstBadEndFlag = firstBadEndFlag;
	}

	public virtual void clearData()
	{
		_listData.Clear();
		_listSelect.Clear();
		_listSelected.Clear();
		_listAfterDownload.Clear();
	}

	public void addData(SceneData data)
	{
		_listData.Add(data);
	}

	public void addData(SelectData data)
	{
		_listSelect.Add(data);
	}

	public void addData(SelectedData data)
	{
		_listSelected.Add(data);
	}

	public void addData(csStoryImageInfo data)
	{
		_listAfterDownload.Add(data);
	}

	public List<SceneData> getDataList()
	{
		return _listData;
	}

	public List<SelectData> getSelectList()
	{
		return _listSelect;
	}

	public List<csStoryImageInfo> getAfterDownloadList()
	{
		return _listAfterDownload;
	}

	// The small id the choice row with this local id led to before; null when it was not chosen.
	public string getSelectedDataAtLocalId(string localId)
	{
		SelectedData data = _listSelected.Find(x => x.localId == localId);
		return data == null ? null : data.link;
	}
}
