/// <summary>
/// What a screen entered from the story map is given: the map it goes back to and how.
/// </summary>
public class csStoryMapMoneySwapData : csSceneSwapData
{
	public csStoryMapMoneySwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType)
		: base(prevScene, initType, prevInitType)
	{
	}
}
