using UnityEngine;

/// <summary>
/// The story loading page (the LoadStory scene's root, and Prefabs/Story/LoadStory inside a story):
/// asks csLoadStoryManager for a scenario and hands it on. In the LoadStory scene it loads the
/// scenario its csLoadStorySwapData names into new story data of the variant and opens the Story
/// scene with them; made by a story (Init), it loads the next scenario into the story's own data and
/// calls the story back.
/// </summary>
public class csReloadStoryManager : MonoBehaviour
{
	private csLoadStoryManager _loadManager;
	private csLoadStorySwapData _swapData;
	private StoryType _storyType;
	private csStoryDatas _storyDatas;
	private csStoryDataManager _dataManager;
	private MonoBehaviour _story;
	private string _nextSceId;
	private string _finishFunc;

	void Awake()
	{
		_loadManager = GetComponent<csLoadStoryManager>();
		// Without its loader this is no page, only a story's empty reference to one: it goes, and
		// the story makes its page when it needs it.
		if (_loadManager == null)
			DestroyImmediate(this);
	}

	void Start()
	{
		// A story that made this page loads when it asks.
		if (_story != null)
			return;

		_swapData = C.GM().CheckSwapData<csLoadStorySwapData>();
		_storyType = (StoryType)_swapData.SceneInitType;
		_storyDatas = createStoryDatas();
		_dataManager = new csStoryDataManager();
		ResetNextSceId(_swapData.SceMasterId);
		loadStory(false, false);
	}

	private static csStoryDatas createStoryDatas()
	{
		if (C.kPROJECT == C.PROJECT.DETECT || C.kPROJECT == C.PROJECT.DETECT2 || C.kPROJECT == C.PROJECT.SUMATORI)
			return new csStoryDatasDetect();
		if (C.kPROJECT == C.PROJECT.THIEF)
			return new csStoryDatasThief();
		if (C.kPROJECT == C.PROJECT.MONEY)
			return new csStoryDatasMoney();
		return new csStoryDatas();
	}

	public void Init(StoryType storyType, csStoryDatas storyDatas, csStoryDataManager dataManager, MonoBehaviour story, string nextSceId, string finishFunc)
	{
		_storyType = storyType;
		_storyDatas = storyDatas;
		_dataManager = dataManager;
		_story = story;
		_nextSceId = nextSceId;
		_finishFunc = finishFunc;
	}

	public void ResetNextSceId(string nextSceId)
	{
		_nextSceId = nextSceId;
	}

	// With isReleaseResourceData the textures loaded so far are let go first.
	public void loadStory(bool isReleaseResourceData, bool isDifferenceLoad)
	{
		if (isReleaseResourceData)
			_dataManager.clearData();
		_loadManager.Init(_dataManager, _storyDatas);
		csNetManager.Url_Type type = _storyType == StoryType.SIDESTORY ? csNetManager.Url_Type.STGetSideScenario : csNetManager.Url_Type.STGetScenario;
		_loadManager.LoadScenario(new string[] { "sce_master_id", _nextSceId }, type, gameObject, "evCompleteLoad", isDifferenceLoad);
	}

	private void evCompleteLoad()
	{
		if (_story != null)
		{
			_story.SendMessage(_finishFunc);
			return;
		}

		csStorySwapData data = new csStorySwapData(_swapData.PrevScene, (byte)_storyType, _swapData.ScenePrevInitType, _storyDatas, _dataManager);
		data.isFromStoryMap = _swapData.IsFromStoryMap;
		data.IsUsedHPTicket = _swapData.IsUsedHPTicket;
		Debug.Log("LoadStory: scenario " + _storyDatas.SceneMasterId + " parsed, " + _storyDatas.getDataList().Count + " rows, "
		          + _storyDatas.getSelectList().Count + " choices");
		C.GM().MoveScene(csGameManager.SceneState.STORY, data);
	}
}
