using UnityEngine;

/// <summary>
/// Tells the server the player is active: once after login (INITIAL), and on each return to the
/// game from the background (COMEBACK).
/// </summary>
public class csActiveLogManager : MonoBehaviour
{
	public const string kACTIVE_TYPE_INITIAL = "INITIAL";
	public const string kACTIVE_TYPE_COMEBACK = "COMEBACK";

	public void Send(string activeType)
	{
		string[] strParam = { "type", activeType };
		C.GM().NetMgr.SendBackgroundPacket(strParam, csNetManager.Url_Type.ActiveLog, gameObject, null, null);
	}
}
