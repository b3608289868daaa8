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
}
