using UnityEngine;

/// <summary>
/// The game's constants and switches.
/// </summary>
public class C
{
	#region Screen
	public const float kSC_WIDTH = 640f;
	public const float kSC_HEIGHT = 1136f;
	#endregion

	#region Label colours
	public static readonly Color kCOLOR_LABEL_BG_BLACK = new Color(0f, 0f, 0f, 1f);
	public static readonly Color kCOLOR_LABEL_BG_GREEN = new Color(0.2f, 0.6f, 0.3f, 1f);
	public static readonly Color kCOLOR_LABEL_BG_WHITE = new Color(1f, 1f, 1f, 1f);
	public static readonly Color kCOLOR_LABEL_BUTTON_HIGHLIGHTED = new Color(1f, 0.85f, 0.3f, 1f);
	public static readonly Color kCOLOR_LABEL_BUTTON_NORMAL = new Color(1f, 1f, 1f, 1f);
	public static readonly Color kCOLOR_LABEL_BUTTON_OFF = new Color(0.5f, 0.5f, 0.5f, 1f);
	#endregion

	#region Phone
	public enum PROJECT { THIEF, MONEY, DETECT, DETECT2, SUMATORI }

	// The game this build is; the other variants' code stays in and is reached only by their tests.
	public const PROJECT kPROJECT = PROJECT.SUMATORI;
	#endregion

	#region Network
	// The server's base address: the GAME_SERVER_URL setting, else the server stand-in's own address.
	public static string URL_CURRENT
	{
		get
		{
			string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8760" : url;
		}
	}

	// Debug log switches, one per area.
	public const bool IsShowNetworkDebugLog = false;
	public const bool IsShowEventDebugLog = false;
	public const bool IsShowGMProcessDebugLog = false;
	public const bool IsShowSceneStackDebugLog = false;
	public const bool IsShowStoryDataManagerDebugLog = false;
	public const bool IsShowStoryDebugLog = false;
	#endregion
}
