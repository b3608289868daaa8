/// <summary>
/// What the story map is entered with; the init type says how the map starts.
/// </summary>
public class csStoryMapDetectSwapData : csSceneSwapData
{
	public csStoryMapDetectSwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType)
		: base(prevScene, initType, prevInitType)
	{
	}
}
