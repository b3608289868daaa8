/// <summary>
/// The SUMATORI variant's rules: on to a story, and (GameHandler's) a file or an ending bought with coins, which the server records.
/// </summary>
public class GameHandlerSumatori : GameHandler
{
	// On to a story: the scenario (or a file's stage id, for its request) becomes the current story
	// and the LoadStory scene loads it; isUsedHPTicket goes on to the story. isReinvestigation and
	// isLast say which of a file's scenarios a stage id means, and the callbacks are for a move that
	// could wait: the scenario request carries the id alone and the move always goes, so here they
	// go no further.
	public static void moveToStory(string sceMasterId, bool isUsedHPTicket = false, bool isReinvestigation = false, bool isLast = false, GameHandler.Proc evSuccess = null, GameHandler.Proc evCancel = null)
	{
		C.GM().GameInfo.CurrentStoryInfo.setSceneMasterId(sceMasterId);
		csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.STORY_MAP, (byte)StoryType.MAINSTORY, 0, sceMasterId);
		data.setData(false, isUsedHPTicket);
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}
}
