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

	// The game this build is. The other variants' code stays in; their tests set this to reach it.
	public static PROJECT kPROJECT = PROJECT.SUMATORI;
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

	#region Game manager
	public static csGameManager GM()
	{
		return csGameManager.getInstance;
	}

	// The device type the push server files a token under.
	public static string getDevice()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
	}

	// Files that live for one launch only; the game manager empties the folder at start.
	public static string GetTempFolderPath()
	{
		return Application.persistentDataPath + "/temp";
	}

	// The root object of the current scene's screens (tagged MainRoot).
	public static GameObject MAINROOT()
	{
		return GameObject.FindGameObjectWithTag("MainRoot");
	}

	// The build's modes: this is the release build (release server, no debug overlay). A test may switch
	// the debug mode on to reach the pages' debug buttons.
	public static bool isDEBUGMODE = false;
	public const bool isDEVELOP_MODE = false;
	public const bool isQA_MODE = false;
	public const bool isReleaseModeForDebug = false;

	// The game starts from its first scene, not from whichever scene is open.
	public const bool IsStartCurrentScene = false;

	// Play-test tracking sent to the test API; off in the release (a test may switch the doubts' on).
	public static bool IsTestDoubtsTracking = false;
	public const bool IsTestPlayTimeTracking = false;

	// Adjust tokens (Android): the app, the start-app event, screen and tap events, coin purchases.
	public const string kAdjustAppid_and = "YOUR_ADJUST_APP_TOKEN";
	public const string kAdjustApp_StartApp_and = "YOUR_ADJUST_START_APP_TOKEN";
	public const string kAdjustApp_Event_and = "YOUR_ADJUST_EVENT_TOKEN";
	public const string kAdjustApp_Coin_and = "YOUR_ADJUST_COIN_TOKEN";

	// The remote push sender id (Android).
	public const string kRemotePushSenderId_and = "YOUR_PUSH_SENDER_ID";
	#endregion

	#region Load story
	// The story's screen, which csStoryInitilize adds under the Story scene's MainRoot.
	public const string STR_PATH_PREFABS_STORY_CONTENTS = "Prefabs/Story/StoryContents";

	// The next scenario's images are downloaded while a scenario loads.
	public const bool IsBGDownloadEveryTime = true;
	// The last scenario is kept to compare with the next one: a changed scenario deletes the story save.
	public const bool IsCompareStoryJSon = true;
	#endregion

	#region Story
	// The debug rewind keeps a copy of each row read; off in the release.
	public const bool IsDebugRewind = false;
	#endregion
}
