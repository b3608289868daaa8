/// <summary>
/// The THIEF variant's rules: HP for a scenario, coins for a stage (the server records them), and the
/// move from the story map to a main or side story.
/// </summary>
public class GameHandlerThief : GameHandler
{
	// coin and isCoinLack are the caller's: on false it offers the charge or the shop with them.
	public static bool useTicket(int needHPTicket, int hp, bool autoUseTicket, int coin, bool isCoinLack, Proc notUsed, Proc used, Proc cancel)
	{
		return spendHp(needHPTicket, hp, autoUseTicket, notUsed, used, cancel);
	}

	/// <summary>
	/// The coins a stage costs. None: free. Otherwise the player is asked (unless isSkipConfirm) and the
	/// server records the spend: paid, and the caller takes the coins off; no: cancel; too few coins:
	/// the shop or cancel; the server refusing: refused.
	/// </summary>
	public static void useCoinForStory(int needCoin, string stageId, Proc free, Proc paid, Proc cancel, Proc refused, bool isSkipConfirm)
	{
		if (needCoin <= 0)
		{
			free();
			return;
		}
		string message = isSkipConfirm ? null : csGameManager.GetString("GH000004").Replace("@d", needCoin.ToString());
		spendCoin(needCoin, message, csNetManager.Url_Type.STUseCoin, new string[] { "sce_stage_id", stageId, "coin", needCoin.ToString() },
			false, paid, cancel, refused);
	}

	public static void moveMainStory(csGameManager.SceneState prevScene, string stageId, int needCoin)
	{
		C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, loadStoryData(prevScene, StoryType.MAINSTORY, stageId, needCoin));
	}

	// From the story map the map is where the player comes back to; from elsewhere the way back is forgotten.
	public static void moveSideStory(csGameManager.SceneState prevScene, string stageId, int needCoin, bool isCurrentStoryMap)
	{
		csLoadStorySwapData data = loadStoryData(prevScene, StoryType.SIDESTORY, stageId, needCoin);
		if (isCurrentStoryMap)
			C.GM().MoveScene(csGameManager.SceneState.LOAD_STORY, data);
		else
			C.GM().MoveSceneNoStack(csGameManager.SceneState.LOAD_STORY, data);
	}

	private static csLoadStorySwapData loadStoryData(csGameManager.SceneState prevScene, StoryType type, string stageId, int needCoin)
	{
		C.GM().GameInfo.CurrentStoryInfo.setSceneMasterId(stageId);
		csLoadStorySwapData data = new csLoadStorySwapData(prevScene, (byte)type, 0, stageId);
		data.setData(true, needCoin > 0);
		return data;
	}
}
