/*
 * Acts as the game's persistent hub. Awake finds or adds the helper components, restores saved
 * user, volume and story settings from PlayerPrefs, and keeps the object alive across scene loads.
 * Every scene change passes through MoveSceneDraw, MoveScene and the loading coroutines, which
 * show the loading overlay, wait briefly and load the mapped scene asynchronously. Before entering
 * the top page or story map they first ask the server for the latest resource id. A list of swap
 * data serves as a back stack for MovePrevScene. Static parsers copy server JSON into GameInfo, a
 * string-keyed registry forwards events through SendMessage, and pause handling schedules or
 * clears local pushes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using UnityEngine;

public class csGameManager : SingletonMonoBehaviour<csGameManager> {

    /// <summary>
    /// Mirror of IsTouchDisable, rewritten by Update every frame; it is serialized so the current
    /// value shows in the Inspector, and any value typed there is overwritten on the next frame.
    /// </summary>
    [SerializeField]
    private bool _isTouchDisable;

    /// <summary>
    /// Loading overlay found in Awake through the object tagged Loading; most overlay calls check
    /// it for null, but DrawLoadingShowImage and DrawLoadingMessage require it to be set.
    /// </summary>
    private csLoading _loading;

	/// <summary>
	/// Set together with RemotePushMessage by SendRemotePushLaunchCountToServer.
	/// </summary>
	public bool IsThisLaunchedByRemotePush = false;
	public string RemotePushMessage = null;

    [SerializeField]
    private GameObject _swapComponent;

	/// <summary>
	/// Awake forces this to false unless C.isDEBUGMODE holds, so an Inspector value of true cannot
	/// turn on the debug overlay by itself; the hide button in OnGUI also clears it.
	/// </summary>
	public bool bDebugMode = true;
	public string testUsetID = "10000028";
    /// <summary>
    /// When set, MoveSceneHome goes to the TEST_MOCK scene instead of the story map, ahead of any
    /// project check.
    /// </summary>
    public bool bMockMode = false;
    public bool bCheckResourceMode = false;

    [HideInInspector]
    public SceneState eSceneState = SceneState.NONE;
    /// <summary>
    /// Scene-state to scene-name table, filled only in Start by InitDic; until then sceneName
    /// returns an empty string and the loading coroutines throw on lookup.
    /// </summary>
    private Dictionary<SceneState, string> _sceneNames = new Dictionary<SceneState, string>();

    private csGameInfo _gameInfo;
    private csNetManager _netmanager;
    [SerializeField]
    private csStringManager _stringManager;
    private csLocalStringParser _localString;
    [SerializeField]
    private csSoundManager _soundManager;
    private csTutorialManager _tutorialManager;

    /// <summary>
    /// Data handed to the scene being entered; MoveScene, MoveSceneNoStack and MovePrevScene set it
    /// before the move starts, and CheckSwapData reads it back by exact type.
    /// </summary>
    [HideInInspector]
    public csSceneSwapData SwapData = null;

    /// <summary>
    /// Back stack of swap data with the newest entry last: MoveScene(state, data) pushes,
    /// MovePrevScene reads and removes the last entry, and MoveSceneNoStack empties it.
    /// </summary>
    private List<csSceneSwapData> _viewStaks = new List<csSceneSwapData>();
    
    private csBuyCoin2 _buyCoin;
    /// <summary>
    /// Registry of (key, target object, message name) triples kept by registEvent and removeEvent
    /// and walked by sendRegistedEvent; registEvent refuses a triple that is already present.
    /// </summary>
    private List<EventFuncInfo> _eventFuncList = new List<EventFuncInfo>();
    /// <summary>
    /// Minimum gap, in seconds of Time.time, between two accepted calls to checkEnableButtonAction;
    /// _checkTouchTime holds the time of the last accepted call, with 0 meaning none yet.
    /// </summary>
    private float _checkIntervalTime = 0.2f;
    private float _checkTouchTime = 0f;
    private string _advertisersID;

    /// <summary>
    /// Timestamp from csAssistFunc.ConvertToUnixTimestamp taken at the last pause; 0 means unset,
    /// and OnApplicationPause seeds it on its first call.
    /// </summary>
    private double _fApplicationOnPauseTime = 0;
    /// <summary>
    /// Static, so once jsoParsingUserStatus has set it, it stays set for later instances too; until
    /// then setLoadlPush returns at once and pause or resume neither schedules nor clears local
    /// pushes.
    /// </summary>
    private static bool _isHaveNextHpDateTime = false;

	//==================================================== TEST
	public static string STR_TEST_STATUS = string.Empty;
	//==================================================== TEST

	#region Debug Information
	private DebugStatus debugStatus = DebugStatus.None;
    /// <summary>
    /// Key/value lines shown by the Log panel of OnGUI and exposed through DebugLogs so other code
    /// can fill them.
    /// </summary>
    private Dictionary<string, string> debugLogs = new Dictionary<string, string>();
	#endregion

    /// <summary>
    /// True while a tutorial is loading, otherwise whatever the loading overlay reports, and false
    /// when no overlay was found; Update reads it once per frame to switch input on every NGUI
    /// camera.
    /// </summary>
    public bool IsTouchDisable
    {
        get
        {
            if (csTutorial.IsLoadingTutorial)
                return true;
            if (_loading == null)
                return false;
            return _loading.IsTouchDisable;
        }
    }

    /// <summary>
    /// Returns false when the overlay is missing, after logging it, so callers cannot tell a
    /// missing overlay from an idle one.
    /// </summary>
    public bool IsLoading
    {
        get
        {
            if (_loading == null)
            {
                UnityEngine.Debug.Log("LOADING NULL");
                return false;
            }
            return _loading.IsLoading;
        }
    }

    public GameObject SwapComponent
    {
        get { return _swapComponent; }
    }

    #region Component

    public csGameInfo GameInfo
    {
        get { return _gameInfo; }
    }

    public csNetManager NetMgr
    {
        get { return _netmanager; }
    }

    public csStringManager StrMgr
    {
        get { return _stringManager; }
    }

    public csSoundManager SoundMgr
    {
        get { return _soundManager; }
    }

    public csTutorialManager TutorialMgr
    {
        get { return _tutorialManager; }
    }

    public csBuyCoin2 BuyCoin
    {
        get { return _buyCoin; }
    }
    #endregion

    public string advertisersId
    {
        get { return _advertisersID; }
    }


    /// <summary>
    /// Order matters: the components must be in place before LoadUserData, LoadSettingData and
    /// LoadStorySettingData write into GameInfo, and base.Awake runs only after that data is
    /// loaded.
    /// </summary>
    protected override void Awake()
    {
        // A build without C.isDEBUGMODE starts with debug mode off, whatever the Inspector holds;
        // LoadUserData below already sees the settled value.
        if (!C.isDEBUGMODE)
            bDebugMode = false;

        // Requires an object tagged Loading in the starting scene; the overlay component is
        // reached through csLoading.GetLoading on that object.
        GameObject loadingObj = GameObject.FindGameObjectWithTag("Loading");
        _loading = csLoading.GetLoading(loadingObj).GetComponent<csLoading>();

        // The coin purchase helper lives on its own child object, so it is carried along when this
        // object survives scene loads.
        GameObject buyCoinObj = new GameObject("buycoin");
        buyCoinObj.transform.parent = this.transform;
        _buyCoin = buyCoinObj.AddComponent<csBuyCoin2>();

        // csGameInfo, csNetManager and csSoundManager must already sit on this object when the
        // fields are unset, while the local string parser and tutorial manager are added here.
        if (_gameInfo == null)
            _gameInfo = GetComponent<csGameInfo>();

        if (_netmanager == null)
            _netmanager = GetComponent<csNetManager>();

        if (_soundManager == null)
            _soundManager = GetComponent<csSoundManager>();

        if (_localString == null)
            _localString = gameObject.AddComponent<csLocalStringParser>();

        if (_tutorialManager == null)
            _tutorialManager = gameObject.AddComponent<csTutorialManager>();

        Input.multiTouchEnabled = false;

        LoadUserData();
        LoadSettingData();
        LoadStorySettingData();

        base.Awake();

        // Keeps this manager alive across the LoadLevelAsync calls below, so the scene table, back
        // stack and event registry last the whole session.
        DontDestroyOnLoad(this);

        // Starts from the value GetUniqueID gives; setAdvertisersId can replace it later.
        _advertisersID = GetUniqueID.GetAdvertisersID(null, null);

        csWebView.setEventClose(this);
        GAManager.startApp();

		csLocalPushManager.InitManager();
		RemotePushManager.InitManager();
	}

    /// <summary>
    /// Drops the scene table and back stack; code that touches them after destruction meets null.
    /// </summary>
    void OnDestroy()
    {
        if (_viewStaks != null)
        {
            _viewStaks.Clear();
            _viewStaks = null;
        }
        if (_sceneNames != null)
        {
            _sceneNames.Clear();
            _sceneNames = null;
        }
    }

    /// <summary>
    /// Scene names and the cache folder become ready only here, after Awake; InitDic must run just
    /// once per instance, since Dictionary.Add throws ArgumentException on a repeated key.
    /// </summary>
    void Start()
    {
        InitDefineInfo();
        InitDic();
        InitCacheFolder();
    }

    private void InitDefineInfo()
    {
    }

    private void InitDic()
    {
        // Each state maps to one scene name, and states left out, such as NONE, cannot be loaded
        // by the coroutines below; a new SceneState needs its own line here.
        _sceneNames.Add(SceneState.LANNELIA, "01Lannelia");
        _sceneNames.Add(SceneState.OPENING, "Opening");
        _sceneNames.Add(SceneState.LOGIN, "Login");
        _sceneNames.Add(SceneState.TITLE, "Title");
        _sceneNames.Add(SceneState.TOPPAGE, "Toppage");
        _sceneNames.Add(SceneState.REGIST, "Regist");
        _sceneNames.Add(SceneState.RESOURCE_DOWNLOAD, "ResourcesDownload");
        _sceneNames.Add(SceneState.LOAD_STORY, "LoadStory");
        _sceneNames.Add(SceneState.READY_STORY, "ReadyStory");
        _sceneNames.Add(SceneState.STORY, "Story");
        _sceneNames.Add(SceneState.STORY_RESULT, "StoryResult");
        _sceneNames.Add(SceneState.STORY_MAP, "StoryMap");
        _sceneNames.Add(SceneState.SIDE_STORY_MAP, "AnotherStory");
        _sceneNames.Add(SceneState.HELP, "Help");
        _sceneNames.Add(SceneState.STAFF_ROLL, "StaffRoll");

        _sceneNames.Add(SceneState.SHOP, "Shop");
        _sceneNames.Add(SceneState.GACHA, "Gacha");
        _sceneNames.Add(SceneState.MISSION, "Mission");
        _sceneNames.Add(SceneState.TEST_SOUND, "testSound");
        _sceneNames.Add(SceneState.TEST_3DRoom, "test3DRoom");
        _sceneNames.Add(SceneState.TEST_SS, "testSS");
        _sceneNames.Add(SceneState.TEST_DOUBT_ANIMATION, "testDoubtAnimation");
        _sceneNames.Add(SceneState.TEST_Light, "testAnimation");
        _sceneNames.Add(SceneState.TEST_BLUR_STORY, "testStoryBlur");
        _sceneNames.Add(SceneState.TEST_BLUR_STORY2, "testStoryBlur2");
        _sceneNames.Add(SceneState.TEST_STORY_POSTEST_MOVE, "testStoryPosTestMove");
        _sceneNames.Add(SceneState.TEST_DATAUPDATE, "testDataUpdate");
        _sceneNames.Add(SceneState.TEST_MOCK, "MockToppage");
        _sceneNames.Add(SceneState.TEST_DEPTH2, "testDepth2");

		// In any debug build the analytics category gets a -Debug suffix, so test sessions are
		// counted apart from release ones.
		if (bDebugMode || C.isDEBUGMODE)
			GAManager.SendEvent("GameSystem-Debug", "StartGame", null);
		else
			GAManager.SendEvent("GameSystem", "StartGame", null);
    }

    /// <summary>
    /// Returns an empty string for unmapped states, unlike the indexer used by the loading
    /// coroutines, which throws.
    /// </summary>
    public string sceneName(SceneState sceneState)
    {
        if (_sceneNames.ContainsKey(sceneState))
            return _sceneNames[sceneState];
        return string.Empty;
    }

    /// <summary>
    /// Empties the temp folder at every start: an existing folder is deleted with its contents and
    /// created again, so nothing in it outlives one launch.
    /// </summary>
    private void InitCacheFolder()
    {
        if (Directory.Exists(C.GetTempFolderPath()) == false)
        {
            Directory.CreateDirectory(C.GetTempFolderPath());
        }
        else
        {
            csAssistFunc.DeleteDirectory(C.GetTempFolderPath());
            System.IO.Directory.CreateDirectory(C.GetTempFolderPath());
        }
    }

    /// <summary>
    /// All four input kinds of each NGUI camera are switched together, so while the overlay or a
    /// tutorial load blocks touch, mouse, keyboard and controller input are blocked as well.
    /// </summary>
    void Update()
    {
        bool isTouchDisable = IsTouchDisable;
        foreach (UICamera uicam in UICamera.list)
        {
            uicam.useMouse = !isTouchDisable;
            uicam.useTouch = !isTouchDisable;
            uicam.useKeyboard = !isTouchDisable;
            uicam.useController = !isTouchDisable;
        }
        _isTouchDisable = isTouchDisable;

        // Escape is read on Android and in the macOS editor, and only the MONEY project passes it
        // on, together with the current scene state.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyUp("escape"))
            {
                if (C.kPROJECT == C.PROJECT.MONEY)
                {
                    GameHandlerMoney.escapeAction(eSceneState);
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this with true on pause and false on resume. On resume it logs a comeback,
    /// restarts the login scene, and on other scenes starts a resource check once the pause lasted
    /// more than 86400 timestamp units and the scene is TOPPAGE or STORY_MAP.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Seeds the pause time on the first call, so a resume with no earlier pause measures from
        // now instead of from 0, which would always exceed the limit.
        if (_fApplicationOnPauseTime == 0)
        {
            _fApplicationOnPauseTime = csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow);
        }

        // Pushes are set or cleared before the pause time is stored; setLoadlPush does not read
        // that time.
        setLoadlPush(pauseStatus);

        if (pauseStatus)
        {
            _fApplicationOnPauseTime = csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow);
        }
        else
        {
            // NONE means no scene move has started yet, so no comeback is logged while the app is
            // still starting.
            if (eSceneState != SceneState.NONE)
            {
                csActiveLogManager manager = gameObject.GetComponent<csActiveLogManager>();
                if (manager == null)
                    manager = gameObject.AddComponent<csActiveLogManager>();

                manager.Send(csActiveLogManager.kACTIVE_TYPE_COMEBACK);
            }

			// On the login scene the resume restarts it through MoveSceneNoStack, which also
			// empties the back stack; DETECT2 and SUMATORI do this only when offline and no
			// csWebInquiry is present.
			if (eSceneState == SceneState.LOGIN)
			{
                if (C.kPROJECT == C.PROJECT.DETECT2)
                {
                    csWebInquiry webInquiry = UnityEngine.Object.FindObjectOfType<csWebInquiry>();
                    if (NetMgr.isConnect == false && webInquiry == null)
                    {
                        MoveSceneNoStack(SceneState.LOGIN, new csSceneSwapData(SceneState.NONE));
                    }
                }
                else if (C.kPROJECT == C.PROJECT.SUMATORI)
                {
                    csWebInquiry webInquiry = UnityEngine.Object.FindObjectOfType<csWebInquiry>();
                    if (NetMgr.isConnect == false && webInquiry == null)
                    {
                        MoveSceneNoStack(SceneState.LOGIN, new csSceneSwapData(SceneState.NONE));
                    }
                }
                else
                {
                    MoveSceneNoStack(SceneState.LOGIN, new csSceneSwapData(SceneState.NONE));
                }
			}
            else if (eSceneState != SceneState.NONE)
            {
				// Example: paused at 1000 and resumed at 90000 gives 89000, above 86400, so the
				// pause time is reset to now and, on the top page or story map, the server is
				// asked for the resource id.
				if (csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow) - _fApplicationOnPauseTime > 86400)
                {
                    MyDebug.Log("PLEASE CHECK RESOURCE now time = " + (Time.time - _fApplicationOnPauseTime));
                    // CHECK RESOURCE
					_fApplicationOnPauseTime = csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow);

                    // The reply handlers then load eSceneState, which is the scene already on
                    // screen, or offer the download when the id changed.
                    if (needCheckResources(eSceneState))
                        downloadCheckStart();
                }
            }
        }
    }

    /// <summary>
    /// Reschedules pushes on pause and clears them on resume, so notifications are only pending
    /// while the app is in the background; with pushes turned off in GameInfo it only clears.
    /// </summary>
    private void setLoadlPush(bool pauseStatus)
    {
        if (_isHaveNextHpDateTime == false)
            return;
        if (C.GM().GameInfo.Push == false)
        {
            ClearLocalPushes();
            return;
        }

        if (pauseStatus)
        {
            // DETECT2 and SUMATORI schedule one push per entry of the LocalPush list, each under
            // its own idx, and record those ids so ClearLocalPushes can cancel them one by one.
            if (C.kPROJECT == C.PROJECT.DETECT2 || C.kPROJECT == C.PROJECT.SUMATORI)
            {
                ClearLocalPushes();

                if (StrMgr.LocalPush != null)
                {
                    List<string> ids = new List<string>();
                    foreach (csLocalPushInfo info in StrMgr.LocalPush.getLocalPushInfoList())
                    {
                        string title = info.title;
                        string msg = info.message;
                        DateTime fireDate = info.FireDateTime();
                        int id = info.idx;

                        // An entry whose fire time equals UNIX_EPOCH is neither scheduled nor
                        // recorded.
                        if (fireDate != csLocalPushInfo.UNIX_EPOCH)
                        {
                            // The fire time is passed on as text in a fixed 24-hour pattern.
                            string date = fireDate.ToString("yyyy/MM/dd HH:mm:ss");
                            csLocalPushManager.SetLocalPush(title, msg, date, id, title);
                            ids.Add(info.idx.ToString());
                        }
                    }

                    SetLocalPushesSaveData(ids);
                }
            }
            else if (C.kPROJECT == C.PROJECT.MONEY || C.kPROJECT == C.PROJECT.DETECT)
            {
                // 기존 푸시 삭제.
                ClearLocalPushes();

                // MONEY and DETECT schedule a single HP recovery push; nothing is scheduled when
                // the next recovery time is missing or "0".
                string dateTime = GameInfo.StatusInfo.NextHPRecoveryDateTime;

                if (String.IsNullOrEmpty(dateTime) || dateTime.Equals("0"))
                    return;

                string addedDateTime = null;
                // Above 3 HP the next recovery time is used as it is; otherwise hours are added to
                // it, for example HP 1 gives (4 - 1) * 3 = 9 hours and HP 3 gives 3 hours.
                if (GameInfo.StatusInfo.HP > 3)
                    addedDateTime = dateTime;
                else
                {
                    int gapHour = (4 - GameInfo.StatusInfo.HP) * 3;   // 회복 될때까지 남은 시간.
                    addedDateTime = csTimeChecker.GetDateTimeAddHour(dateTime, gapHour);
                }
                if (!String.IsNullOrEmpty(addedDateTime))
                {
                    // The CM000086 string serves as both title and message.
                    string message = GetString("CM000086");
                    // 새로운 푸시 등록.
                    csLocalPushManager.SetLocalPush(message, message, addedDateTime);
                }
            }
            else if (C.kPROJECT == C.PROJECT.THIEF)
            {
            }
        }
        else
        {
            // Resuming removes every push scheduled on the pause before.
            ClearLocalPushes();
        }
    }

    /// <summary>
    /// Stores ids joined by colons, for example ids 3 and 7 become "3:7"; a null or empty list
    /// writes nothing.
    /// </summary>
    void SetLocalPushesSaveData(List<string> ids)
    {
        if (ids != null && 0 < ids.Count)
        {
            PlayerPrefs.SetString("SET_PUSHES", String.Join(":", ids.ToArray()));
        }
    }
    void DeleteLocalPushesSaveData()
    {
        PlayerPrefs.DeleteKey("SET_PUSHES");
    }
    /// <summary>
    /// Reverses SetLocalPushesSaveData, turning "3:7" back into ["3", "7"]; a missing or empty
    /// value gives null, not an empty list.
    /// </summary>
    List<string> LoadLocalPushesSaveData()
    {
        string val = PlayerPrefs.GetString("SET_PUSHES", string.Empty);
        if (!String.IsNullOrEmpty(val))
        {
            return new List<string>(val.Split(':'));
        }
        return null;
    }

    /// <summary>
    /// DETECT2 cancels only the ids recorded when its pushes were set and then deletes that record;
    /// every other project calls the parameterless csLocalPushManager.ClearLocalPush.
    /// </summary>
    private void ClearLocalPushes()
    {
        if (C.kPROJECT == C.PROJECT.DETECT2)
        {
            List<string> ids = LoadLocalPushesSaveData();

            if (ids != null)
            {
                foreach (string id in ids)
                {
                    // Empty pieces, such as those from a doubled colon, are skipped before
                    // csAssistFunc.ToInt.
                    if (!String.IsNullOrEmpty(id))
                    {
                        csLocalPushManager.ClearLocalPush(csAssistFunc.ToInt(id));
                    }
                }
            }

            DeleteLocalPushesSaveData();
        }
        else if (C.kPROJECT == C.PROJECT.MONEY || C.kPROJECT == C.PROJECT.DETECT)
        {
            csLocalPushManager.ClearLocalPush();
        }
        else
        {
            csLocalPushManager.ClearLocalPush();
        }
    }

    public Dictionary<string, string> DebugLogs
    {
        get { return debugLogs; }
    }
    
    /// <summary>
    /// Shows STR_TEST_STATUS as a green banner near the top of the screen; nothing is drawn while
    /// it is empty.
    /// </summary>
    void GUIStatusLabel()
    {
		if (string.IsNullOrEmpty(STR_TEST_STATUS))
			return;

		GUIStyle sty = new GUIStyle();
        GUIStyleState sty_state = new GUIStyleState();
		// GUI.backgroundColor is global GUI state, so it is saved here and restored after the
		// label to keep later controls untinted.
		Color OldBGColor = GUI.backgroundColor;

        sty.fontSize = 20;
		sty.alignment = TextAnchor.MiddleCenter;
        GUI.backgroundColor = new Color(0f, 0f, 0f, 0.5f);
        sty_state.background = Texture2D.whiteTexture;
        sty_state.textColor = Color.green;
        sty.normal = sty_state;

		GUI.Label(new Rect(100, 10, 700, 30), STR_TEST_STATUS, sty);
		
		GUI.backgroundColor = OldBGColor;
	}

    /// <summary>
    /// The server label comes from the first matching flag in the order QA, develop, debug,
    /// release. With debug mode on it draws a row of buttons along the bottom and, when selected,
    /// an info panel; otherwise it draws just the server label if C.isReleaseModeForDebug holds.
    /// </summary>
    void OnGUI()
    {
        string serverName = string.Empty;
        if (C.isQA_MODE)
        {
            serverName = "QA server";
        }
        else if(C.isDEVELOP_MODE)
        {
            serverName = "Develop server";
        }
        else if(C.isDEBUGMODE)
        {
            serverName = "Test server";
        }
        else
        {
            serverName = "Release server";
        }

		if (bDebugMode)
        {
            GUIStatusLabel();

			float width = Screen.width;
			float height = Screen.height;

			float startX = 0;
			float startY = 50;
			// Buttons are 70 wide and 50 high and step 70 to the right, so they sit edge to edge:
			// STATUS at x 0, log at 70, Rule at 140, up to hide at 420, each with its top at
			// screen height minus 50.
			float plusX = 70;
			float buttonWidth = 70;
			float buttonHeight = 50;
			
            if (GUI.Button(new Rect(startX, height - startY, buttonWidth, buttonHeight), "STATUS"))
			{
                // STATUS toggles between the user info panel and no panel.
                debugStatus = debugStatus == DebugStatus.UserInfo ? DebugStatus.None : DebugStatus.UserInfo;
            }
			startX += plusX;
			
            if (GUI.Button(new Rect(startX, height - startY, buttonWidth, buttonHeight), "log"))
			{
                csDebugPopup.ShowDebugLogPopup();
            }
			startX += plusX;
            // Rule toggles an overlay: a missing RuleOfThirds object is loaded from Prefabs/Common
            // and renamed to match, so the next press finds it by that name and destroys it.
            if (GUI.Button(new Rect(startX, height - startY, buttonWidth , buttonHeight), "Rule"))
			{
				string resName = "RuleOfThirds" ;
				GameObject ruleObj = GameObject.Find(resName);
				
				if( ruleObj == null )
				{
					ruleObj = csAssistFunc.LoadResObj(C.MAINROOT() , "Prefabs/Common/" + resName );
					ruleObj.name = resName ;
				}
				else
				{
					GameObject.Destroy(ruleObj);
				}
			}
			startX += plusX;

            if (GUI.Button(new Rect(startX, height - startY, buttonWidth, buttonHeight), "Review"))
			{
				string reviewUrl = C.GM().StrMgr.KeyItems.getReviewUrl() ;

				Application.OpenURL(reviewUrl);
            }
			startX += plusX;

            if (GUI.Button(new Rect(startX, height - startY, buttonWidth, buttonHeight), "popup"))
			{
				csPopup.showPopupLScrollOk("", "" , "asdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\nasdfzxcv\n" , null , null , null ) ;
            }
			startX += plusX;

            if (GUI.Button(new Rect(startX, height - startY, buttonWidth, buttonHeight), "push"))
			{
                // Schedules a test push five seconds ahead under push id 1, with the formatted
                // time as title, message and date.
                DateTime date = DateTime.Now.AddSeconds(5);
                string str = csTimeChecker.ConvertDateTimeToStr(date);

				csLocalPushManager.SetLocalPush(str, str, str, 1, str);
			}
			startX += plusX;

            // Turns debug mode off for this object, removing the buttons and panel until
            // bDebugMode is set again.
            if (GUI.Button(new Rect(startX, height - startY, buttonWidth, buttonHeight), "hide"))
			{
                bDebugMode = false;
            }
			startX += plusX;
			
            //==================================================== TEST

            switch (debugStatus)
            {
                case DebugStatus.UserInfo:
                    // Info lines grow upward: the first label's top is at height minus 80 and each
                    // next one 15 higher, so on a screen 1080 high they start at 1000, then 985,
                    // 970 and so on.
                    startY = 80;
                    //------------------------ SCENE
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "SCENE = " + Application.loadedLevelName);
                    //------------------------ DEBUGMODE
                    startY += 15;
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "DEBUGMODE = " + (bDebugMode ? "TRUE" : "FALSE"));
                    //------------------------ userid
                    startY += 15;
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "ID = " + GameInfo.UserInfo.UserID);
                    //------------------------ build version
					startY += 15;
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "buildV " + Extras.GetAppVersionCode());
                    //------------------------ app version
					startY += 15;
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "appV " + Extras.GetAppVersion());
                    //------------------------ server
					startY += 15;
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), serverName);
					startY += 15;
                    //------------------------ empty
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), string.Empty );
                    break;
                case DebugStatus.Log:
                    startY = 80;
                    //------------------------ Log
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "----- LOG -----");
                    // One line per debugLogs entry, stacked upward in the same way, with labels
                    // 960 wide so long values fit.
                    foreach (string key in debugLogs.Keys)
                    {
                        startY += 15;
                        //------------------------ string value
                        drawDebugLabel(new Rect(0, height - startY, 960, 30), string.Empty + key + " = " + debugLogs[key]);
                    }
                    startY += 15;
                    drawDebugLabel(new Rect(0, height - startY, 200, 30), "----- LOG -----");
                    break;
            }
            //==================================================== TEST
        }
        else if(C.isReleaseModeForDebug)
        {
			drawDebugLabel(new Rect(0, Screen.height - 30, 200, 30), serverName);
        }
    }

	/// <summary>
	/// Draws the text four times in black, each offset one pixel diagonally, then once in white on
	/// top, giving an outline that reads on any background; GUI.color is left white afterwards.
	/// </summary>
	void drawDebugLabel( Rect rect , string str )
	{
		GUI.color = Color.black;								GUI.Label(new Rect(rect.x - 1, rect.y - 1, rect.width, rect.height), str);
		GUI.Label(new Rect(rect.x - 1, rect.y + 1, rect.width, rect.height), str);
		GUI.Label(new Rect(rect.x + 1, rect.y - 1, rect.width, rect.height), str);
		GUI.Label(new Rect(rect.x + 1, rect.y + 1, rect.width, rect.height), str);

		GUI.color = Color.white;								GUI.Label(rect, str);
		
	}

    /// <summary>
    /// Background packets take a flat array of alternating names and values, here a single log
    /// entry, and no reply handlers are given.
    /// </summary>
    public void sendPurchargeLog(string message)
    {
        string[] strParam = { "log", message };
        NetMgr.SendBackgroundPacket(strParam, csNetManager.Url_Type.TestApiPurcharge, gameObject, null, null);
    }

    /// <summary>
    /// Same pattern as sendPurchargeLog, sending the message under the name tag to the tracking
    /// endpoint.
    /// </summary>
    public void sendMyAnalyticsLog(string message)
    {
        string[] strParam = { "tag", message };
        NetMgr.SendBackgroundPacket(strParam, csNetManager.Url_Type.TrackingDoTrack, gameObject, null, null);
    }

    /// <summary>
    /// Hands a received device token to sendPushAddUser, which starts the addUser request.
    /// </summary>
    public void _callbackPushAddUser(string deviceToken)
    {
        sendPushAddUser(deviceToken);
    }

    public void setAdvertisersId(string adid)
    {
        _advertisersID = adid;
    }

    /// <summary>
    /// Logs the value and closes the webview whatever value arrives.
    /// </summary>
    public void WebviewEvent(string val)
    {
        MyDebug.Log("WEB VIEW EVENT = " + val);
        switch (val)
        {
            case kWEB_EV_CLOSE:
                break;
        }

        csWebView.CloseWebview();
    }

    private const string kWEB_EV_CLOSE = "close";

    public void MoveTitleFromDataError(string errorMessage, int errorNumber)
    {
        string str = errorMessage + GetLocalString("CM000003").Replace("@d", errorNumber.ToString());
        csPopup.showPopupOK("", string.Empty, str, delegate (string key) { this.MoveSceneTitle(); }, delegate (string key) { this.MoveSceneTitle(); }, GetLocalString("ER000003"));
    }

    public void MoveSceneTitle()
    {
        MoveSceneNoStack(SceneState.OPENING, new csSceneSwapData());
    }

    /// <summary>
    /// Goes home without a back stack: mock mode wins over the project check, THIEF gives its swap
    /// data an extra value, and all others go to STORY_MAP with default data.
    /// </summary>
    public void MoveSceneHome()
    {
        if (bMockMode)
        {
            MoveSceneNoStack(SceneState.TEST_MOCK, new csSceneSwapData());
		}
		else if (C.kPROJECT == C.PROJECT.THIEF)
		{
			csSceneSwapData data = new csSceneSwapData(csGameManager.SceneState.STORY_MAP , 18);
            MoveSceneNoStack(SceneState.STORY_MAP, data);
        }
        else
        {
            MoveSceneNoStack(SceneState.STORY_MAP, new csSceneSwapData());
		}
    }

    public void MoveSceneTop()
    {
        MoveSceneNoStack(SceneState.TOPPAGE, new csSceneSwapData());
    }

    /// <summary>
    /// Set by MoveScene when a load starts and cleared at the end of LoadLevelAsyncProc or in
    /// evMoveResourceDownload; while it is set, further MoveScene calls are dropped.
    /// </summary>
    bool b_bSceneMoving = false;

    public bool _bSceneMoving
    {
        get { return b_bSceneMoving; }
        set { b_bSceneMoving = value; }
    }

    /// <summary>
    /// Second stage of a move, reached 0.1 seconds after MoveSceneDraw. While another move runs,
    /// the request is dropped and the overlay MoveSceneDraw just showed is hidden again, with the
    /// same per-project exceptions, so these lists must stay in step.
    /// </summary>
    public void MoveScene(SceneState state)
    {
        if (_bSceneMoving)
        {
            // IGNORE MOVE SCENE
            // LOGIN 화면에서 계속 접속 시도 할때 이상해지는 현상 조치
            if (C.kPROJECT == C.PROJECT.THIEF)
            {
                if (state != SceneState.LOGIN && state != SceneState.OPENING)
                    StopLoading();
            }
            else if (C.kPROJECT == C.PROJECT.MONEY)
            {
                if (state != SceneState.STORY && state != SceneState.LOGIN && state != SceneState.OPENING)
                    StopLoading();
            }
            else if (C.kPROJECT == C.PROJECT.DETECT)
            {
                if (state != SceneState.LOGIN && state != SceneState.OPENING)
                    StopLoading();
            }
            else if (C.kPROJECT == C.PROJECT.DETECT2)
            {
                if (state != SceneState.LOGIN && state != SceneState.OPENING)
                    StopLoading();
            }
            else if (C.kPROJECT == C.PROJECT.SUMATORI)
            {
                if (state != SceneState.LOGIN && state != SceneState.OPENING)
                    StopLoading();
            }
            else
            {
                StopLoading();
            }
            return;
        }

        _bSceneMoving = true;

        // Leaving the login scene, judged by the state before it is overwritten below, logs an
        // initial activity.
        if (eSceneState == SceneState.LOGIN)
        {
            csActiveLogManager manager = gameObject.GetComponent<csActiveLogManager>();
            if (manager == null)
                manager = gameObject.AddComponent<csActiveLogManager>();

            manager.Send(csActiveLogManager.kACTIVE_TYPE_INITIAL);
        }

        // eSceneState becomes the target before loading, so the resource-check handlers know which
        // scene to load.
        eSceneState = state;

        StartCoroutine(LoadLevelWithProgress(state));
    }

    /// <summary>
    /// First stage of every move: shows the overlay except on states each project leaves bare
    /// (LOGIN and OPENING, plus STORY for MONEY), then hands over after a delay. The same
    /// exceptions decide where MoveScene and LoadLevelAsyncProc hide it.
    /// </summary>
    private void MoveSceneDraw(SceneState state)
    {
        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
				DrawLoading();
		}
        else if (C.kPROJECT == C.PROJECT.MONEY)
        {
            if (state != SceneState.STORY && state != SceneState.LOGIN && state != SceneState.OPENING)
				DrawLoading();
        }
        else if (C.kPROJECT == C.PROJECT.DETECT)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                DrawLoading();
        }
        else if (C.kPROJECT == C.PROJECT.DETECT2)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                DrawLoading();
        }
        else if (C.kPROJECT == C.PROJECT.SUMATORI)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                DrawLoading();
        }
        else
        {
			DrawLoading();
		}

        StartCoroutine(delayMoveScene(state));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so MoveScene runs 0.1 seconds later, not in the same
    /// frame, and with Time.timeScale at 0 the move waits until it is raised.
    /// </summary>
    IEnumerator delayMoveScene(SceneState state)
    {
        yield return new WaitForSeconds(0.1f);
        MoveScene(state);
    }

    /// <summary>
    /// Pushes the data on the back stack and makes it current before starting the move, so a later
    /// MovePrevScene can return through this entry's PrevScene.
    /// </summary>
    public void MoveScene(SceneState state, csSceneSwapData data)
    {
        if (C.IsShowSceneStackDebugLog)
            MyDebug.Log("Add Stack data is = " + data.GetType() + "prevscene = " + data.PrevScene + ", nextscene = " + state + ", init = " + data.SceneInitType + ", preinit" + data.ScenePrevInitType);

        _viewStaks.Add(data);
        SwapData = data;
        MoveSceneDraw(state);

        if (C.IsShowSceneStackDebugLog)
        {
            MyDebug.Log("this._viewStaks = " + _viewStaks);
            MyDebug.Log("this._viewStaks count = " + _viewStaks.Count);
        }
    }

    /// <summary>
    /// Empties the back stack first, so MovePrevScene from the new scene falls back to STORY_MAP.
    /// </summary>
    public void MoveSceneNoStack(SceneState state, csSceneSwapData data)
    {
        if (C.IsShowSceneStackDebugLog)
            MyDebug.Log("NO stack move to " + state);

        ClearSceneStack();
        SwapData = data;
        MoveSceneDraw(state);
    }

    public void MovePrevScene()
    {
        MovePrevScene(null);
    }

    /// <summary>
    /// Returns to the scene recorded in the top stack entry. Without an argument the entry itself
    /// is reused after restoring its init type; with data, that data takes the entry's init types.
    /// A PrevInitSwapData on the result replaces it, and a PrevScene of NONE leads to STORY_MAP.
    /// </summary>
    public void MovePrevScene(csSceneSwapData data)
    {   
        // With an empty stack the move to STORY_MAP goes through MoveScene, which pushes the new
        // NONE entry.
        if (_viewStaks.Count == 0)
        {
            if (C.IsShowSceneStackDebugLog)
                MyDebug.Log("MOVE MYROOM BECAUSE NO HAVE STACK");
            SwapData = new csSceneSwapData(SceneState.NONE);
            MoveScene(SceneState.STORY_MAP, SwapData);
        }
        else
        {
            int index = _viewStaks.Count - 1;
            if (data == null)
            {
                SwapData = _viewStaks[index];
                SwapData.OverWriteInitTypeFromPrevInitType();
            }
            else
            {
                SwapData = data;

                csSceneSwapData preSwapData = _viewStaks[index];
                SwapData.OverWriteInitTypeFromSwapData(preSwapData);
            }

            if (SwapData.PrevInitSwapData != null)
                SwapData = SwapData.PrevInitSwapData;

            // In this branch the top entry stays on the stack and MoveScene pushes the new NONE
            // entry above it.
            if (SwapData.PrevScene == SceneState.NONE)
            {
                if (C.IsShowSceneStackDebugLog)
                    MyDebug.Log("MOVE MYROOM BECUASE PREV STACK IS NONE");
                SwapData = new csSceneSwapData(SceneState.NONE);
                MoveScene(SceneState.STORY_MAP, SwapData);
            }
            else
            {
                if (C.IsShowSceneStackDebugLog)
                    MyDebug.Log("Move Prev Scene to = " + SwapData.PrevScene);

                // The entry is removed right after the move is requested; since MoveSceneDraw only
                // starts the move after its delay, the removal is done before the load begins.
                MoveSceneDraw(SwapData.PrevScene);
                _viewStaks.RemoveAt(index);
            }
        }
    }

    public void ClearSceneStack()
    {
        if (C.IsShowSceneStackDebugLog)
            MyDebug.Log("CLEAR STACKCLEAR STACKCLEAR STACKCLEAR STACKCLEAR STACK");
        _viewStaks.Clear();
    }

	/// <summary>
	/// Only TOPPAGE and STORY_MAP trigger the server resource check; every other state loads
	/// directly.
	/// </summary>
	bool needCheckResources(SceneState state)
	{
		bool ret = false;

		switch( state )
		{
		case SceneState.TOPPAGE:
		case SceneState.STORY_MAP:
			ret = true;
			break;
		}

		return ret;
	}

    /// <summary>
    /// Both buttons of the resource-changed popup end here. It clears the moving flag the
    /// interrupted move left set, without which MoveScene would drop this request, and goes to
    /// LOGIN with STORY_MAP as the previous scene.
    /// </summary>
    void evMoveResourceDownload(string key)
    {
        _bSceneMoving = false;
        MoveSceneNoStack(SceneState.LOGIN, new csSceneSwapData(csGameManager.SceneState.STORY_MAP));
    }

    /// <summary>
    /// The check ends asynchronously in receiveData or receiveDataError, which decide whether to
    /// load eSceneState.
    /// </summary>
    void downloadCheckStart()
    {
        sendLastResId();
    }

    #region LOAD LEVEL
    /// <summary>
    /// Final stage of a move: waits 0.3 seconds, then frame by frame until
    /// ResourcesLoadFromLocal.CheckLoading is false, reports the move to analytics, loads the
    /// scene, informs the sound manager, hides the overlay where it was shown, frees unused assets,
    /// collects garbage, and only then clears the moving flag.
    /// </summary>
    private IEnumerator LoadLevelAsyncProc(SceneState state)
    {
        yield return new WaitForSeconds(0.3f);
        while (ResourcesLoadFromLocal.CheckLoading())
        {
            yield return null;
        }

        if (bDebugMode || C.isDEBUGMODE)
        {
            GAManager.SendEvent("GameSystem-Debug", "MoveScene", state.ToString());
            GAManager.sendScreen("DEBUG MoveScene - " + state.ToString());
        }
        else
        {
            GAManager.SendEvent("GameSystem", "MoveScene", state.ToString());
            GAManager.sendScreen("MoveScene - " + state.ToString());
        }

        string sceneId = null;

        if (state == SceneState.STORY) {
            sceneId = GameInfo.CurrentStoryInfo.SceMasterId;
        }

        // The state must be mapped in _sceneNames, filled in Start. The indexer throws
        // KeyNotFoundException for an unmapped state such as NONE.
        string scene = _sceneNames[state];
        AsyncOperation async = Application.LoadLevelAsync(scene);

        yield return async;
        
        // Passes eSceneState, which MoveScene set to this state before loading began.
        _soundManager.changeScene(eSceneState);
        
        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                StopLoading();
        }
        else if (C.kPROJECT == C.PROJECT.MONEY)
        {
            if (state != SceneState.STORY && state != SceneState.LOGIN && state != SceneState.OPENING)
                StopLoading();
        }
        else if (C.kPROJECT == C.PROJECT.DETECT)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                StopLoading();
        }
        else if (C.kPROJECT == C.PROJECT.DETECT2)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                StopLoading();
        }
        else if (C.kPROJECT == C.PROJECT.SUMATORI)
        {
            if (state != SceneState.LOGIN && state != SceneState.OPENING)
                StopLoading();
        }
        else
        {
            StopLoading();
        }

        // Runs once the new scene is in place, when assets of the old scene are no longer
        // referenced by it.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        // Because the flag is cleared only here, any MoveScene call during the whole load, the
        // waits above included, is dropped.
        _bSceneMoving = false;
    }

    /// <summary>
    /// Used by the resource-check handlers: waits one frame, then starts the final stage for the
    /// given state.
    /// </summary>
    private IEnumerator LoadLevelWithoutCheck(SceneState state)
    {
        yield return null;

        string scene = _sceneNames[state];

        if (!String.IsNullOrEmpty(scene))
        {
            StartCoroutine(LoadLevelAsyncProc(state));
        }
    }

    /// <summary>
    /// Started by MoveScene; after one frame it either asks the server for the resource id, for
    /// TOPPAGE and STORY_MAP, or goes straight to LoadLevelAsyncProc.
    /// </summary>
    private IEnumerator LoadLevelWithProgress(SceneState state)
    {
        yield return null;
        if (C.IsShowGMProcessDebugLog)
            MyDebug.Log("LoadLevelWithProgress = " + state);

        string scene = _sceneNames[state];
        if (!String.IsNullOrEmpty(scene))
        {
            if (needCheckResources(state))
            {
                downloadCheckStart();
            }
            else
            {
                StartCoroutine(LoadLevelAsyncProc(state));
            }
        }
    }
    #endregion

    public void DrawLoadingShowImage(bool isShow)
    {
        _loading.showLoadingPanel(isShow);
    }

    public void DrawLoading()
    {
        if (_loading == null)
        {
            return;
        }
        _loading.DrawLoading();
    }

    /// <summary>
    /// Changes the overlay text only while the overlay is showing; otherwise the string is ignored.
    /// </summary>
    public void DrawLoadingMessage(string str)
    {
        if (_loading.IsLoading)
        {
            _loading.setString(str);
        }
    }

    /// <summary>
    /// Does nothing when no overlay was found.
    /// </summary>
    public void StopLoading()
    {
        if (_loading != null)
            _loading.StopLoading();
    }

    /// <summary>
    /// Matches the exact runtime type, so swap data of a subclass of T gives null, as does a
    /// missing SwapData.
    /// </summary>
    public T CheckSwapData<T>() where T : class
    {
        if (SwapData != null && SwapData.GetType() == typeof(T))
            return SwapData as T;
        return null;
    }

    /// <summary>
    /// Destroys the string manager's whole object; afterwards isLoadCheck and isXmlFileCheck report
    /// false and GetString fails until loadStrings creates a new one.
    /// </summary>
    public void resetString()
    {
        if (_stringManager == null)
            return;

        Destroy(_stringManager.gameObject);
        _stringManager = null;
    }

    public bool isLoadCheck()
    {
        if (_stringManager == null)
            return false;

        return _stringManager.checkLoad();
    }

    public bool isXmlFileCheck()
    {
        if (_stringManager == null)
            return false;

        return _stringManager.checkFile();
    }

    /// <summary>
    /// Creates the string manager on a new child object named Strings only when none exists, so
    /// repeated calls keep the first one.
    /// </summary>
    public void loadStrings()
    {
        if (_stringManager == null)
        {
            GameObject stringsObj = new GameObject("Strings");
            stringsObj.transform.parent = this.transform;
            _stringManager = stringsObj.AddComponent<csStringManager>();
        }
    }

    /// <summary>
    /// Static shortcut through the singleton instance; it needs the string manager in place, so
    /// between resetString and loadStrings it throws NullReferenceException.
    /// </summary>
    public static string GetString(string str)
    {
        csGameManager GM = csGameManager.getInstance;
        return GM._stringManager.GetStringFromXML(str);
    }

    public string GetLocalStringFromXML(string str)
    {
        return _localString.getString(str);
    }

    /// <summary>
    /// Reads from the csLocalStringParser added in Awake, which is separate from the XML string
    /// manager used by GetString.
    /// </summary>
    public static string GetLocalString(string str)
    {
        csGameManager GM = csGameManager.getInstance;
        return GM.GetLocalStringFromXML(str);
    }

    /// <summary>
    /// Reads the BGM and sound-effect volumes under keys passed through csAssistFunc.EncriptString;
    /// each missing key defaults to 0.5, and if either was missing both are written back so later
    /// launches find them.
    /// </summary>
    public void LoadSettingData()
    {
        bool isSetKey = true;
        string keyName = string.Empty;

		keyName = csAssistFunc.EncriptString("kuserkeysettingbgm");
        if (PlayerPrefs.HasKey(keyName))
        {
            float bgm = PlayerPrefs.GetFloat(keyName);
            _gameInfo.Bgm = bgm;
        }
        else
        {
            isSetKey = false;
            _gameInfo.Bgm = 0.5f;
        }

		keyName = csAssistFunc.EncriptString("kuserkeysettingse");
        if (PlayerPrefs.HasKey(keyName))
        {
            float se = PlayerPrefs.GetFloat(keyName);
            _gameInfo.Se = se;
        }
        else
        {
            isSetKey = false;
            _gameInfo.Se = 0.5f;
        }
        // NGUI's global sound volume follows the effect volume, not the BGM.
        NGUITools.soundVolume = _gameInfo.Se;

        // Skip mode is turned off on every launch and is not stored.
        GameInfo.SkipON = false;

        if (isSetKey == false)
        {
            SaveSettingData(_gameInfo.Bgm, _gameInfo.Se);
        }
    }

    /// <summary>
    /// Writes both volumes and saves at once, then updates GameInfo and NGUI's volume, so callers
    /// need not set them separately.
    /// </summary>
    public void SaveSettingData(float bgm, float se)
    {
        string keyName = string.Empty;
        keyName = csAssistFunc.EncriptString("kuserkeysettingbgm");
        PlayerPrefs.SetFloat(keyName, bgm);

        keyName = csAssistFunc.EncriptString("kuserkeysettingse");
        PlayerPrefs.SetFloat(keyName, se);

        PlayerPrefs.Save();

        GameInfo.Bgm = bgm;
        GameInfo.Se = se;
        NGUITools.soundVolume = _gameInfo.Se;
    }

    /// <summary>
    /// Flags are stored as ints and any non-zero value reads as true; the defaults are vibration
    /// on, fast play off and auto play on.
    /// </summary>
    public void LoadStorySettingData()
    {
        bool isSetKey = true;
        string keyName = string.Empty;

        keyName = csAssistFunc.EncriptString("kuserkeysettingvibe");
        if (PlayerPrefs.HasKey(keyName))
        {
			int VibeInt = PlayerPrefs.GetInt(keyName);
			_gameInfo.Vibe = (VibeInt == 0) ? false : true;
        }
        else
        {
            isSetKey = false;
            _gameInfo.Vibe = true;
        }
        
        keyName = csAssistFunc.EncriptString("kuserkeysettingplayspeed");
        if (PlayerPrefs.HasKey(keyName))
        {
			int playSpeed = PlayerPrefs.GetInt(keyName);
			_gameInfo.PlaySpeed = (playSpeed == 0) ? false : true;
        }
        else
        {
            isSetKey = false;
			_gameInfo.PlaySpeed = false;
        }
        
        keyName = csAssistFunc.EncriptString("kuserkeysettingautoplay");
        if (PlayerPrefs.HasKey(keyName))
        {
			int autoPlay = PlayerPrefs.GetInt(keyName);
			_gameInfo.AutoPlay = (autoPlay == 0) ? false : true;
        }
        else
        {
            isSetKey = false;
            _gameInfo.AutoPlay = true;
        }

        // This save relies on the autoplay key: the defaults were just copied into GameInfo, so
        // the equality test in SaveStorySettingData holds and only a missing autoplay key lets the
        // write through.
        if (isSetKey == false)
        {
            SaveStorySettingData(_gameInfo.Vibe, _gameInfo.PlaySpeed, _gameInfo.AutoPlay);
        }
    }

    public void SaveStorySettingData(bool isVibe, bool isPlaySpeedFast, bool isAutoPlay)
    {
		// Returns without writing when all three values equal the current ones and are stored.
		if (_gameInfo.Vibe == isVibe && _gameInfo.PlaySpeed == isPlaySpeedFast && _gameInfo.AutoPlay == isAutoPlay && PlayerPrefs.HasKey(csAssistFunc.EncriptString("kuserkeysettingautoplay")))
			return;

        string keyName = string.Empty;

        keyName = csAssistFunc.EncriptString("kuserkeysettingvibe");
        PlayerPrefs.SetInt(keyName, isVibe == false ? 0 : 1);

        keyName = csAssistFunc.EncriptString("kuserkeysettingplayspeed");
        PlayerPrefs.SetInt(keyName, isPlaySpeedFast == false ? 0 : 1);

        keyName = csAssistFunc.EncriptString("kuserkeysettingautoplay");
        PlayerPrefs.SetInt(keyName, isAutoPlay == false ? 0 : 1);

        PlayerPrefs.Save();

        _gameInfo.Vibe = isVibe;
        _gameInfo.PlaySpeed = isPlaySpeedFast;
        _gameInfo.AutoPlay = isAutoPlay;
    }

    /// <summary>
    /// User id and password are stored after csAssistFunc.EncriptString and read back through
    /// DecriptString; the value under the login-id key is stored as given and loaded into NickName.
    /// </summary>
    public void LoadUserData()
    {
        string keyName = csAssistFunc.EncriptString("USERDATA_USERID");
        string str = PlayerPrefs.GetString(keyName);
        GameInfo.UserInfo.UserID = csAssistFunc.DecriptString(str);

        keyName = csAssistFunc.EncriptString("USERDATA_LOGINID");
        str = PlayerPrefs.GetString(keyName);
        GameInfo.UserInfo.NickName = str;

        keyName = csAssistFunc.EncriptString("USERDATA_LOGINPW");
        str = PlayerPrefs.GetString(keyName);
        GameInfo.UserInfo.LoginPW = csAssistFunc.DecriptString(str);

		// Debug mode was settled in Awake before this call; with it on and no stored user id, all
		// three fields are set to empty strings.
		if (bDebugMode && string.IsNullOrEmpty(GameInfo.UserInfo.UserID))
		{
			GameInfo.UserInfo.UserID = string.Empty;
			GameInfo.UserInfo.NickName = string.Empty;
			GameInfo.UserInfo.LoginPW = string.Empty;
		}
    }
    
    /// <summary>
    /// Mirror of LoadUserData: loginid is stored as given, the other two through EncriptString, and
    /// everything is flushed with PlayerPrefs.Save.
    /// </summary>
    public void SaveUserData(string userid, string loginid, string loginpw)
    {
        string keyName = csAssistFunc.EncriptString("USERDATA_USERID");
        string datastr = csAssistFunc.EncriptString(userid);
        PlayerPrefs.SetString(keyName, datastr);

        keyName = csAssistFunc.EncriptString("USERDATA_LOGINID");
        datastr = loginid;
        PlayerPrefs.SetString(keyName, datastr);

        keyName = csAssistFunc.EncriptString("USERDATA_LOGINPW");
        datastr = csAssistFunc.EncriptString(loginpw);
        PlayerPrefs.SetString(keyName, datastr);

        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Resets GameInfo and writes empty values under all three keys instead of deleting them.
    /// </summary>
    public void ClearUserData()
    {
        GameInfo.ClearGameInfo();

        SaveUserData(string.Empty, string.Empty, string.Empty);
    }

    public void resetMyItem()
    {
    }

    public void setMyItem(string getItemId, int cnt)
    {
    }

    public static void showPopupCoinDetail()
    {
        string message = GetString("CM000133");
        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            string oldCoin, freeOldCoin, freeNewCoin;
            
            int chargeHundreds = C.GM().GameInfo.StatusInfo.ChargeCoin / 100;
            oldCoin = chargeHundreds.ToString();

            int freeHundreds = C.GM().GameInfo.StatusInfo.FreeCoin / 100;
            freeOldCoin = freeHundreds.ToString();

            int freeRemainder = C.GM().GameInfo.StatusInfo.FreeCoin % 100;
            freeNewCoin = freeRemainder.ToString();

            message = message.Replace("@d1", freeOldCoin);
            message = message.Replace("@d2", freeNewCoin);
            message = message.Replace("@d3", oldCoin);
        }
        else
        {
            message = message.Replace("@d1", C.GM().GameInfo.StatusInfo.ChargeCoin.ToString());
            message = message.Replace("@d2", C.GM().GameInfo.StatusInfo.FreeCoin.ToString());
        }
        
        csPopup.showPopup(ePOPUP_TYPE.OK, GetString("CM000132"), message);
    }

    /// <summary>
    /// Copies the scene master id and titles from res_data into CurrentStoryInfo; NeedHPTicket
    /// takes consumed_hp, or consumed_coin for THIEF, which also refreshes its coin counts from the
    /// same reply.
    /// </summary>
    public static void jsoParsingSenarioDefaultInfo(JSONObject jso)
    {
        string sceneId = jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id");
        string routeTitle = jsoUtil.jsoStringRead(jso, "res_data", "route_title");
        string routeSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "route_sub_title");
        string stageTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
        string stageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
        string sceneTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_title");
        string sceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
        int consumedHP = jsoUtil.jsoIntRead(jso, "res_data", "consumed_hp");

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            consumedHP = jsoUtil.jsoIntRead(jso, "res_data", "consumed_coin");
        }

        csGameManager GM = C.GM();
        GM.GameInfo.CurrentStoryInfo.setSceneMasterId(sceneId);
        GM.GameInfo.CurrentStoryInfo.RouteTitle = routeTitle;
        GM.GameInfo.CurrentStoryInfo.RouteSubTitle = routeSubTitle;
        GM.GameInfo.CurrentStoryInfo.StageTitle = stageTitle;
        GM.GameInfo.CurrentStoryInfo.StageSubTitle = stageSubTitle;
        GM.GameInfo.CurrentStoryInfo.SceneTitle = sceneTitle;
        GM.GameInfo.CurrentStoryInfo.SceneSubTitle = sceneSubTitle;
        GM.GameInfo.CurrentStoryInfo.NeedHPTicket = consumedHP;

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            parsingCoin(jso);
        }
    }

    /// <summary>
    /// THIEF keeps charge and free coins apart; DETECT2 and SUMATORI also keep the free coin
    /// expiry; every other project stores only the sum, so coin 100 and free_coin 30 give Coin 130,
    /// plus the expiry.
    /// </summary>
    public static void parsingCoin(JSONObject jso)
    {
        csGameManager GM = C.GM();

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            int chargeCoin = jsoUtil.jsoIntRead(jso, "res_data", "coin");
            int freeCoin = jsoUtil.jsoIntRead(jso, "res_data", "free_coin");

            GM.GameInfo.StatusInfo.ChargeCoin = chargeCoin;
            GM.GameInfo.StatusInfo.FreeCoin = freeCoin;
        }
        else if (C.kPROJECT == C.PROJECT.DETECT2)
        {
            int chargeCoin = jsoUtil.jsoIntRead(jso, "res_data", "coin");
            int freeCoin = jsoUtil.jsoIntRead(jso, "res_data", "free_coin");
            string freeCoinExpireDate = jsoUtil.jsoStringRead(jso, "res_data", "free_coin_expire_date");

            GM.GameInfo.StatusInfo.ChargeCoin = chargeCoin;
            GM.GameInfo.StatusInfo.FreeCoin = freeCoin;
            GM.GameInfo.StatusInfo.FreeCoinExpireDate = freeCoinExpireDate;
        }
        else if (C.kPROJECT == C.PROJECT.SUMATORI)
        {
            int chargeCoin = jsoUtil.jsoIntRead(jso, "res_data", "coin");
            int freeCoin = jsoUtil.jsoIntRead(jso, "res_data", "free_coin");
            string freeCoinExpireDate = jsoUtil.jsoStringRead(jso, "res_data", "free_coin_expire_date");

            GM.GameInfo.StatusInfo.ChargeCoin = chargeCoin;
            GM.GameInfo.StatusInfo.FreeCoin = freeCoin;
            GM.GameInfo.StatusInfo.FreeCoinExpireDate = freeCoinExpireDate;
        }
        else
        {
            int chargeCoin = jsoUtil.jsoIntRead(jso, "res_data", "coin");
            int freeCoin = jsoUtil.jsoIntRead(jso, "res_data", "free_coin");
            string freeCoinExpireDate = jsoUtil.jsoStringRead(jso, "res_data", "free_coin_expire_date");

            GM.GameInfo.StatusInfo.Coin = chargeCoin + freeCoin;
            GM.GameInfo.StatusInfo.FreeCoinExpireDate = freeCoinExpireDate;
        }
    }

    /// <summary>
    /// Applies a direct item reply: item count, then coins, then the kobcoinrefresh event, so
    /// registered listeners read the new coin values. Points and level change only when present,
    /// while HP and both recovery times are overwritten every time.
    /// </summary>
    public static void jsoParsingDirectItemCommonParameter(JSONObject jso)
    {
        jsoParsingUserItem(jso);
        parsingCoin(jso);

        SendEvent("kobcoinrefresh");

        string pt = jsoUtil.jsoStringRead(jso, "res_data", "pt");
        string level = jsoUtil.jsoStringRead(jso, "res_data", "level");

        if (!String.IsNullOrEmpty(pt))
        {
            C.GM().GameInfo.StatusInfo.KitaPoint = pt.ToInt();
        }

        if (!String.IsNullOrEmpty(level))
        {
            C.GM().GameInfo.StatusInfo.Level = level.ToInt();
        }

        string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
        string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
        string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");

        C.GM().GameInfo.StatusInfo.HP = hp.ToInt();
        C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
        C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;
    }

    /// <summary>
    /// Applies the full user status reply: coins, HP and recovery times, profile fields, unfinished
    /// tutorials, current story and login bonus, then project-specific points, level or MONEY scene
    /// data, and last the item and package lists.
    /// </summary>
    public static void jsoParsingUserStatus(JSONObject jso)
    {
        // Set before any parsing, so push handling in setLoadlPush is on from the next pause even
        // if a later read fails.
        _isHaveNextHpDateTime = true;
        csGameManager GM = C.GM();

        string userid = jsoUtil.jsoStringRead(jso, "res_data", "user_id");
        
        parsingCoin(jso);

        string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
        string favoCharNo = jsoUtil.jsoStringRead(jso, "res_data", "favo_char_no");
        string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
        string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");

        string userAbleAge = jsoUtil.jsoStringRead(jso, "res_data", "age");
        int payPossible = jsoUtil.jsoIntRead(jso, "res_data", "paypossible");

        string level = jsoUtil.jsoStringRead(jso, "res_data", "level");
        
        int tutorialLength = jsoUtil.jsoIntRead(jso, "res_data", "unfinished_tutorial_cnt");
        // Colon-separated ids, so "5:9" becomes ["5", "9"].
        string[] tutorialIds = jsoUtil.jsoStringRead(jso, "res_data", "unfinished_tutorial").Split(':');
		
		string registName = jsoUtil.jsoStringRead(jso, "res_data", "regist_name");
		string firstName = jsoUtil.jsoStringRead(jso, "res_data", "first_name");
		string lastName = jsoUtil.jsoStringRead(jso, "res_data", "last_name");

        GM.GameInfo.StatusInfo.HP = hp.ToInt();
        GM.GameInfo.StatusInfo.FavoCharNo = favoCharNo.ToInt();
        GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
        GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;

        GM.GameInfo.UserInfo.Age = userAbleAge;
        GM.GameInfo.UserInfo.PayPossibleLimit = payPossible;

		GM.GameInfo.UserInfo.RegistName = registName;
		GM.GameInfo.UserInfo.FirstName = firstName;
		GM.GameInfo.UserInfo.LastName = lastName;

        // The ids are stored before GetList, which receives the same array; the resulting list
        // seeds both the tutorial scene data and csTutorialManager.
        GM.StrMgr.TutorialMaster.TutorialMasterIds = tutorialIds;
        List<csTutorialMasterInfo> data = GM.StrMgr.TutorialMaster.GetList(GM.StrMgr.TutorialMaster.TutorialMasterIds);

        GM.StrMgr.TutorialData.makeSceneDataList(data);
        csTutorialManager.Init(data);

        string sceneId = jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id");
        string routeTitle = jsoUtil.jsoStringRead(jso, "res_data", "route_title");
        string routeSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "route_sub_title");
        string stageTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
        string stageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
		string sceneTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_title");
        string sceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
        int consumedHP = jsoUtil.jsoIntRead(jso, "res_data", "consumed_hp");

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            consumedHP = jsoUtil.jsoIntRead(jso, "res_data", "consumed_coin");
        }
        
        string loginBonusId = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_bonus_id");
        float loginbonusDayDiff = jsoUtil.jsoFloatRead(jso, "res_data", "loginbonus_daydiff");
        int loginbonusDaysCount = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_dayscount");
        string loginbonusContent = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_content");
        string loginbonusThumbnail = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_thumbnail");
        // Counts as complete only for the exact string "Y".
        bool loginbonusIsComplete = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_complete").Equals("Y");
        int loginbonusItemsCount = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_itemscount");
        int loginbonusItemsCountBefore = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_itemscount_before");
        
        
        GM.GameInfo.CurrentStoryInfo.setSceneMasterId(sceneId);
        GM.GameInfo.CurrentStoryInfo.RouteTitle = routeTitle;
        GM.GameInfo.CurrentStoryInfo.RouteSubTitle = routeSubTitle;
        GM.GameInfo.CurrentStoryInfo.StageTitle = stageTitle;
        GM.GameInfo.CurrentStoryInfo.StageSubTitle = stageSubTitle;
        GM.GameInfo.CurrentStoryInfo.SceneTitle = sceneTitle;
        GM.GameInfo.CurrentStoryInfo.SceneSubTitle = sceneSubTitle;
        GM.GameInfo.CurrentStoryInfo.NeedHPTicket = consumedHP;


        GM.GameInfo.LoginbonusInfo.BonusId = loginBonusId;
        GM.GameInfo.LoginbonusInfo.Daydiff = loginbonusDayDiff;
        GM.GameInfo.LoginbonusInfo.DaysCount = loginbonusDaysCount;
        GM.GameInfo.LoginbonusInfo.Content = loginbonusContent;
        GM.GameInfo.LoginbonusInfo.Thumbnail = loginbonusThumbnail;
        GM.GameInfo.LoginbonusInfo.IsComplete = loginbonusIsComplete;
        GM.GameInfo.LoginbonusInfo.ItemsCount = loginbonusItemsCount;
        GM.GameInfo.LoginbonusInfo.ItemsCountBefore = loginbonusItemsCountBefore;
        
        string sceneThumbnail = jsoUtil.jsoStringRead(jso, "res_data", "scene_thumbnail");
        string sceneThumbnailUrl = jsoUtil.jsoStringRead(jso, "res_data", "scene_thumbnail_url");
        int sceneThumbnailVer = jsoUtil.jsoIntRead(jso, "res_data", "scene_thumbnail_ver");

        GM.GameInfo.CurrentStoryInfo.SceneThumbnail = sceneThumbnail;
        GM.GameInfo.CurrentStoryInfo.SceneThumbnailUrl = sceneThumbnailUrl;
        GM.GameInfo.CurrentStoryInfo.SceneThumbnailVer = sceneThumbnailVer;

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
        }
        else if (C.kPROJECT == C.PROJECT.DETECT)
        {
            int pt = jsoUtil.jsoIntRead(jso, "res_data", "pt");
            int userLevel = jsoUtil.jsoIntRead(jso, "res_data", "level");

            GM.GameInfo.StatusInfo.KitaPoint = pt;
            GM.GameInfo.StatusInfo.Level = userLevel;
        }
        else if (C.kPROJECT == C.PROJECT.DETECT2)
        {
            int pt = jsoUtil.jsoIntRead(jso, "res_data", "pt");
            int userLevel = jsoUtil.jsoIntRead(jso, "res_data", "level");

            GM.GameInfo.StatusInfo.KitaPoint = pt;
            GM.GameInfo.StatusInfo.Level = userLevel;
        }
        else if (C.kPROJECT == C.PROJECT.SUMATORI)
        {
            int pt = jsoUtil.jsoIntRead(jso, "res_data", "pt");
            int userLevel = jsoUtil.jsoIntRead(jso, "res_data", "level");

            GM.GameInfo.StatusInfo.KitaPoint = pt;
            GM.GameInfo.StatusInfo.Level = userLevel;
        }
        else if (C.kPROJECT == C.PROJECT.MONEY)
        {
            string clear_flag = jsoUtil.jsoStringRead(jso, "res_data", "clear_flag");
            string status = jsoUtil.jsoStringRead(jso, "res_data", "sce_status");

            // MONEY keeps a second scene set, from the first_ fields, beside the current one on
            // its StoryInfoMoney.
            StoryInfoMoney currentStoryInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
            currentStoryInfo.setNoMapStatusData(status);

            string first_SceneId = jsoUtil.jsoStringRead(jso, "res_data", "first_sce_master_id");
            string first_RouteTitle = jsoUtil.jsoStringRead(jso, "res_data", "first_route_title");
            string first_RouteSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "first_route_sub_title");
            string first_StageTitle = jsoUtil.jsoStringRead(jso, "res_data", "first_stage_title");
            string first_StageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "first_stage_sub_title");
            string first_SceneTitle = jsoUtil.jsoStringRead(jso, "res_data", "first_scene_title");
            string first_SceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "first_scene_sub_title");
            string first_SceneThumbnail = jsoUtil.jsoStringRead(jso, "res_data", "first_scene_thumbnail");
            string first_SceneThumbnailUrl = jsoUtil.jsoStringRead(jso, "res_data", "first_scene_thumbnail_url");
            int first_SceneThumbnailVer = jsoUtil.jsoIntRead(jso, "res_data", "first_scene_thumbnail_ver");
            int first_ConsumedHP = jsoUtil.jsoIntRead(jso, "res_data", "first_consumed_hp");
            currentStoryInfo.setStartSceneData(first_SceneId,
                first_RouteTitle,
                first_RouteSubTitle,
                first_StageTitle,
                first_StageSubTitle,
                first_SceneTitle,
                first_SceneSubTitle,
                first_SceneThumbnail,
                first_SceneThumbnailUrl,
                first_SceneThumbnailVer,
                first_ConsumedHP);

            // Non-consumable items are rebuilt from scratch: cleared, then one id added per index
            // below scenario_set_item_ids_cnt, so a count of 0 leaves the list empty.
            GM.GameInfo.ItemInfo.clearNonConsumableItems();

            int scenario_set_item_ids_cnt = jsoUtil.jsoIntRead(jso, "res_data", "scenario_set_item_ids_cnt");

            for (int i = 0; i < scenario_set_item_ids_cnt; i++)
            {
                string item_id = jsoUtil.jsoStringRead(jso, "res_data", "scenario_set_item_ids", i, "item_id");

                GM.GameInfo.ItemInfo.addNonConsumableItemId(item_id);
            }
        }

        // Items are applied after the status fields, and package items last, which clear their own
        // list first.
        jsoParsingUserItems(jso);
        jsoParsingUserPackageItems(jso);
    }

    /// <summary>
    /// Sets a count by reflection: KeyItems maps "item_property_" plus the item id, so id 12 looks
    /// up "item_property_12", to a property of ItemInfoDetect. Unknown ids or names are ignored; a
    /// found property must take an int, or SetValue throws ArgumentException.
    /// </summary>
    public static void refreshUserItemDetect(string itemId, int cnt )
    {
        csGameManager GM = C.GM();

        ItemInfoDetect userItemDetect = GM.GameInfo.getItemInfo<ItemInfoDetect>();

        if (userItemDetect != null)
        {
            string property = GM.StrMgr.KeyItems.getString("item_property_" + itemId);

            if (!String.IsNullOrEmpty(property))
            {
                PropertyInfo prop = typeof(ItemInfoDetect).GetProperty(property);
                if (prop != null)
                    prop.SetValue(userItemDetect, cnt, null);
            }
        }
    }

    /// <summary>
    /// Same reflection step as refreshUserItemDetect, on ItemInfoThief, followed by setItemCnt with
    /// the same item id and count.
    /// </summary>
    public static void refreshUserItemThief(string itemId, int cnt)
    {
        csGameManager GM = C.GM();

        ItemInfoThief userItemThief = GM.GameInfo.getItemInfo<ItemInfoThief>();

        if (userItemThief != null)
        {
            string property = GM.StrMgr.KeyItems.getString("item_property_" + itemId);

            if (!String.IsNullOrEmpty(property))
            {
                PropertyInfo prop = typeof(ItemInfoThief).GetProperty(property);
                if (prop != null)
                    prop.SetValue(userItemThief, cnt, null);
            }
        }

        userItemThief.setItemCnt(itemId, cnt);
    }

    /// <summary>
    /// Single-item reply: only DETECT and THIEF update a count; other projects ignore it.
    /// </summary>
    public static void jsoParsingUserItem(JSONObject jso)
    {
        csGameManager GM = C.GM();

        string itemId = jsoUtil.jsoStringRead(jso, "res_data", "item_id");
        int cnt = jsoUtil.jsoIntRead(jso, "res_data", "cnt");

        if (C.kPROJECT == C.PROJECT.DETECT)
        {
            refreshUserItemDetect(itemId, cnt);
        }
        else if (C.kPROJECT == C.PROJECT.THIEF)
        {
            refreshUserItemThief(itemId, cnt);
        }
    }

    /// <summary>
    /// Package counts are cleared for every project, but only THIEF refills them, keyed by coin_id.
    /// </summary>
    public static void jsoParsingUserPackageItems(JSONObject jso)
    {
        csGameManager GM = C.GM();

        GM.GameInfo.ItemInfo.clearPackageItems();

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            int package_item_ids_cnt = jsoUtil.jsoIntRead(jso, "res_data", "package_item_ids_cnt");

            for (int i = 0; i < package_item_ids_cnt; i++)
            {
                string item_id = jsoUtil.jsoStringRead(jso, "res_data", "package_item_ids", i, "coin_id");
                int cnt = jsoUtil.jsoIntRead(jso, "res_data", "package_item_ids", i, "cnt");

                GM.GameInfo.ItemInfo.setPackageItemCnt(item_id, cnt);
            }
        }
    }

    /// <summary>
    /// THIEF empties its item counts first, so items missing from the reply drop out; DETECT only
    /// overwrites the counts it receives.
    /// </summary>
    public static void jsoParsingUserItems(JSONObject jso)
    {
        csGameManager GM = C.GM();

        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            ItemInfoThief userItemThief = GM.GameInfo.getItemInfo<ItemInfoThief>();

            userItemThief.clearItems();
        }

        int item_cnt = jsoUtil.jsoIntRead(jso, "res_data", "item_cnt");

        for (int i = 0; i < item_cnt; i++)
        {
            string itemId = jsoUtil.jsoStringRead(jso, "res_data", "items", i, "item_id");
            int cnt = jsoUtil.jsoIntRead(jso, "res_data", "items", i, "cnt");
            
            if (C.kPROJECT == C.PROJECT.DETECT)
            {
                refreshUserItemDetect(itemId, cnt);
            }
            else if(C.kPROJECT == C.PROJECT.DETECT)
            {
                refreshUserItemDetect(itemId, cnt);
            }
            else if (C.kPROJECT == C.PROJECT.THIEF)
            {
                refreshUserItemThief(itemId, cnt);
            }
        }
    }
    
    #region UINTY EVENT SYSTEM

    /// <summary>
    /// Linear search that must match key, target and message name together; returns null when no
    /// entry matches.
    /// </summary>
    EventFuncInfo checkRegistedEvent(string key, GameObject target, string messageName)
    {
        EventFuncInfo item;
        for (int i = 0; i < _eventFuncList.Count; i++)
        {
            item = _eventFuncList[i];
            if (item.Key.Equals(key) && item.Target.Equals(target) && item.MessageName.Equals(messageName))
                return item;
        }
        return null;
    }

    /// <summary>
    /// A repeated triple is not added again, so one removeEvent undoes any number of identical
    /// registrations.
    /// </summary>
    public void registEvent(string key, GameObject target, string messageName)
    {
        if (checkRegistedEvent(key, target, messageName) != null)
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log("NONONO!!! SAME EVENT REGISTED!!!!");
                Debug.LogWarning("NONONO!!! SAME EVENT REGISTED!!!!");
            }
        }
        else
        {
            if (C.IsShowEventDebugLog)
                MyDebug.Log("############## REGIST EVENT == " + key + ",  target  = " + target.GetType() + ", name = " + target.name);

            _eventFuncList.Add(new EventFuncInfo(key, target, messageName));
        }
    }

    /// <summary>
    /// Removes the single matching entry; an unknown triple is only logged when event logging is
    /// on.
    /// </summary>
    public void removeEvent(string key, GameObject target, string messageName)
    {
        EventFuncInfo info = checkRegistedEvent(key, target, messageName);

        if (info == null)
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log("NONONO!!! NO EVENT !!!!" + key + ", " + target.name + " , " + messageName);
                Debug.LogWarning("NONONO!!! NO EVENT !!!!" + key + ", " + target.name + " , " + messageName);
            }
        }
        else
        {
            if (C.IsShowEventDebugLog)
                MyDebug.Log("############## DELETE EVENT == " + key + ",  target  = " + target.GetType() + ", name = " + target.name);

            _eventFuncList.Remove(info);
        }
    }

    /// <summary>
    /// Calls SendMessage on each target registered for the key, in registration order, skipping
    /// destroyed targets. Handlers run synchronously inside the foreach, so one that calls
    /// registEvent or removeEvent changes the list mid-loop and makes the enumerator throw
    /// InvalidOperationException.
    /// </summary>
    public void sendRegistedEvent(string key)
    {
        if (C.IsShowEventDebugLog)
            MyDebug.Log("@@@@@ SEND EVENT");

        foreach (EventFuncInfo item in _eventFuncList)
        {
            if (C.IsShowEventDebugLog)
                MyDebug.Log(item);
            if (item.Key.Equals(key))
            {
                if (C.IsShowEventDebugLog)
                    MyDebug.Log(item.Target.GetType());
                MyDebug.Log(key);
                if (item != null && item.Target != null)
                    item.Target.SendMessage(item.MessageName, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (C.IsShowEventDebugLog)
            MyDebug.Log("@@@@@ END EVENT");
    }

    /// <summary>
    /// Static entry used by the parsers, for example to send kobcoinrefresh after a direct item
    /// reply.
    /// </summary>
    public static void SendEvent(string key)
    {
        csGameManager GM = SingletonMonoBehaviour<csGameManager>.getInstance;

        GM.sendRegistedEvent(key);
    }

    #endregion UINTY EVENT SYSTEM

    /// <summary>
    /// Loads 01_Lannelia directly unless C.IsStartCurrentScene holds, bypassing the overlay, back
    /// stack and moving flag.
    /// </summary>
    public static void MoveToGameManagerCreateScene()
    {
        if (!C.IsStartCurrentScene)
            Application.LoadLevel("01_Lannelia");
    }

    /// <summary>
    /// Debounce with a 0.2 second window: a first call at time 5.0 passes and records 5.0, a call
    /// at 5.1 is refused without updating the record, and one at 5.25 passes and records 5.25.
    /// </summary>
    public bool checkEnableButtonAction()
    {
        if (_checkTouchTime != 0)
        {
            if ((Time.time - _checkTouchTime) < _checkIntervalTime)
                return false;
            else
                _checkTouchTime = Time.time;
        }
        else
        {
            _checkTouchTime = Time.time;
        }

        return true;
    }

    public void addMyItem(string getItemId, int cnt)
    {
        if (cnt < 0)
            cnt = 0;
    }

    public void useMyItem(string getItemId, int cnt)
    {
        if (cnt < 0)
            cnt = 0;
    }

    
    /// <summary>
    /// Selects which debug panel OnGUI draws above the button row.
    /// </summary>
    private enum DebugStatus
	{
		None		,
		UserInfo	,
        Log,
    }

    /// <summary>
    /// Each member that has to be loadable needs its own entry in InitDic.
    /// </summary>
    public enum SceneState
    {
        NONE,
        OPENING,
        LOGIN,
        LANNELIA,
        TITLE,
        SHOP,
        GACHA,
        TOPPAGE,
        REGIST,
        RESOURCE_DOWNLOAD,
        READY_STORY,
        STORY,
        LOAD_STORY,
        STORY_RESULT,
        MISSION,
        STORY_MAP,
        SIDE_STORY_MAP,
        HELP,
        STAFF_ROLL,
        
        TEST_SOUND,
        TEST_Light,
        TEST_3DRoom,
        TEST_SS,
        TEST_DOUBT_ANIMATION,
        TEST_BLUR_STORY,
        TEST_BLUR_STORY2,
        TEST_STORY_POSTEST_MOVE,
        TEST_DATAUPDATE,
        TEST_MOCK,
        TEST_DEPTH2
    }

    /// <summary>
    /// Collects device type, app version, user key, token and user id, in that order, for the
    /// addUser request.
    /// </summary>
    void sendPushAddUser(string deviceToken)
    {
		string deviceType = C.getDevice();
		string version = Extras.GetAppVersion();
		string userKey = _gameInfo.UserInfo.Uuid;
		string tokenId = deviceToken;
		string userId = _gameInfo.UserInfo.UserID;

        StartCoroutine(sendPushAddUser(deviceType, version, userKey, tokenId, userId));
    }

    /// <summary>
    /// The five values become path segments after /apiPush/addUser/, joined by slashes in the order
    /// received.
    /// </summary>
    IEnumerator sendPushAddUser(string deviceType, string version, string userKey, string tokenId, string userId)
    {
        string[] values = { deviceType, version, userKey, tokenId, userId };
        string url = C.URL_CURRENT + "/apiPush/addUser/" + String.Join("/", values);

        WWW w = new WWW(url);
        // Polls once per frame until the request is done; a failure is only logged and nothing is
        // retried.
        while (!w.isDone)
        {
            yield return null;
        }
        yield return w;

        if (!String.IsNullOrEmpty(w.error))
        {
            Debug.Log(w.error + ", URL = " + url);
        }
        else if (C.IsShowNetworkDebugLog)
        {
            Debug.Log("w = " + w.text + ", URL = " + url);
        }
    }

    /// <summary>
    /// Asks for the latest resource id with no parameters; receiveData and receiveDataError handle
    /// the reply.
    /// </summary>
    void sendLastResId()
    {
        string[] strParam = { };
		NetMgr.SendBackgroundPacket(strParam, csNetManager.Url_Type.ResourceLastResId, gameObject, receiveData, receiveDataError);
    }

	/// <summary>
	/// Only records the launch flag and message on this object.
	/// </summary>
	public void SendRemotePushLaunchCountToServer( string message )
	{
		IsThisLaunchedByRemotePush = true;
		RemotePushMessage = message;
	}

    /// <summary>
    /// A failed check still loads the target scene, through LoadLevelWithoutCheck with the current
    /// eSceneState.
    /// </summary>
    public bool receiveDataError(csNetManager.Url_Type type, string jsonStr)
    {
        MyDebug.Log("ERROR BACKGROUND RESOURCE CHECK... MOVE SCENE TO = " + eSceneState);
        StartCoroutine(LoadLevelWithoutCheck(eSceneState));
        return true;
    }


    /// <summary>
    /// Compares the server's last_resource_res_id with the one under kuserkeyresid. No stored id or
    /// no server id: store the server id if there is one, then load. Same id: load. Different id:
    /// store it, hide the overlay and show the CM000032 popup, whose buttons lead to
    /// evMoveResourceDownload.
    /// </summary>
    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // An empty reply returns false.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
            return false;

        JSONObject jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.ResourceLastResId:
                    {
                        string last_resource_res_id = jsoUtil.jsoStringRead(jso, "res_data", "last_resource_res_id");


                        if (!PlayerPrefs.HasKey("kuserkeyresid") || String.IsNullOrEmpty(last_resource_res_id))
                        {
                            if (!String.IsNullOrEmpty(last_resource_res_id))
                            {
                                PlayerPrefs.SetString("kuserkeyresid", last_resource_res_id);
                                PlayerPrefs.Save();
                            }

                            StartCoroutine(LoadLevelWithoutCheck(eSceneState));
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(last_resource_res_id))
                            {
                                string preId = PlayerPrefs.GetString("kuserkeyresid");

                                if (!String.IsNullOrEmpty(preId) && last_resource_res_id.Equals(preId))
                                {
                                    StartCoroutine(LoadLevelWithoutCheck(eSceneState));
                                }
                                else
                                {
                                    // The new id is stored before the player answers, so the next
                                    // check already counts it as current.
                                    PlayerPrefs.SetString("kuserkeyresid", last_resource_res_id);
                                    PlayerPrefs.Save();

                                    StopLoading();
                                    csPopup.showPopupOK(string.Empty, string.Empty, GetString("CM000032"), evMoveResourceDownload, evMoveResourceDownload, null);
                                }
                            }
                            else
                            {
                                StartCoroutine(LoadLevelWithoutCheck(eSceneState));
                            }
                        }
                    }

                    break;
            }
        }
        else
        {
            // A refused check does not block play either.
            receiveDataError(type, jsonStr);
        }
        return true;
    }

    /// <summary>
    /// Sent only when C.IsTestDoubtsTracking holds; the result becomes one letter, D for Success, N
    /// for Neutral, and F for Failed or any other value.
    /// </summary>
    public void sendTestRecordDoubts(string sceneNo, string idx, string content, string charNo, csStory.DoubtResult doubtResult)
    {
        if (C.IsTestDoubtsTracking == false)
            return;

        string result_doubt = string.Empty;

        switch (doubtResult)
        {
            case csStory.DoubtResult.Success:
                result_doubt = "D";
                break;
            case csStory.DoubtResult.Neutral:
                result_doubt = "N";
                break;
            case csStory.DoubtResult.Failed:
            default:
                result_doubt = "F";
                break;
        }

        string[] strParam = { "sce_master_id", sceneNo, "sce_idx", idx, "content", content, "char_no", charNo, "doubt_result", result_doubt };
        NetMgr.SendBackgroundPacket(strParam, csNetManager.Url_Type.TestRecordDoubtResult, gameObject, null, null);
    }

    /// <summary>
    /// Sent only when C.IsTestPlayTimeTracking holds; the time is sent as text from float.ToString.
    /// </summary>
    public void sendTestRecordPlayTime(string sceneNo, float playTime)
    {
        if (C.IsTestPlayTimeTracking == false)
            return;

        string[] strParam = { "sce_master_id", sceneNo, "play_time", playTime.ToString() };
        NetMgr.SendBackgroundPacket(strParam, csNetManager.Url_Type.TestRecoredPlayTime, gameObject, null, null);
    }
}
