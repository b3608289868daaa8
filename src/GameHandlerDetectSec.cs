/// <summary>
/// The DETECT2 variant's rules: the move to a scenario, and (GameHandler's) a file or an ending bought
/// with coins, which the server records.
/// </summary>
public class GameHandlerDetectSec : GameHandler
{
	/// <summary>
	/// Makes the scenario the current story and loads it. A new start forgets where the player left a
	/// story; a reinvestigation or an ending loads the same way, by its id.
	/// </summary>
	public static void moveToStory(string sceMasterId, bool isNewStart, bool isReinvestigate = false, bool isEnding = false)
	{
		if (isNewStart)
			csStorySaveManager.delete();
		csGameManager gm = C.GM();
		gm.GameInfo.CurrentStoryInfo.setSceneMasterId(sceMasterId);
		gm.MoveSceneNoStack(csGameManager.SceneState.LOAD_STORY, new csLoadStorySwapData(gm.eSceneState, (byte)StoryType.MAINSTORY, 0, sceMasterId));
	}
}
