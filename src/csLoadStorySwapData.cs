/// <summary>
/// What the LoadStory scene is given: the scenario to load and, for the THIEF variant, whether the story
/// is entered from the map and whether a ticket was used for it.
/// </summary>
public class csLoadStorySwapData : csSceneSwapData
{
	public string SceMasterId { get; private set; }
	public bool IsFromStoryMap { get; private set; }
	public bool IsUsedHPTicket { get; private set; }

	public csLoadStorySwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType, string sceMasterId)
		: base(prevScene, initType, prevInitType)
	{
		SceMasterId = sceMasterId;
	}

	public void setData(bool isFromStoryMap, bool isUsedHPTicket)
	{
		IsFromStoryMap = isFromStoryMap;
		IsUsedHPTicket = isUsedHPTicket;
	}
}
