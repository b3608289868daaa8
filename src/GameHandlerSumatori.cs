/// <summary>
/// The SUMATORI variant's rules: on to a story, and (GameHandler's) a file or an ending bought with coins, which the server records.
/// </summary>
public class GameHandlerSumatori : GameHandler
{
	// On to a story: the scenario (or a file's stage id, for its request) becomes the current story
	// and the LoadStory scene loads it; isUsedHPTicket goes on to the story. With isReinvestigation a
	// stage id means the file's reinvestigation, with isLast its ending not read yet (the true one
	// first); a scenario's own id stays. The callbacks are for a move that could wait: the move
	// always goes, so here they go no further.
	public static void moveToStory(string sceMasterId, bool isUsedHPTicket = false, bool isReinvestigation = false, bool isLast = false, GameHandler.Proc evSuccess = null, GameHandler.Proc evCancel = null)
	{
		StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
		if (info.GetFileData(sceMasterId) != null && isReinvestigation)
			sceMasterId = info.GetScenarioDataWithType(sceMasterId, DetectScenarioType.Reinvestigate).SceMasterId;
		else if (info.GetFileData(sceMasterId) != null && isLast)
		{
			DetectScenarioData ending = info.GetScenarioDataWithType(sceMasterId, DetectScenarioType.Ending);
			sceMasterId = (ending.SceStatus == "U" ? ending : info.GetScenarioDataWithType(sceMasterId, DetectScenarioType.AnotherEnding)).SceMasterId;
		}
		C.GM().GameInfo.CurrentStoryInfo.setSceneMasterId(sceMasterId);
		csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.STORY_MAP, (byte)StoryType.MAINSTORY, 0, sceMasterId);
		data.setData(false, isUsedHPTicket);
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}
}
