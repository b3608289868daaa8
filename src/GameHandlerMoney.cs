/// <summary>
/// The MONEY variant's game rules that several screens share.
/// </summary>
public class GameHandlerMoney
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
}
