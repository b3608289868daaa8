/*
 * Handles the server reply for finishing a stage in this story mode, and defines RowData, which
 * holds the state of the current script row. receiveEndStageProcSumatori stores the returned
 * points, level and coins, then looks up the stage, file and scenario records. It builds two
 * callbacks: one picks the next screen and one decides whether to unlock or buy an ending. It then
 * hands the second callback to the clear view animation, which is chosen by EdType. RowData walks
 * a SceneData list that other holders may share, by _currentIndex. setFirstRow sets the index to
 * -1, setNextDataFromSceneData or setPrevDataFromSceneData move it, and
 * setCurrentDataFromSceneData merges the row at that index into the values carried over from
 * earlier rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class csStory : csSceneBase
{
    /// <summary>
    /// Runs in a fixed order: update status from the response, resolve stage data, build the
    /// callbacks, then start the clear animation. Neither callback runs here; playAnim runs only
    /// when clearView.PlayAnimation invokes it, and playPreviewCallback only through playAnim.
    /// </summary>
    private void receiveEndStageProcSumatori(JSONObject jso)
    {
        int prevPt = GM.GameInfo.StatusInfo.KitaPoint;
        int prevLevel = GM.GameInfo.StatusInfo.Level;

        //kitapoint & level
        int nextPt = jsoUtil.jsoIntRead(jso, "res_data", "pt");
        int nextLevel = jsoUtil.jsoIntRead(jso, "res_data", "level");
        // The stored point and level values are replaced by the server's values, not added to.
        GM.GameInfo.StatusInfo.KitaPoint = nextPt;
        GM.GameInfo.StatusInfo.Level = nextLevel;

        csGameManager.parsingCoin(jso);

        Action playPreviewCallback = null;


        // Each lookup keys the next one: SceneMasterId gives stageId, stageId gives fileData, and
        // fileData.SceStageId gives stageData. fileData and stageData are used later without null
        // checks, so each lookup must find a record.
        StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
        string stageId = info.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
        DetectFileData fileData = info.GetFileData(stageId);
        DetectStageData stageData = GM.StrMgr.SceStage.getDetectStageData(fileData.SceStageId);


        // detectScenarioData comes from the player's story info and may be null, which is checked.
        // currentScenarioData comes from the master data and is dereferenced directly; its EdType
        // decides the flow below.
        DetectScenarioData detectScenarioData = info.GetScenarioData(_storyDatas.SceneMasterId);
        DetectSceneData currentScenarioData = C.GM().StrMgr.SceMaster.getDetectScenario(_storyDatas.SceneMasterId);
        if (detectScenarioData != null)
        {
            // The last-played keys are reset only after an Ending or AnotherEnding scenario, not
            // after a normal one.
            if (detectScenarioData.Type == DetectScenarioType.Ending || detectScenarioData.Type == DetectScenarioType.AnotherEnding)
            {
                PlayerPrefs.SetString("stageIdPlayedLast", null);
                PlayerPrefs.SetString("scenarioIdPlayedLast", null);
                PlayerPrefs.Save();
            }
        }

        // Both ending records for this stage are needed: anotherEndingData is dereferenced at
        // once, and trueEndingData is used in the branch below and in the callbacks.
        DetectScenarioData trueEndingData = info.GetScenarioDataWithType(fileData.SceStageId, DetectScenarioType.Ending);
        DetectScenarioData anotherEndingData = info.GetScenarioDataWithType(fileData.SceStageId, DetectScenarioType.AnotherEnding);
        string buySceMasterId = anotherEndingData.SceMasterId; // 購入するscemasterIdはBAD or GOODの確認
        // The ending offered for purchase is the one not just played. After an AnotherEnding
        // scenario, buySceMasterId switches to the true ending's id. In every other case,
        // including a null detectScenarioData, it stays on the AnotherEnding id.
        if (detectScenarioData != null && detectScenarioData.Type == DetectScenarioType.AnotherEnding)
        {
            buySceMasterId = trueEndingData.SceMasterId;
        }

        // Chooses where to go after the clear, by the stage's PageGroup: Tutorial, Prologue, or
        // any other group. The lambda captures stageId, fileData, stageData and the two ending
        // records, so it sees any later change to those objects.
        playPreviewCallback = () =>
        {
            if (stageData.PageGroup == DetectPageGroupKind.Tutorial)
            {
                //チュートリアルを終えた時
                if (currentScenarioData.EdType.Equals("GG"))
                {
                    OnMoveToHome(true, null); // 物語ホーム画面へ
                }
                else
                {
                    csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 15, 0); // sheet15-row0へ
                    swapData.setData(stageId);
                    GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
                }
            }
            else if(stageData.PageGroup == DetectPageGroupKind.Prologue)
            {
                //プロローグを終えた時
                if (currentScenarioData.EdType.Equals("GG"))
                {
                    // When both endings have IsLock equal to "0", the unlock request is skipped
                    // and the player goes home with the pre-report stageId. Otherwise
                    // sendUnlockStageEnd is called with no result callback.
                    if (trueEndingData.IsLock.Equals("0") && anotherEndingData.IsLock.Equals("0"))
                    {
                        OnMoveToHome(true, stageId); // 報告前のstageIdを送る 物語ホーム画面へ
                    }
                    else
                    {
                        sendUnlockStageEnd(stageId, null);
                    }
                }
                else if (trueEndingData.IsLock.Equals("0") && anotherEndingData.IsLock.Equals("0"))
                {
                    OnMoveToHome(true, stageId); // 報告前のstageIdを送る 物語ホーム画面へ
                }
                else
                {
                    // This is the only call that passes receiveDataSumatoriFirstBadEdResult as the
                    // result handler. It is reached when a Prologue ends with an EdType other than
                    // "GG" and at least one ending has IsLock other than "0".
                    sendUnlockStageEnd(stageId, receiveDataSumatoriFirstBadEdResult);
                }
            }
            else
            {
                // For groups other than Tutorial and Prologue, the story continues into the next
                // file if that file has a Normal scenario. Otherwise the player goes home.
                DetectFileData nextFile = info.GetNextFileData(fileData);

                if (nextFile != null)
                {
                    bool isUnlocked = false;
                    // ScenarioList is scanned in order, and only the first Normal scenario is
                    // started; break stops a second moveToStory.
                    foreach (DetectScenarioData scenarioData in nextFile.ScenarioList)
                    {
                        if (scenarioData.Type == DetectScenarioType.Normal)
                        {
                            isUnlocked = true;
                            GameHandlerSumatori.moveToStory(scenarioData.SceMasterId);
                            break;
                        }
                    }

                    if (!isUnlocked)
                    {
                        OnMoveToHome(true, stageId); // 報告前のstageIdを送る 物語ホーム画面へ
                    }
                }
                else
                {
                    OnMoveToHome(true, stageId); // 報告前のstageIdを送る 物語ホーム画面へ
                }
            }
        };
        // Decides, after the clear animation, what happens with the file's ending item EndCoinId.
        // If it is empty or "-1", play goes straight to the navigation callback. If the stage
        // matches BoughtFreeStageId, the ending is unlocked after a tutorial check. Otherwise the
        // ending is offered through buyEnding.
        Action playAnim = () =>
         {
             // 終劇アイテムIDのデフォが"-1"なのでnullじゃないと終劇アイテムで解放ができない
             if (string.IsNullOrEmpty(fileData.EndCoinId) || fileData.EndCoinId.Equals("-1"))
             {
                 if (playPreviewCallback != null)
                 {
                     playPreviewCallback();
                 }
             }
             else if (!string.IsNullOrEmpty(info.BoughtFreeStageId) && info.BoughtFreeStageId.Equals(fileData.SceStageId))
             {
                 //終劇解放の時
                 clearView.clearStageMessage();
                 // ここでチュートリアル処理を挟む
                 csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SumatoriEnterBoughtFreeStageEnding, string.Empty, (csTutorialMasterInfo tutoInfo)=>
                 {
                     // チュートリアル終わったら終劇解放
                     sendUnlockStageEnd(stageId, null);
                     
                 });
             }
             else
             {
                 // buyEnding gets two callbacks. The first sets EndCoinId to "-1" on this fileData
                 // object, so a later run of playAnim with the same object takes the first branch;
                 // it then opens the ending that was bought. The second falls back to the normal
                 // navigation.
                 GameHandlerSumatori.buyEnding(fileData.EndCoinId, buySceMasterId,
                 () =>
                 {
                     fileData.EndCoinId = "-1";
                     GameHandlerSumatori.moveToStory(buySceMasterId);
                 },
                 () =>
                 {
                     if (playPreviewCallback != null)
                     {
                         playPreviewCallback();
                     }
                 }
                 );
             }  
         };


        // The loaded view is kept in the clearView field, because playAnim's bought-free-stage
        // branch calls clearView.clearStageMessage later, after this method has returned.
        clearView = csAssistFunc.LoadTargetProjectPrefab<csStoryClearView>(C.MAINROOT(), "Story", "ClearView");
        if (clearView != null)
        {
            clearView.Story = this;
        }

        // EdType "GG" plays the Ending animation and "BB" plays the AnotherEnding animation. Any
        // other value sends the player to the title with error 7501, with no animation, so neither
        // callback ever runs.
        if (currentScenarioData.EdType.Equals("GG"))
        {
            if (stageData.PageGroup == DetectPageGroupKind.Prologue)
            {
                // On a Prologue with "GG" the stored prologue scenario key is reset, while "BB"
                // below stores the true ending's SceMasterId in the same key.
                PlayerPrefs.SetString("prologueScenarioIdPlayedLast", null);
                PlayerPrefs.Save();
            }

            GM.GameInfo.UserInfo.IsFirstTimePlay = false;
            clearView.PlayAnimation(fileData, DetectScenarioType.Ending, playAnim);
        }
        else if(currentScenarioData.EdType.Equals("BB"))
        {
            if (stageData.PageGroup == DetectPageGroupKind.Prologue)
            {
                PlayerPrefs.SetString("prologueScenarioIdPlayedLast", trueEndingData.SceMasterId); // to truend
                PlayerPrefs.Save();
            }

            GM.GameInfo.UserInfo.IsFirstTimePlay = false;
            clearView.PlayAnimation(fileData, DetectScenarioType.AnotherEnding, playAnim);
        }
        else
        {
            GM.MoveTitleFromDataError(csGameManager.GetLocalString("ER000023"), 7501);
        }
    }

    /// <summary>
    /// Maps Success to "D", Neutral to "N", and every other value to "F".
    /// convertToDoubtResultFromStr reverses it, so each of the three results round-trips, e.g.
    /// Failed gives "F" and "F" gives Failed again.
    /// </summary>
    public static string convertToStrFromDoubtResult(DoubtResult val)
    {
        string str = string.Empty;
        switch (val)
        {
            case DoubtResult.Success: str = "D"; break;
            case DoubtResult.Neutral: str = "N"; break;
            default: str = "F"; break;
        }
        return str;
    }

    /// <summary>
    /// Any string other than "D" or "N" becomes Failed, including "F", an empty string and null,
    /// since a null string in a switch falls to default.
    /// </summary>
    public static DoubtResult convertToDoubtResultFromStr(string str)
    {
        DoubtResult result = DoubtResult.Failed;
        switch (str)
        {
            case "D": result = DoubtResult.Success; break;
            case "N": result = DoubtResult.Neutral; break;
            default: result = DoubtResult.Failed; break;
        }
        return result;
    }


    //各行データ -----------------------------
    public partial class RowData
    {
        /// <summary>
        /// Not copied by either copy method, so a RowData built with the copy constructor has a
        /// null Story, and setCurrentDataFromRowData keeps the receiver's own Story.
        /// </summary>
        private csStory _story;

        /// <summary>
        /// The row list is shared by reference: copies of this RowData point at the same list and
        /// step through it with their own _currentIndex.
        /// </summary>
        private List<SceneData> _arrayDatas;
        /// <summary>
        /// Position in _arrayDatas: -1 after setFirstRow, 0 to Count-1 on a row, and clamped to
        /// Count once play runs past the end.
        /// </summary>
        private int _currentIndex;


        //CSVからコピー
        private string _smallId;
        private bool _isHaveData;
        private bool _isNewRow;
        private int _idx;
        private PageType _page;
        private string _actionId;
        private string _link;
        private string _content;
        /// <summary>
        /// 35 is both the initial size and the fallback that setDataFromSceneData uses when a row's
        /// fontsize is 0 or less.
        /// </summary>
        private int _fontSize = 35;
        private string _mouthFrame;

        /// <summary>
        /// These lists are cleared and refilled in place for each row; the copy methods give each
        /// copy its own new lists.
        /// </summary>
        private List<RowPriority> _listPriority = new List<RowPriority>();
        private List<string> _listAlpha = new List<string>();
        private List<string> _listTranslate = new List<string>();
        /// <summary>
        /// The fixed slot counts (2, 7, 4, 2, 3, 1) are the upper bound for the matching SceneData
        /// arrays. setSpriteData indexes these arrays by the source array's positions, so a longer
        /// source array would run past the end.
        /// </summary>
        private SceneData.SpriteData[] _bg = new SceneData.SpriteData[2];
        private SceneData.SpriteData[] _img = new SceneData.SpriteData[7];
        private SceneData.SpriteData[] _efCg = new SceneData.SpriteData[4];
        private SceneData.SpriteData[] _efBg = new SceneData.SpriteData[2];
        private SceneData.SpriteData _heroine = null;
        private SceneData.SpriteData[] _efFront = new SceneData.SpriteData[3];
        private SceneData.SpriteData[] _btn = new SceneData.SpriteData[1];
        private SceneData.LightData _light = null;
        private string _animation;
        private string _sound;
        private string _bgm;
        private bool _isVibe;
        private int _uCharNo;
        private int _uCharNo2;
        private int _uImgNo;
        private ViewType _viewType;
        private FrameType _frameType;
        private bool _isRelativePosition;
        private Vector2 _framePosition = Vector2.zero;
        private bool _isHaveFramePosition;
        private ControllType _controllType; //送る文字制御
        private string _cam;
        private int _cntEnableContnetLength;
        private string _contentSubCodes;
        private bool _isChangedContent; // 送る文字の切り替わりがあるとき
        private string _dof;
        /// <summary>
        /// Starts empty and changes only when a row has a non-empty shader, so a shader stays in
        /// effect for later rows that leave it blank.
        /// </summary>
        private string _shader = string.Empty;
        /// <summary>
        /// -1 means the row gave no delay; setIgnoreDelay sets the same value.
        /// </summary>
        private float _delay;
        private string _frameColor;
        private bool _isWarp;
        //CSVからコピー

        public RowData()
        {
        }

        /// <summary>
        /// The lists and the sprite arrays are copied; _arrayDatas is shared with the source.
        /// </summary>
        public RowData(RowData data)
        {
            copyRowData(data);
        }

        //PROP -----------------------------
        public csStory Story { get { return _story; } set { _story = value; } }
        public int CurrentIndex { get { return _currentIndex; } }
        public int Idx { get { return _idx; } }
        /// <summary>
        /// 0 when no list has been set yet, instead of throwing.
        /// </summary>
        public int MaxIndex { get { return _arrayDatas == null ? 0 : _arrayDatas.Count; } }

        public string SmallId { get { return _smallId; } }

        public PageType Page { get { return _page; } }

        /// <summary>
        /// Reverses the page parse in setDataFromSceneData for most codes. PLAY, NONE, SELECT_DOUBT
        /// and SELECT_ROUTE have no case here and give an empty string, so "SD" and "SR" rows do
        /// not map back to their code.
        /// </summary>
        public string PageString
        {
            get
            {
                switch (_page)
                {
                    case PageType.QUIT: return "Q";
                    case PageType.SELECT: return "S";
                    case PageType.SPECIAL_SELECT: return "SS";
                    case PageType.OLD_SELECT: return "OS";
                    case PageType.DOUBT_GROUP_RESULT: return "DG";
                    case PageType.LINK_JUMP: return "J";
                    case PageType.DOUBT: return "D";
                    case PageType.NEUTRAL_DOUBT: return "N";
                    case PageType.VIBE: return "M";
                    case PageType.PART_SELECT : return "P";
                    case PageType.LAST_SELECT : return "L";
                    case PageType.RETURN_TEXT : return "R"; //返答用
                    case PageType.SECRET_START: return "CS";
                    case PageType.SECRET_END: return "CE";
                    default: return string.Empty;
                }
            }
        }

        public string ActionId { get { return _actionId; } }
        public string Link { get { return _link; } }

        public string Content { get { return _content; } }

        public bool IsCustomMouseFrame { get { return !string.IsNullOrEmpty(_mouthFrame); } }
        /// <summary>
        /// A value that does not parse gives 0, so IsCustomMouseFrame can be true while MouthFrame
        /// is 0. Example: "abc" gives true and 0, and "" gives false and 0.
        /// </summary>
        public float MouthFrame { get { float fMFrame = 0; float.TryParse(_mouthFrame, out fMFrame ); return fMFrame;} }

        public List<RowPriority> Priority { get { return _listPriority; } }
        public List<string> AlphaColumns { get { return _listAlpha; } }
        /// <summary>
        /// Exact, case-sensitive match against the names split out of the row's alpha field.
        /// </summary>
        public bool checkIsAlphaAnimation(string coloumName)
        {
            bool isAlpha = false;
            foreach (string name in _listAlpha)
            {
                if (name.Equals(coloumName))
                {
                    isAlpha = true;
                    break;
                }
            }
            return isAlpha;
        }

        public List<string> TranslateColumns { get { return _listTranslate; } }
        /// <summary>
        /// _listTranslate holds alternating column name and value entries, and only even positions
        /// are compared as names. Example: "bg1:move:img2:fade" gives "fade" for "img2". A trailing
        /// name without a value, or an unknown name, gives null. Empty segments were dropped when
        /// the list was built, so "bg1::img2:fade" still pairs correctly.
        /// </summary>
        public string checkIsTranslateAnimation(string coloumName)
        {
            for (int i = 0; i < _listTranslate.Count; i += 2)
            {
                string name = _listTranslate[i];
                if (name.Equals(coloumName))
                {
                    if (i + 1 < _listTranslate.Count)
                    {
                        return _listTranslate[i + 1];
                    }
                    break;
                }
            }
            return null;
        }

        public int FontSize { get { return _fontSize; } }

        public SceneData.SpriteData[] Bg { get { return _bg; } }
        public SceneData.SpriteData[] Img { get { return _img; } }
        public SceneData.SpriteData[] EfCg { get { return _efCg; } }
        public SceneData.SpriteData[] EfBg { get { return _efBg; } }
        public SceneData.SpriteData Heroine { get { return _heroine; } }
        public SceneData.SpriteData[] EfFront { get { return _efFront; } }
        public SceneData.SpriteData[] Btn { get { return _btn; } }

        public string AnimationStr { get { return _animation; } }
        /// <summary>
        /// True only for a non-empty value other than the literal "NONE".
        /// </summary>
        public bool isAnimation { get { return _animation.Length > 0 && !_animation.Equals("NONE"); } }

        public string Sound { get { return _sound; } }
        public string Bgm { get { return _bgm; } }
        public bool IsVibe { get { return _isVibe; } }

        public int UCharNo { get { return _uCharNo; } }
        public int UCharNo2 { get { return _uCharNo2; } }


        public int UImgNo { get { return _uImgNo; } }

        public bool IsUImgNoIsIndex { get { return CheckUImgNoIsIndex(_uImgNo); } }

        /// <summary>
        /// True for any positive value except 100. Examples: 3 gives true, 0 gives false, and 100
        /// gives false.
        /// </summary>
        public static bool CheckUImgNoIsIndex(int uImgNo)
        {
            return 0 < uImgNo && uImgNo != 100;
        }

        /// <summary>
        /// Turns the 1-based number into a 0-based slot, e.g. 3 gives 2. This is meaningful where
        /// IsUImgNoIsIndex is true; for 0 the byte cast turns -1 into 255.
        /// </summary>
        public int UImgNoToIndex { get { return (byte)(_uImgNo - 1); } }

        public ViewType ViewType { get { return _viewType; } }
        public FrameType FrameType { get { return _frameType; } }
        public bool IsRelativePosition { get { return _isRelativePosition; } }
        public Vector2 FramePosition { get { return _framePosition; } }
        public bool IsHaveFramePosition { get { return _isHaveFramePosition; } }

        public ControllType ControllType { get { return _controllType; } }

        /// <summary>
        /// True for every AUTOPLAY control type, the WAIT_* variants that end in AUTOPLAY, and
        /// ADD_MESSAGE_DOUBT_FAIL. A new autoplay control type must be added here to count as
        /// automatic.
        /// </summary>
        public bool IsControllTypeAuto
        {
            get
            {
                return _controllType == ControllType.AUTOPLAY || _controllType == ControllType.AUTOPLAY_DISABLE_TOUCH ||
                    _controllType == ControllType.ADD_MESSAGE_DOUBT_FAIL ||
                    _controllType == ControllType.WAIT_CAM_AUTOPLAY || _controllType == ControllType.WAIT_IMG1_AUTOPLAY || _controllType == ControllType.WAIT_IMG2_AUTOPLAY || _controllType == ControllType.WAIT_IMG3_AUTOPLAY || _controllType == ControllType.WAIT_IMG4_AUTOPLAY ||
                    _controllType == ControllType.WAIT_IMG5_AUTOPLAY || _controllType == ControllType.WAIT_IMG6_AUTOPLAY || _controllType == ControllType.WAIT_IMG7_AUTOPLAY ||
                    _controllType == ControllType.WAIT_EF_BG1_AUTOPLAY || _controllType == ControllType.WAIT_EF_BG2_AUTOPLAY ||
                    _controllType == ControllType.WAIT_BG1_AUTOPLAY || _controllType == ControllType.WAIT_BG2_AUTOPLAY || 
                    _controllType == ControllType.WAIT_EF_CG1_AUTOPLAY || _controllType == ControllType.WAIT_EF_CG2_AUTOPLAY || _controllType == ControllType.WAIT_EF_CG3_AUTOPLAY || _controllType == ControllType.WAIT_EF_CG4_AUTOPLAY ||
                    _controllType == ControllType.WAIT_EF_F1_AUTOPLAY || _controllType == ControllType.WAIT_EF_F2_AUTOPLAY || _controllType == ControllType.WAIT_EF_F3_AUTOPLAY ||
                    _controllType == ControllType.WAIT_CAM_AUTOPLAY_NODELAY
                        ;
            }
        }

        public string Cam { get { return _cam; } }


        public bool IsHaveData { get { return _isHaveData; } }

        public bool IsNewRow { get { return _isNewRow; } set{ _isNewRow = value;} }

        public string ContentSubCodes { get { return _contentSubCodes; } }
        public int CntEnableContnetLength { get { return _cntEnableContnetLength; } }

        public bool IsChangedContent { get { return _isChangedContent; } }

        public string DOF { get { return _dof; } }
        public string Shader { get { return _shader; } }
        public float Delay { get { return _delay; } }
        public string FrameColor { get { return _frameColor; } }
        public bool isWarp { get { return _isWarp; } }

        /// <summary>
        /// Uses the same -1 value that a row without a delay gets.
        /// </summary>
        public void setIgnoreDelay()
        {
            _delay = -1f;
        }

        //関数 -----------------------------
        private void copyWithoutResourcesRowData(RowData data)
        {
            _arrayDatas = data._arrayDatas;
            _currentIndex = data._currentIndex;

            //CSVからコピー
            _smallId = data._smallId;
            _isHaveData = data._isHaveData;
            _isNewRow = data._isNewRow;
            _idx = data._idx;
            _page = data._page;
            _actionId = data._actionId;
            _link = data._link;
            _content = data._content;
            _mouthFrame = data._mouthFrame;

            _fontSize = data._fontSize;
            _listPriority = new List<RowPriority>(data._listPriority);
            _listAlpha = new List<string>(data._listAlpha);
            _listTranslate = new List<string>(data._listTranslate);
            _animation = data._animation;
            _sound = data._sound;
            _bgm = data._bgm;
            _isVibe = data._isVibe;
            _uCharNo = data._uCharNo;
            _uCharNo2 = data._uCharNo2;
            _uImgNo = data._uImgNo;
            _viewType = data._viewType;
            _frameType = data._frameType;
            _isRelativePosition = data._isRelativePosition;
            _framePosition = data._framePosition;
            _isHaveFramePosition = data._isHaveFramePosition;
            _controllType = data._controllType;
            _cam = data._cam;
            _cntEnableContnetLength = data._cntEnableContnetLength;
            _contentSubCodes = data._contentSubCodes;
            _isChangedContent = data._isChangedContent;
            _dof = data._dof;
            _shader = data._shader;
            _delay = data._delay;
            _frameColor = data._frameColor;
            _isWarp = data._isWarp;
            //CSVからコピー
        }

        /// <summary>
        /// Clone gives new arrays holding the same SpriteData objects. This is enough because
        /// setSpriteData replaces a slot's object instead of changing it, so neither RowData can
        /// change the other's slots.
        /// </summary>
        private void copyRowData(RowData data)
        {
            copyWithoutResourcesRowData(data);
            _bg = (SceneData.SpriteData[])data._bg.Clone();
            _img = (SceneData.SpriteData[])data._img.Clone();
            _efCg = (SceneData.SpriteData[])data._efCg.Clone();
            _efBg = (SceneData.SpriteData[])data._efBg.Clone();
            _heroine = data._heroine;
            _efFront = (SceneData.SpriteData[])data._efFront.Clone();
            _btn = (SceneData.SpriteData[])data._btn.Clone();
            _light = data._light;
            _heroine = data._heroine;
        }

        /// <summary>
        /// Nulls the slots in place rather than allocating new arrays.
        /// </summary>
        private void resetDatas()
        {
            //CSVからコピー

            for (int i = 0; i < _bg.Length; i++)
            {
                // _light and the non-sprite fields are not reset here; setDataFromSceneData
                // assigns _light again on every row.
                _bg[i] = null;
            }
            for (int i = 0; i < _img.Length; i++)
            {
                _img[i] = null;
            }
            for (int i = 0; i < _efCg.Length; i++)
            {
                _efCg[i] = null;
            }
            for (int i = 0; i < _efBg.Length; i++)
            {
                _efBg[i] = null;
            }
            _heroine = null;
            for (int i = 0; i < _efFront.Length; i++)
            {
                _efFront[i] = null;
            }
            for (int i = 0; i < _btn.Length; i++)
            {
                _btn[i] = null;
            }
            //CSVからコピー
        }

        /// <summary>
        /// Must run before stepping. The index starts at -1, so the first setNextDataFromSceneData
        /// moves to row 0. Sprite slots are emptied so nothing carries over from an earlier list.
        /// In debug rewind, the story's snapshot list is also cleared.
        /// </summary>
        public void setFirstRow(List<SceneData> arrayDatas)
        {
            _arrayDatas = arrayDatas;

            _isNewRow = false;
            _currentIndex = -1;
            _page = PageType.NONE;


            resetDatas();

            if (C.IsDebugRewind)
            {
                csStory story = FindObjectOfType<csStory>();
                if (story != null)
                {
                    story._debugRowList.Clear();
                }
            }
        }

        /// <summary>
        /// Replaces the list without resetting the index or the carried-over sprites, so
        /// _currentIndex now points into the new list as it is.
        /// </summary>
        public void setChangeRowList(List<SceneData> arrayDatas)
        {
            _arrayDatas = arrayDatas;

            if (C.IsDebugRewind)
            {
                csStory story = FindObjectOfType<csStory>();
                if (story != null)
                {
                    story._debugRowList.Clear();
                }
            }
        }

        /// <summary>
        /// Merges one slot with the row's value. If the row gives null, the slot keeps its previous
        /// sprite. If the row has an Org or the slot is empty, the slot takes the row's object.
        /// Otherwise the slot gets a copy of its own sprite, with the row's position if one is
        /// given. Example: the slot holds A at "L" and the row gives only position "R"; the slot
        /// becomes a copy of A at "R", and A is unchanged.
        /// </summary>
        private void setSpriteData(ref SceneData.SpriteData curData, SceneData.SpriteData data)
        {
            if (data == null)
            {
                return;
            }
            else if (!string.IsNullOrEmpty(data.Org))
            {
                curData = data;
            }
            else if (curData == null)
            {
                curData = data;
            }
            else if (!string.IsNullOrEmpty(data.position))
            {
                string strPos = data.position;
                data = SceneData.SpriteData.Copy(curData);
                data.position = strPos;
                curData = data;
            }
            else
            {
                data = SceneData.SpriteData.Copy(curData);
                curData = data;
            }
        }

        /// <summary>
        /// Loops over the source length and writes the same positions in the destination, so the
        /// source must not be longer than the destination.
        /// </summary>
        private void setSpriteData(SceneData.SpriteData[] curDatas, SceneData.SpriteData[] datas)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                setSpriteData(ref curDatas[i], datas[i]);
            }
        }

        /// <summary>
        /// Merges one SceneData row into the values carried over from earlier rows. The page, ids,
        /// link and some scalars are replaced each row. Sprites and the shader carry over where the
        /// row leaves them empty. The previous identity fields are saved first so a skip-message
        /// row can restore them.
        /// </summary>
        private void setDataFromSceneData(SceneData data)
        {
            int prevIdx = _idx;
            PageType prevPage = _page;
            string prevSmallId = _smallId;
            string prevActionId = _actionId;
            string prevLink = _link;

            //CSVからコピー
            _idx = data.idx >= 0 ? data.idx : 0;
            _smallId = data.small_id;
            // PLAY is the fallback for any code not listed, including an empty or null page.
            _page = PageType.PLAY;
            switch (data.page)
            {
                case "Q": _page = PageType.QUIT;break;
                case "S": _page = PageType.SELECT; break;
                case "SD": _page = PageType.SELECT_DOUBT; break;
                case "SR": _page = PageType.SELECT_ROUTE; break;
                case "SS": _page = PageType.SPECIAL_SELECT; break;
                case "OS": _page = PageType.OLD_SELECT; break;
                case "DG": _page = PageType.DOUBT_GROUP_RESULT; break;
                case "J": _page = PageType.LINK_JUMP; break;
                case "D": _page = PageType.DOUBT; break;
                case "N": _page = PageType.NEUTRAL_DOUBT; break;
                case "M": _page = PageType.VIBE; break;
                case "P": _page = PageType.PART_SELECT; break;
                case "L": _page = PageType.LAST_SELECT; break;
                case "R": _page = PageType.RETURN_TEXT;break; //返答用
                case "CS": _page = PageType.SECRET_START; break;
                case "CE": _page = PageType.SECRET_END; break;
            }
            _actionId = data.action_id;
            _link = data.link;
            _mouthFrame = data.mouth_frame;
            _fontSize = data.fontsize > 0 ? data.fontsize : 35;

            setSpriteData( _bg, data.bg );
            setSpriteData( _img, data.img );
            setSpriteData( _efCg, data.ef_cg );
            setSpriteData( _efBg, data.ef_bg );
            // Only the first heroine entry is used, so data.heroine must have at least one
            // element.
            setSpriteData( ref _heroine, data.heroine[0] );
            setSpriteData( _efFront, data.ef_f );
            setSpriteData( _btn, data.btn );
            _light = data.light;

            _animation = data.animation;
            _sound = data.sound;
            _bgm = data.bgm;
            _isVibe = data.vib;

            _uImgNo = data.u_img_no >= 0 ? data.u_img_no : 0;
            _viewType = ViewType.Normal;
            // The integer is cast without a range check; values outside the enum still flow into
            // IsControllTypeAuto and the tests below as unmatched values.
            _controllType = (ControllType)data.controller;
            setPriority(_listPriority, data.priority);
            setAlpha(_listAlpha, data.alpha);
            setTranslate(_listTranslate, data.translate);

            _dof = data.dof;

            if (!string.IsNullOrEmpty(data.shader))
            {
                _shader = data.shader;
            }

            _delay = !string.IsNullOrEmpty(data.delay) ? csAssistFunc.ToFloat(data.delay) : -1;
            _frameColor = data.frameColor;
            // Only an exact "Y" turns warp on; "y", "N" and an empty value all give false.
            _isWarp = !string.IsNullOrEmpty(data.warp) ? data.warp.Equals("Y") : false;
            //CSVからコピー

            _isChangedContent = !string.IsNullOrEmpty(_content) ? !_content.Equals(data.content) || _uCharNo != data.u_char_no || _controllType == ControllType.ADD_MESSAGE 
                || _controllType == ControllType.ADD_SKIP_MESSAGE_START
                || _controllType == ControllType.ADD_SKIP_MESSAGE_END
                || _controllType == ControllType.DELETE_PREV_MESSAGE
                : true;
            // The _isChangedContent test above must run before _content and _uCharNo are
            // overwritten, because it compares the previous row's text and u_char_no with the new
            // row. Its control-type checks already see this row's type. It is true on the first
            // text, on any change of text or u_char_no, and for the add, skip and delete message
            // types.
            _content = data.content;

            _uCharNo = data.u_char_no >= 0 ? data.u_char_no : 0;
            _uCharNo2 = data.u_char_no2 >= 0 ? data.u_char_no2 : 0;

            // Only idx, page, small id, action id and link go back to the previous row's values,
            // and only when that row was DOUBT or NEUTRAL_DOUBT. Content, sprites and everything
            // else still come from the new row.
            if (_controllType == ControllType.ADD_SKIP_MESSAGE_START || _controllType == ControllType.ADD_SKIP_MESSAGE_END)
            {
                //スキップメッセージを出す時は直前のデータで戻す
                if (prevPage == PageType.DOUBT || prevPage == PageType.NEUTRAL_DOUBT)
                {
                    _idx = prevIdx;
                    _page = prevPage;
                    _smallId = prevSmallId;
                    _actionId = prevActionId;
                    _link = prevLink;
                }
            }

            _frameType = (FrameType)data.frame;
            _isHaveFramePosition  = !string.IsNullOrEmpty(data.framePosition);

            csStringManager strma = csGameManager.ShareInstance<csGameManager>().StrMgr;

            _framePosition  = strma.ScenePosition.getPosition(data.framePosition);
            
            _isRelativePosition  = strma.ScenePosition.IsRelativePosition(data.framePosition);

            //枠の位置を個別で指定されている場合
            if (data.framePositionSubValues != null)
            {                
                // A single axis here overrides the preset position from getPosition and keeps the
                // other axis. Example: preset (100, 200) with sub values {"x":"50"} gives (50,
                // 200).
                if(data.framePositionSubValues.ContainsKey("x"))
                {
                    _framePosition.x = csAssistFunc.ToFloat(data.framePositionSubValues["x"]);
                }

                if(data.framePositionSubValues.ContainsKey("y"))
                {
                    _framePosition.y = csAssistFunc.ToFloat(data.framePositionSubValues["y"]);
                }
            }

            _cam  = data.cam;
            // Only a successful row load sets this to true; the step methods clear it when they
            // run off either end.
            _isHaveData = true;

            // Computed last, after every other field of the row has been set; the enabled length
            // is simply the length of that string.
            _contentSubCodes = strSubCode();
            _cntEnableContnetLength = _contentSubCodes.Length;
        }




        /// <summary>
        /// Splits the field on ';' into entries and each entry on ':' into a pair, keeping only
        /// entries with exactly two parts. Example: "img1:3;bad;bg1:1:x" gives one priority, (img1,
        /// 3).
        /// </summary>
        private void setPriority(List<RowPriority> list, string strPriority)
        {
            list.Clear();
            if (!string.IsNullOrEmpty(strPriority))
            {
                string[] arrayPriority = strPriority.Split(';');
                foreach (string str in arrayPriority)
                {
                    string[] arrayStr = str.Split(':');
                    if (arrayStr.Length == 2)
                    {
                        RowPriority priority = new RowPriority(arrayStr[0], arrayStr[1]);
                        list.Add(priority);
                    }
                }
            }
        }

        /// <summary>
        /// Splits on ':' and drops empty segments, so "bg1::img2" gives bg1 and img2.
        /// </summary>
        private void setAlpha(List<string> list, string strAlpha)
        {
            list.Clear();
            if (!string.IsNullOrEmpty(strAlpha))
            {
                string[] arrayStr = strAlpha.Split(':');
                foreach (string str in arrayStr)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        list.Add(str);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same split as setAlpha, but checkIsTranslateAnimation reads the result as name
        /// and value pairs.
        /// </summary>
        private void setTranslate(List<string> list, string strTranslate)
        {
            list.Clear();
            if (!string.IsNullOrEmpty(strTranslate))
            {
                string[] arrayStr = strTranslate.Split(':');
                foreach (string str in arrayStr)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        list.Add(str);
                    }
                }
            }
        }

        /// <summary>
        /// Restores a full snapshot, including the list reference, the index and the sprite slots.
        /// A null argument leaves this RowData unchanged and returns false.
        /// </summary>
        public bool setCurrentDataFromRowData(RowData data)
        {
            if (data == null)
            {
                return false;
            }
            copyRowData(data);
            return true;
        }

        /// <summary>
        /// Loads the row at the current index; it does not move the index. With the index at -1
        /// right after setFirstRow, the list access would fail, so setNextDataFromSceneData must
        /// come first. At or past the end, the index is clamped to Count and false is returned.
        /// </summary>
        public bool setCurrentDataFromSceneData()
        {
            if (C.IsShowStoryDebugLog)
            {
                MyDebug.Log("Set Current Data From Scene Data Index : " + _currentIndex);
            }

            if (_currentIndex >= _arrayDatas.Count)
            {
                _currentIndex = _arrayDatas.Count;
                _isHaveData = false;
                return false;
            }
            SceneData data = _arrayDatas[_currentIndex];
            setDataFromSceneData(data);

            if (C.IsDebugRewind)
            {
                csStory story = FindObjectOfType<csStory>();
                if (story != null)
                {
                    bool isHave = false;
                    // In debug rewind, each Idx is stored only once, as a snapshot.
                    foreach (RowData debugData in story._debugRowList)
                    {
                        if (debugData.Idx == this.Idx)
                        {
                            isHave = true;
                            break;
                        }
                    }
                    if (!isHave)
                    {
                        RowData debugData = new RowData(this);
                        story._debugRowList.Add(debugData);
                    }


                }
            }

            return true;
        }

        /// <summary>
        /// Only moves the index and sets _isNewRow; the row is loaded later by
        /// setCurrentDataFromSceneData. Example: with Count 3 and index 2, the index becomes 3,
        /// stays at 3, _isHaveData is cleared and false is returned.
        /// </summary>
        public bool setNextDataFromSceneData()
        {
            if (C.IsShowStoryDebugLog)
            {
                MyDebug.Log("Set Next Data From Scene Data Index : " + _currentIndex + " -> " + (_currentIndex + 1));
            }

            _currentIndex++;

            if (_currentIndex >= _arrayDatas.Count)
            {
                _currentIndex = _arrayDatas.Count;
                _isHaveData = false;
                return false;
            }
            _isNewRow = true;
            return true;
        }

        /// <summary>
        /// Leaves the same end state as stepping past the last row.
        /// </summary>
        public void setIndexFinishedStory()
        {
            _currentIndex = _arrayDatas.Count;
            _isHaveData = false;
        }
        
        /// <summary>
        /// Mirror of setNextDataFromSceneData at the start of the list. From index 0, it clamps
        /// back to 0 and returns false with _isHaveData cleared, even though row 0 exists.
        /// </summary>
        public bool setPrevDataFromSceneData()
        {
            if (C.IsShowStoryDebugLog)
            {
                MyDebug.Log("Set Prev Data From Scene Data Index : " + _currentIndex + " -> " + (_currentIndex -1));
            }

            _currentIndex--;

            if (_currentIndex < 0)
            {
                _currentIndex = 0;
                _isHaveData = false;
                return false;
            }
            _isNewRow = true;
            return true;
        }

        /// <summary>
        /// Searches for the first SceneData whose idx field equals the argument, not the list
        /// position. If no row matches, the index stays where it was, yet _isNewRow is still set
        /// and true is returned.
        /// </summary>
        public bool setPrevDataAtIdx(int idx)
        {
            for(int i = 0; i < _arrayDatas.Count; i++){
                SceneData data = _arrayDatas[i];
                if(data.idx == idx){
                    _currentIndex = i;
                    _isHaveData = true;
                    break;
                }
            }
            _isNewRow = true;
            return true;
        }
    }
}
