/// <summary>
/// What the story map is entered with; the init type says how the map starts, and a jump scene id
/// names the file whose page opens at once.
/// </summary>
public class csStoryMapDetectSwapData : csSceneSwapData
{
	public string JumpSceneId { get; private set; }

	public csStoryMapDetectSwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType)
		: base(prevScene, initType, prevInitType)
	{
	}

	public void setData(string jumpSceneId)
	{
		JumpSceneId = jumpSceneId;
	}
}
