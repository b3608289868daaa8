/// <summary>
/// What the StoryResult scene is given: which result it shows.
/// </summary>
public class csStoryResultSwapData : csSceneSwapData
{
	public csStoryResult.StoryResultType ResultType { get; private set; }

	public csStoryResultSwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType, csStoryResult.StoryResultType resultType)
		: base(prevScene, initType, prevInitType)
	{
		ResultType = resultType;
	}
}
