using UnityEngine;

/// <summary>
/// Moving the game to another phone: shows the player's ID to take over there, with a message.
/// </summary>
public class csMoveDevicePopup : csPopupComponentBase
{
	private const string kPREFAB = "Prefabs/Common/MoveDevicePopup";

	[SerializeField] private UILabel _labelUserId;
	[SerializeField] private UILabel _labelMessage;

	public static void showPopup(string message)
	{
		csMoveDevicePopup popup = (csMoveDevicePopup)getComponentFromPrefab(kPREFAB, C.MAINROOT(), 100);
		popup._labelUserId.text = C.GM().GameInfo.UserInfo.UserID;
		popup._labelMessage.text = message;
	}

	public void OnClose()
	{
		OnBack();
	}
}
