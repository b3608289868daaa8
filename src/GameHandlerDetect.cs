/// <summary>
/// The DETECT variant's rules: on to a story, and the HP a scenario costs.
/// </summary>
public class GameHandlerDetect : GameHandler
{
	// On to a story: the scenario (or a file's stage id) becomes the current story with the HP it
	// costs, and the LoadStory scene loads it; isUsedHPTicket goes on to the story. isSuspect,
	// isLiar and needReinvestigationHp say which of a file's scenarios a stage id means, and the
	// callback is for a move that could wait: the scenario request carries the id alone and the
	// move always goes, so here they go no further.
	public static void moveToStory(string sceMasterId, int needHp, bool isUsedHPTicket, bool isSuspect, bool isLiar, int needReinvestigationHp, GameHandler.Proc evCancel)
	{
		StoryInfo info = C.GM().GameInfo.CurrentStoryInfo;
		info.setSceneMasterId(sceMasterId);
		info.NeedHPTicket = needHp;
		csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.STORY_MAP, (byte)StoryType.MAINSTORY, 0, sceMasterId);
		data.setData(false, isUsedHPTicket);
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}

	// coin and isCoinLack are the caller's: on false it offers the charge or the coin popup with them.
	public static bool useTicket(int needHPTicket, int hp, bool autoUseTicket, int coin, bool isCoinLack, Proc notUsed, Proc used, Proc cancel)
	{
		return spendHp(needHPTicket, hp, autoUseTicket, notUsed, used, cancel);
	}
}
