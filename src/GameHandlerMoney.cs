/// <summary>
/// The MONEY variant's game rules that several screens share.
/// </summary>
public class GameHandlerMoney : GameHandler
{
	// The phone's back key goes back a screen, except on the screens that have none to go back to.
	public static void escapeAction(csGameManager.SceneState state)
	{
		if (state == csGameManager.SceneState.OPENING || state == csGameManager.SceneState.LOGIN || state == csGameManager.SceneState.TOPPAGE)
			return;
		C.GM().MovePrevScene();
	}

	// On to a story: its ready screen, which the data tells what to show and what it costs.
	public static void moveNextStory(csGameManager.SceneState prevScene, StoryType storyType, string sceMasterId, csReadyStorySwapData data, int needHPTicket)
	{
		C.GM().MoveScene(csGameManager.SceneState.READY_STORY, data);
	}

	// coin is the caller's: on false it offers the charge with it.
	public static bool useTicket(int needHPTicket, int hp, bool autoUseTicket, int coin, Proc notUsed, Proc used, Proc cancel)
	{
		return spendHp(needHPTicket, hp, autoUseTicket, notUsed, used, cancel);
	}

	/// <summary>
	/// HP charged free for sharing the game: the player picks a network in the share popup, the server
	/// records the charge, then complete; closing the popup (or a refusal) is cancel.
	/// </summary>
	public static void chargeFree(csSharePopup.ShareActionComplete complete, csSharePopup.ShareActionCancel cancel)
	{
		csSharePopup.show(delegate(SocialTypes socialType)
		{
			sendSpend(csNetManager.Url_Type.MyChargeFree, new string[] { "social_type", socialType.ToString() }, true,
				() => complete(socialType), () => cancel());
		}, cancel);
	}
}
