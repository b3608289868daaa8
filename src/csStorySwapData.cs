/// <summary>
/// What the Story scene is given: the scenario's data and loaded textures, and how the story was
/// entered (SceneInitType is its StoryType).
/// </summary>
public class csStorySwapData : csSceneSwapData
{
	public csStoryDatas StoryData { get; private set; }
	public csStoryDataManager StoryDataManager { get; private set; }
	public bool isFromStoryMap;
	public bool IsUsedHPTicket;
	// The HP spent before the story started; none when it comes from the loading scene.
	public int usedHp;

	public csStorySwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType, csStoryDatas storyData, csStoryDataManager storyDataManager)
		: base(prevScene, initType, prevInitType)
	{
		StoryData = storyData;
		StoryDataManager = storyDataManager;
	}
}
