/*
 * Runs the story map screen. It fetches the player's file list, merges it with the stage master
 * into one ordered list, and builds a scrollable cell for each main, prologue or coming-soon
 * stage. Start measures the background and calls setData, which sends the request. receiveData
 * fills the shared StoryInfoDetect and may hand off to a prologue resume popup, a pending jump to
 * a file page or a tutorial before showing the map. Choosing a cell opens the file page, whose
 * close and play callbacks come back here, and Update keeps the background offset and prev/next
 * buttons in step with the scroll position.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MiniJSON;

public class csSumatoriMapPage : csFullSCComponentBase
{
    // 本来はSerializeFieldでなく、子から動的に取得すべきだが、最近ここのサポートしているデバイスでは画面遷移してから、childrenのクリア、再取得ができない不具合のため、手動で設定
    [SerializeField]
    private UIGrid _grid;
    [SerializeField]
    private UIScrollView _scrollView;
    [SerializeField]
    private GameObject _buttonPrev;
    [SerializeField]
    private GameObject _buttonNext;
    [SerializeField]
    private GameObject _objNoticeNew;
    
    /// <summary>
    /// Scene swap data handed to setData; receiveData reads it for pending jumps and the value-15
    /// scene init type, and MoveNextSceneIfThereIsAnySwapData or the tutorial path sets it to null
    /// once used.
    /// </summary>
    private csStoryMapDetectSwapData swapData;
    /// <summary>
    /// Stages shown as cells, rebuilt by receiveData in file-list order and then by sort number;
    /// evShowPage filters it by page group and GetStageData searches it.
    /// </summary>
    List<DetectStageData> _stageDataList = new List<DetectStageData>();
    
    /// <summary>
    /// Server notice index from the last response, -1 until one arrives; OnPressedNoticeButton
    /// stores it so the "new" badge stays hidden until the server index changes.
    /// </summary>
    int _noticeLatestIdx = -1;
    
    #region Notice
    /// <summary>
    /// Created by the first non-tutorial response only, so later refetches go straight to the
    /// unread/continue popup check.
    /// </summary>
    csNoticeController _noticeController;
    #endregion
    
    #region 背景オート調整のための変数
    /// <summary>
    /// Parent whose child sprites make up the background strip; its local x is rewritten every
    /// frame.
    /// </summary>
    public GameObject Backgroundimage;
    Transform _transformBackgroundimage;
    /// <summary>
    /// Scroll distance treated as 100%, set to the last cell's local x once cells exist; the 1 is
    /// only a start value.
    /// </summary>
    float _scrolltotalwidth = 1f;
    /// <summary>
    /// Background x used at 0% scroll and used as is before scrolling is initialized.
    /// </summary>
    float _bgatextremeleft;
    /// <summary>
    /// How far the background can slide: total child sprite width minus panel width, so at 100% the
    /// strip's right edge meets the panel's right edge.
    /// </summary>
    float _bgmaxscroll;
    /// <summary>
    /// Set once receiveData has built cells; until then Update only places the background and
    /// leaves the buttons alone.
    /// </summary>
    bool _scrollInitialized;
    /// <summary>
    /// Offset added to the negated scroll view x to get the absolute scroll amount.
    /// </summary>
    float _scrollstartx;
    #endregion
    
    #region MONOBEHAVIOR
    
    protected override void Awake()
    {
        base.Awake();
    }
    
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        
        _transformBackgroundimage = Backgroundimage.GetComponent<Transform>();
        // Summing each child UISprite width assumes every background child has a UISprite; e.g.
        // three 800-wide sprites in a 960-wide panel give _bgmaxscroll 1440.
        float panelwidth = _scrollView.panel.width;
        float bgtotalwidth = 0;
        foreach(Transform childTransform in _transformBackgroundimage)
        {
            var childSprite = childTransform.GetComponent<UISprite>();
            bgtotalwidth += childSprite.width;
        }
        _bgmaxscroll = bgtotalwidth - panelwidth;

        // The file list request goes out here; everything that depends on it runs in receiveData.
        setData(GM.CheckSwapData<csStoryMapDetectSwapData>());
    }
    
    void Update()
    {
        // Runs every frame, even before any data arrives.
        refreshBackgroundimagepositionAndButtons();
    }
    
    #endregion
    
    #region EVENT ACTION
    public void OnClose()
    {
        GM.MoveSceneHome();
    }
    
    public void OnPressedNoticeButton()
    {
        // Hides the badge and records the index received with the last response so the next
        // response only shows the badge when the server index differs.
        csWebView.ShowDefaultNoticePage();
        
        _objNoticeNew.SetActive(false);
        PlayerPrefs.SetInt("userkeydetect2notice_latestidx", _noticeLatestIdx);
    }
    
    public void OnPressedPagePrev()
    {
        stepPage(-1);
    }

    public void OnPressedPageNext()
    {
        stepPage(1);
    }
    
    /// <summary>
    /// page is a relative step, -1 for previous and +1 for next.
    /// </summary>
    void stepPage(int page)
    {
        int indexOfCurrentCenter = this.indexOfCurrentCenter();
        
        // With nothing centered indexOfCurrentCenter gives -1, so Next targets 0 and Prev targets
        // -2, which clamps to 0.
        int indexOfTargetCenter = indexOfCurrentCenter + page;
        
        int indexRangeMin = 0;
        // With no children there is no cell to step to.
        int indexRangeMax = _grid.transform.childCount - 1;
        if ( indexRangeMax < indexRangeMin ) return;
        
        // Clamps at both ends, e.g. 5 cells centered on 4 with +1 gives 5, clamped to 4.
        if ( indexOfTargetCenter < indexRangeMin ) indexOfTargetCenter = indexRangeMin;
        else if ( indexOfTargetCenter > indexRangeMax ) indexOfTargetCenter = indexRangeMax;
        
        // Centering is done by the csCenterOnChild on the grid, which also reports the current
        // center used above.
        csCenterOnChild coc = _grid.GetComponent<csCenterOnChild>();
        coc.CenterOn(_grid.transform.GetChild(indexOfTargetCenter));
    }
    
    // -1 if not found any child
    // rolling search from top of childrens.
    int indexOfCurrentCenter()
    {
        // Returns the grid child index of the centered object by a linear scan; -1 when nothing is
        // centered or the object is not a direct grid child.
        csCenterOnChild coc = _grid.GetComponent<csCenterOnChild>();
        GameObject centeredGameObject = coc.centeredObject;
        if ( centeredGameObject == null )
        {
            return -1;
        }
        
        Transform gridCenteredObjectTransform = centeredGameObject.transform;
        
        for ( int i = 0; i < _grid.transform.childCount; ++i )
        {
            Transform child = _grid.transform.GetChild(i);
            if ( child == gridCenteredObjectTransform )
            {
                return i;
            }
        }
        
        return -1;
    }
    
    void FirstTimePlay()
    {
        csSumatoriScenarioTipsPopup.showPopup("ScenarioTips", () => {
            GetComponent<UIWidget>().alpha = 1.0f;
            StoryInfo storyInfo = GM.GameInfo.CurrentStoryInfo;
            // Keeps the first eight characters of SceMasterId, the length of "00_00_00", as the
            // file id to start.
            string fileId = storyInfo.SceMasterId.Substring(0, "00_00_00".Length);
            GameHandlerDetect.moveToStory(fileId, 0, true, false, false, 0, null);
        } );
    }
    
    public void OnHelp()
    {
        csMoveSceneAnimation.FadeOutAlpha( anim => {
            {
                // The help scene receives a STORY_MAP swap with values 0 and 5 for its return and
                // content selection.
                csStoryMapMoneySwapData newSwapData = new csStoryMapMoneySwapData( csGameManager.SceneState.STORY_MAP, 0, 5 );
                GM.MoveScene( csGameManager.SceneState.HELP, newSwapData );
            }
        });
    }
    
    public void OnEtc()
    {
        csDetect2OptionPopup.GetPopupWithTitle(csGameManager.GetString("CM000113"));
    }
    
    public void OnBreak()
    {
        //1事件発生前直前画面に戻る
        csMoveSceneAnimation.FadeOutAlpha( anim => {
            // Uses the no-stack move, so the top page is not pushed on the scene history.
            GM.MoveSceneNoStack(csGameManager.SceneState.TOPPAGE, new csSceneSwapData());
        });
    }
    
    public void OnClosedFileDetailPage()
    {
        // Refetches so the cells reflect what changed on the file page; receiveData rebuilds
        // _stageDataList when the response is handled.
        sendGetFileList(); 
        
        _stageDataList.Clear();
    }
    
    void evPlayContinue(csStoryMapDetectPlayMenu playMenu, DetectStageData data)
    {
        // ▼ アナリティクス
        if ( data != null ) {
            // Logs PL_CONT_<stage>_<coin>, with empty parts for missing ids; the story call below
            // passes the suspect and liar flags from NextType.
            GM.sendMyAnalyticsLog( "PL_CONT_" + ( !String.IsNullOrEmpty( data.StageID ) ? data.StageID : String.Empty ) + "_" + ( !String.IsNullOrEmpty( data.CoinId ) ? data.CoinId : String.Empty ) );
        }
        // ▲

        GameHandlerDetect.moveToStory( data.StageID, data.NeedHp, false, data.NextType == DetectNextType.Suspect, data.NextType == DetectNextType.Liar, data.NeedReinvestigationHp, null);
    }
    #endregion
    
    #region FUNCTION
    
    public bool evShowPage( bool isItTutorial )
    {
        // Old cells are deactivated first because Unity's Destroy only takes effect at the end of
        // the frame, so they vanish at once.
        foreach ( csSumatoriMapFileCell cell in _grid.GetComponentsInChildren<csSumatoriMapFileCell>() ) {
            cell.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(cell.gameObject);
        }

        StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();

        Transform childTransformWillbeCenteredOn = null;
        
        // Stage id saved by evItemSelect; the page recenters on the cell the player last opened.
        string lastPlayedStageId = PlayerPrefs.GetString("stageIdUserWatchedLast", null);
        
        foreach(DetectStageData stageData in _stageDataList)
        {
            // Only main, prologue and coming-soon stages get cells; other page groups are skipped.
            if ( stageData.PageGroup != DetectPageGroupKind.Main && stageData.PageGroup != DetectPageGroupKind.Prologue && stageData.PageGroup != DetectPageGroupKind.CommingSoon ) continue;
            
            // Each cell reports selection through evItemSelect with its stage data and the
            // matching file data from the current story info.
            csSumatoriMapFileCell item = csSumatoriMapFileCell.getItem(gameObject, stageData, info.GetFileData(stageData.StageID));
            item.evItemSelect += this.evItemSelect;
            _grid.AddChild(item.gameObject.transform);
            
            // With a saved id only the matching stage is centered; with no saved id the first cell
            // is, e.g. saved "03" centers the cell whose StageID is "03".
            if ( ( !String.IsNullOrEmpty(lastPlayedStageId) && stageData.StageID.Equals(lastPlayedStageId) ) ||
                 ( String.IsNullOrEmpty(lastPlayedStageId) && childTransformWillbeCenteredOn == null ) )
            {
                childTransformWillbeCenteredOn = item.gameObject.transform;
            }
            else if ( childTransformWillbeCenteredOn == null )
            {
                // Logged for each cell passed while no center has been found yet, e.g. when the
                // saved id matches no listed stage.
                MyDebug.Log("csStoryMapDetect2MapPage : Failed Get transformWillbeCenteredOn! ");
            }
        }
        
        // Grid layout and scroll reset must come before CenterOn so the target's position is
        // final.
        _grid.Reposition();
        _scrollView.ResetPosition();
        _scrollView.panel.alpha = 1.0f;
        
        if ( childTransformWillbeCenteredOn != null )
        {
            csCenterOnChild coc = _grid.GetComponent<csCenterOnChild>();
            
            // Very high spring strength makes the first centering nearly a snap instead of a
            // visible scroll.
            coc.springStrength = 9999f;
            
            // After that first centering the spring is returned to 8 for user paging, and
            // onFinished is set to null so this handler and any others run only once.
            coc.onFinished += () => {
                coc.springStrength = 8f;
                coc.onFinished = null;
            };
            
            coc.CenterOn(childTransformWillbeCenteredOn);
        }
        else
        {
            UnityEngine.Debug.LogError("ありえない");
        }
        
        // From receiveData any pending jump has already been consumed or, in a tutorial, cleared,
        // so the page becomes visible there.
        if ( !CheckMoveNextSceneIfThereIsAnySwapData() || isItTutorial ) {
            GetComponent<UIWidget>().alpha = 1.0f;
        }
        return true;
    }
    
    public void evItemSelect( DetectStageData data, DetectFileData fileData )
    {
        // Saved at once so evShowPage can recenter on this file after the file page closes and the
        // list is refetched.
        PlayerPrefs.SetString("stageIdUserWatchedLast", fileData.SceStageId );
        PlayerPrefs.Save();
        csMoveSceneAnimation.FadeOutAlpha( anim => {
            // The file page gets OnClosedFileDetailPage to refetch on close and evPlayStart to
            // start play.
            csSumatoriFilePage.Show( null, data, fileData, OnClosedFileDetailPage, evPlayStart);
            // The map is hidden with alpha rather than deactivated, so this component keeps
            // running under the file page.
            GetComponent<UIWidget>().alpha = 0;
            if ( anim != null )anim.Remove();
        } );

		if ( data != null ) {
            // Logs PL_OPEN_<stage>_<coin>, with empty parts for missing ids.
            GM.sendMyAnalyticsLog( "PL_OPEN_" + ( !String.IsNullOrEmpty( data.StageID ) ? data.StageID : String.Empty ) + "_" + ( !String.IsNullOrEmpty( data.CoinId ) ? data.CoinId : String.Empty ) );
		}
    }
    
    void evPlayStart( DetectStageData stageData, DetectFileData fileData, DetectScenarioData scenarioData )
    {
        // ▼ アナリティクス
        if ( stageData != null ) {
            GM.sendMyAnalyticsLog( "PL_STRT_" + ( !String.IsNullOrEmpty( stageData.StageID ) ? stageData.StageID : String.Empty ) + "_" + ( !String.IsNullOrEmpty( stageData.CoinId ) ? stageData.CoinId : String.Empty ) );
		}
        // ▲

        csStorySaveManager saveManager = csStorySaveManager.createSaveManager();
        // The save manager is keyed by the stage id of the chosen file.
        saveManager.SceneMasterId = stageData.StageID;
 
        // A save that loads is reset, so starting from the file page does not resume earlier
        // progress of this stage.
        if (saveManager.load()) saveManager.reset();
        
        // Each tips popup is shown once; its flag is set before the popup, and the story starts
        // from the popup's close callback.
        if( GM.GameInfo.UserInfo.IsFirstTimePlay && PlayerPrefs.GetInt("kuserdetect2firsttimetips", 0) == 0)
        {
            PlayerPrefs.SetInt("kuserdetect2firsttimetips", 1); //事件編チュートリアル
            csSumatoriScenarioTipsPopup.showPopup("ScenarioTips", () => {
                moveToStory(scenarioData, fileData);
            } );
        }
        else if ( PlayerPrefs.GetInt("kuserdetect2clearfile00", 0) == 1 && PlayerPrefs.GetInt("kuserdetect2clearfile00tips", 0) == 0 )
        {
            // The clearfile00 flag is set by CheckIfThereIsAnyTutorialData once a prologue ending
            // shows status "Z".
            PlayerPrefs.SetInt("kuserdetect2clearfile00tips", 1); //サイドストーリーチュートリアル
            csSumatoriScenarioTipsPopup.showPopup("SideStoryTips", () => {
                moveToStory(scenarioData, fileData);
            } );
        }
        else
        {
            moveToStory(scenarioData, fileData);
        }
    }
    
    void moveToStory( DetectScenarioData scenarioData, DetectFileData fileData )
    {
        // Request and Reinvestigate start from the file's stage id, Reinvestigate with the second
        // flag set; the other listed types start from the scenario's own master id; unlisted types
        // start nothing.
        switch ( scenarioData.Type )
        {
            case DetectScenarioType.Request:            GameHandlerSumatori.moveToStory(fileData.SceStageId, true, false, false, null, null);       break;
            case DetectScenarioType.Investigate:
            case DetectScenarioType.SecondInvestigate:
            case DetectScenarioType.Ending:
            case DetectScenarioType.AnotherEnding:
            case DetectScenarioType.AnotherStory:       GameHandlerSumatori.moveToStory(scenarioData.SceMasterId, true, false, false, null, null);    break;
            case DetectScenarioType.Reinvestigate:      GameHandlerSumatori.moveToStory(fileData.SceStageId, true, true, false, null, null);   break;
        }
    }
    
    /// ファイル一覧取得
    void sendGetFileList()
    {
        // Sends no parameters; the response is delivered to receiveData.
        C.GM().NetMgr.SendPacket(new string[0], csNetManager.Url_Type.MyGetFileList, this.gameObject, this.receiveData);
    }
    
    // レスポンスデータを解析して設定
    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // Returns true whenever the body is non-empty, even when the result check fails or the
        // type is not MyGetFileList.
        bool retValue = false;
        
        if (jsonStr != null && !jsonStr.Equals(string.Empty))
        {
            retValue = true;
            // The body is parsed twice: JSONObject for the result check and single fields,
            // MiniJSON for the nested file and scenario lists.
            JSONObject jso = new JSONObject(jsonStr);
            if (jsoUtil.jsoResultCheck(jso))
            {
                if (type == csNetManager.Url_Type.MyGetFileList)
                {
                    // 日付情報クリア
                    C.GM().GameInfo.StatusInfo.ClearLastPlayDates();
                    
                    // Last play dates were cleared above and are re-added per file below, so dates
                    // of files missing from this response are dropped.
                    StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
                    
                    info.BoughtFreeStageId = jsoUtil.jsoStringRead(jso, "res_data", "bought_free_stage_id");
                    Dictionary<string, object> response = MiniJSON.Json.Deserialize(jsonStr) as Dictionary<string, object>;
                    Dictionary<string, object> resData = response["res_data"] as Dictionary<string, object>;
                    List<object> fileList = resData["file_list"] as List<object>;

                    // Replaced, not appended, so FileDataList holds only this response's files, in
                    // server order.
                    info.FileDataList = new List<DetectFileData>();

                    List<string> unreadAsTitleList = new List<string>();
                    for (int i = 0; i < fileList.Count; i++)
                    {
                        Dictionary<string, object> tmpdata = fileList[i] as Dictionary<string, object>;
                        DetectFileData fileData = new DetectFileData();
                        fileData.SceStageId = (tmpdata["sce_stage_id"] as string);
                        fileData.StageTitle = (tmpdata["stage_title"] as string);
                        fileData.Thumbnail = (tmpdata["thumbnail"] as string);
                        fileData.Status = (tmpdata["status"] as string);
                        fileData.Price = (tmpdata["price"] as string);
                        fileData.CoinId = (tmpdata["coin_id"] as string);
                        fileData.EndPrice = (tmpdata["end_price"] as string);
                        fileData.EndCoinId = (tmpdata["end_coin_id"] as string);
                        fileData.LastPlayDate = (tmpdata["last_play_date"] as string);
                        fileData.NextType = tmpdata["next_type"] as string;

                        info.FileDataList.Add(fileData);
                        // 日付情報登録
                        C.GM().GameInfo.StatusInfo.AddLastPlayDate(fileData.SceStageId, fileData.LastPlayDate);

                        List<object> scenarioList = tmpdata["scenario_list"] as List<object>;
                        // Scenario arrays are sized to the server list and kept in server order;
                        // the sort value is stored, not applied.
                        info.FileDataList[i].ScenarioList = new DetectScenarioData[scenarioList.Count];
                        bool isUnreadAsExist = false;
                        for (int k = 0; k < scenarioList.Count; k++)
                        {
                            Dictionary<string, object> scenario = scenarioList[k] as Dictionary<string, object>;
                            info.FileDataList[i].ScenarioList[k] = new DetectScenarioData();
                            info.FileDataList[i].ScenarioList[k].Sort = Convert.ToInt32(scenario["sort"]);
                            info.FileDataList[i].ScenarioList[k].IsLock = scenario["is_locked"] as string;
                            info.FileDataList[i].ScenarioList[k].Type = info.GetScenarioType(scenario["type"] as string);
                            info.FileDataList[i].ScenarioList[k].SceMasterId = scenario["sce_master_id"] as string;
                            info.FileDataList[i].ScenarioList[k].SceStageTitle = scenario["scene_sub_title"] as string;
                            info.FileDataList[i].ScenarioList[k].SceStatus = scenario["status"] as string;
                            // A file goes on the unread list when any scenario is AnotherStory
                            // with status "U" and is_locked "0"; its title is added once per file.
                            if ( info.FileDataList[i].ScenarioList[k].Type == DetectScenarioType.AnotherStory && info.FileDataList[i].ScenarioList[k].SceStatus.Equals("U") && info.FileDataList[i].ScenarioList[k].IsLock.Equals("0") )
                            {
                                isUnreadAsExist = true;
                            }
                        }
                        if (isUnreadAsExist)
                        {
                            unreadAsTitleList.Add(info.FileDataList[i].StageTitle);
                        }
                    }

                    // Master stage list; only stages with a file entry survive the merge below,
                    // and each gets its file's next type.
                    _stageDataList = GM.StrMgr.SceStage.getDetectStageList();
                    
                    List<DetectStageData> sortedList = new List<DetectStageData>();
                    // A stage listed under two file entries would be added twice.
                    foreach ( DetectFileData f in info.FileDataList )
                    {
                        foreach ( DetectStageData s in _stageDataList )
                        {
                            if ( f.SceStageId.Equals( s.StageID ) )
                            {
                                s.setNextType(f.NextType);
                                sortedList.Add(s);
                            }
                        }
                    }
                    // The list from getDetectStageList is the page's own copy, cleared and refilled
                    // in place; the stages in it are the master's, so setNextType above shows there.
                    sortedList.Sort(csSceStageParser.SortBySortNumber);
                    // Replaced in place after sorting; Sort is not guaranteed stable, so stages
                    // with equal sort numbers may come in any order.
                    _stageDataList.Clear();
                    _stageDataList.AddRange(sortedList);

                    // A prologue resume popup stands in for the map; no cells are built on this
                    // path.
                    if( CheckIfThereIsPrologueContinueData() ) return true;
                    
                    // In a tutorial a pending jump is discarded; otherwise it opens the file page
                    // and the map is not built.
                    bool isTutorial = CheckIfThereIsAnyTutorialData();
                    if ( isTutorial )
                    {
                        if ( CheckMoveNextSceneIfThereIsAnySwapData() ) swapData = null;
                    }
                    else
                    {
                        if ( MoveNextSceneIfThereIsAnySwapData() ) return true;
                    }
                    
                    // Runs only when neither a prologue resume nor a jump took over.
                    this.evShowPage(isTutorial);
                    
                    // 1アイテムでもあるなら、背景のスクロールなど動的定期更新を走らせる
                    if ( _grid.transform.childCount > 0 )
                    {
                        // The last cell's local x becomes the 100% scroll distance, e.g. 10 cells
                        // 300 apart from x 0 give 2700.
                        Transform lastChild = _grid.transform.GetChild( _grid.transform.childCount - 1 );
                        _scrolltotalwidth = lastChild.localPosition.x;
                        _scrollInitialized = true;
                    }

                    // The unread/continue check waits for the notice sequence to finish the first
                    // time; isTutorial is always false inside that handler.
                    if ( _noticeController == null && !isTutorial )
                    {
                        _noticeController = gameObject.AddComponent<csNoticeController>();
                        _noticeController.StartNotice();
                        _noticeController.evFinishedNotice += () =>{
                            unReadAsAndcontinuePopup(isTutorial, unreadAsTitleList);
                        };
                    }
                    else
                    {
                        // Reached on refetches after the controller exists and on tutorial runs;
                        // the popup method itself returns early after its first use.
                        unReadAsAndcontinuePopup(isTutorial, unreadAsTitleList);
                    }

                    if ( _objNoticeNew != null )
                    {
                        // The badge shows when the stored index differs from the server's,
                        // including on first run when the stored default -1 is compared.
                        int noticeLatestIdx = jsoUtil.jsoIntRead( jso, "res_data", "notice_latest_idx" );
                        
                        _objNoticeNew.SetActive( PlayerPrefs.GetInt("userkeydetect2notice_latestidx", -1) != noticeLatestIdx );
                        _noticeLatestIdx = noticeLatestIdx;
                    }
                } // case MyGetFileList: ends
            }
        }
        return retValue;
    }
    
    DetectStageData GetStageData(string stageId)
    {
        // Linear search by StageID; null when the stage was dropped from the merged list.
        for (int j = 0; j < _stageDataList.Count; j++)
        {
            if (_stageDataList[j].StageID.Equals(stageId))
            {
                return _stageDataList[j];
            }
        }
        return null;
    }
    
    /// 受け取ったスワップデータをコメンド表示画面に設定
    public void setData(csStoryMapDetectSwapData swapData)
    {
        // The request is sent before swapData is stored; receiveData is where the swap data is
        // read.
        sendGetFileList();
        this.swapData = swapData;
    }
    
    bool CheckIfThereIsPrologueContinueData()
    {
        StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
        DetectScenarioData prologueEndScenarioData = info.GetScenarioDataWithType("00_01_02", DetectScenarioType.Ending);

        // No resume offer once the prologue ending has status "Z", or when this visit was opened
        // with scene init type 15.
        if ( prologueEndScenarioData.SceStatus.Equals("Z") || (swapData != null && swapData.SceneInitType == 15 ) )
        {
            return false;
        }

        // Only a saved prologue scenario id triggers the offer; the method returns true so
        // receiveData does not build the map.
        string prologueMasterId = PlayerPrefs.GetString("prologueScenarioIdPlayedLast", null);
        
        if ( !String.IsNullOrEmpty(prologueMasterId) )
        {
            csPopup.showFitPopupOK(string.Empty, string.Empty, csGameManager.GetString("SM000031"), key => {
                // When the tutorial is prepared, the prologue file page opens with a type-15 swap,
                // the value that makes both this check and the tutorial check skip on the next
                // visit; otherwise the saved prologue scenario is resumed directly.
                if ( csTutorialManager.PrepareCheckTutorial(csTutorialMasterInfo.StartType.SumatoriLiarsFromBadEnding, null) )
                {
                    csStoryMapDetectSwapData prologueSwapData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 15, 0);
                    prologueSwapData.setData("00_01_02");
                    
                    csSumatoriFilePage.Show(prologueSwapData, GetStageData("00_01_02"), info.GetFileData("00_01_02"), OnClosedFileDetailPage, evPlayStart);
                }
                else
                {
                    // Resumes the saved prologue scenario id directly.
                    GameHandlerSumatori.moveToStory(prologueMasterId, false, false, false, null, null);
                }
            }, null);
            return true;
        }
        return false;
    }
    
    void CheckIfThereIsContinueData()
    {
        string stageId = PlayerPrefs.GetString("stageIdPlayedLast", null);
        string scenarioId = PlayerPrefs.GetString("scenarioIdPlayedLast", null);
        
        // Both saved ids must be present, and the scenario must still be in the current file data.
        if ( !String.IsNullOrEmpty(stageId) && !String.IsNullOrEmpty(scenarioId) )
        {
            StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
            
            DetectScenarioData targetScenarioData = info.GetScenarioData(scenarioId);
            if ( targetScenarioData == null ) return;

            bool isLast = false;
            string targetId = scenarioId;
            // Request and Reinvestigate resume by stage id; Ending and AnotherEnding resume by
            // stage id with the last flag only when the ending's status is "U", otherwise by
            // scenario id; all other types resume by scenario id.
            if ( targetScenarioData.Type == DetectScenarioType.Request || targetScenarioData.Type == DetectScenarioType.Reinvestigate )
            {
                targetId = stageId;
            }
            else if ( targetScenarioData.Type == DetectScenarioType.Ending || targetScenarioData.Type == DetectScenarioType.AnotherEnding )
            {
             	if (!String.IsNullOrEmpty(targetScenarioData.SceStatus) && targetScenarioData.SceStatus.Equals("U"))
             	{
                    isLast = true;
                    targetId = stageId;
             	}
                else
                {
                    targetId = scenarioId;
             	}
            }
            // The resume call is the callback passed to the YES/NO popup; Reinvestigate is passed
            // as the second flag.
            csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("SM000030"), key => {
                GameHandlerSumatori.moveToStory(targetId, false, targetScenarioData.Type == DetectScenarioType.Reinvestigate, isLast, null, null);
            }, null, null, null);
        }
    }

    bool CheckMoveNextSceneIfThereIsAnySwapData()
    {
        // A jump is pending only when swap data exists and names a scene id; an empty id counts as
        // no jump.
        if (swapData != null && !string.IsNullOrEmpty(swapData.JumpSceneId))
        {
            return true;
        }
        return false;
    }

    bool MoveNextSceneIfThereIsAnySwapData()
    {
        if ( CheckMoveNextSceneIfThereIsAnySwapData() )
        {
            StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();

            // Opens the file page for the jump target; the target's stage and file data may be
            // null if it is not in the merged lists.
            csSumatoriFilePage.Show(swapData, GetStageData(swapData.JumpSceneId), info.GetFileData(swapData.JumpSceneId), OnClosedFileDetailPage, evPlayStart);
            // Cleared so the jump is taken once; a later refetch shows the map.
            swapData = null;
            
            return true;
        }

        return false;
    }

    void unReadAsAndcontinuePopup(bool isTutorial, List<string> unreadAsTitleList)
    {
        // The first screen clears this flag at each start, so the unread list and the continue
        // offer appear on the first map shown after a start.
        if (PlayerPrefs.GetInt("kuserdetect2firstshowstorymap", 0) == 0)
        {
            // Set before any popup, so both the unread list and the continue offer run once per
            // flag reset.
            PlayerPrefs.SetInt("kuserdetect2firstshowstorymap", 1);
            if (!isTutorial && unreadAsTitleList.Count > 0)
            {
                
                // Text is the header, a blank line, then one title per line, e.g. titles A and B
                // give "header\n\nA\nB".
                string unreadAsTitle = csGameManager.GetString("SM000029");
                unreadAsTitle += "\n\n";
                for ( int i = 0; i < unreadAsTitleList.Count; ++i )
                {
                    if ( i != 0 )
                    {
                        unreadAsTitle += "\n";
                        unreadAsTitle += unreadAsTitleList[i];
                    }
                    else
                    {
                        unreadAsTitle += unreadAsTitleList[i];
                    }
                }

                // The continue offer follows once this popup's callback runs, so the two popups
                // never overlap.
                csPopup.showPopupLScrollOk(string.Empty, string.Empty, unreadAsTitle, key => {
                    CheckIfThereIsContinueData();
                }, null, null);
            }
            else
            {
                CheckIfThereIsContinueData();
            }
        }
    }

    bool CheckIfThereIsAnyTutorialData()
    {
        StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
        DetectScenarioData prologueEndScenarioData = info.GetScenarioDataWithType("00_01_02", DetectScenarioType.Ending);
        DetectScenarioData prologueAnotherEndScenarioData = info.GetScenarioDataWithType("00_01_02", DetectScenarioType.AnotherEnding);

        bool isTutorial = false;
        // Only checked when swap data exists and the init type is not 15; opening the map with no
        // swap data never starts a tutorial here.
        if ( swapData != null && swapData.SceneInitType != 15 )
        {
            // The show-map tutorial's callback starts play with the stage, file and scenario data
            // held by the current file page instance.
            isTutorial = csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SumatoriShowMap, string.Empty, (tutorialInfo) => {
                csSumatoriFilePage filePage = csSumatoriFilePage.Instance;
                
                evPlayStart(filePage.stageData, filePage.fileData, filePage.scenarioData);
            });

            // Either prologue ending with status "Z" records the clearfile00 flag that evPlayStart
            // uses for its side story tips, then tries the clear tutorial if none started.
            if ( ( prologueEndScenarioData.SceStatus.Equals("Z") || prologueAnotherEndScenarioData.SceStatus.Equals("Z") ) && !isTutorial )
            {
                PlayerPrefs.SetInt("kuserdetect2clearfile00", 1);
                isTutorial = csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SumatoriMapClearFile00, string.Empty);
            }
        }
        return isTutorial;
    }
    
    private void refreshBackgroundimagepositionAndButtons()
    {
        // Starts from the 0% position, so before initialization the background sits at
        // _bgatextremeleft.
        float bgquantheretoscroll = _bgatextremeleft;

        if ( _scrollInitialized )
        {
            if ( _transformBackgroundimage == null )
            {
                UnityEngine.Debug.LogWarning("No _transformBackgroundimage?");
                return;
            }
            
            // 現在スクロールバー計算
            bool prev,next;
            
            // A non-positive scroll distance, e.g. a single cell at x 0, hides both buttons and
            // leaves the background at the 0% position.
            if ( _scrolltotalwidth <= 0f )
            {
                prev = next = false;
            }
            else
            {
                
                Transform scrolltransform = _scrollView.transform;
                Vector3 scrollpos = scrolltransform.localPosition;
                
                // Scroll view x moves negative as content scrolls left, so it is negated to get a
                // positive amount.
                float absolutecurrentscroll = _scrollstartx + scrollpos.x * -1f;
                // Clamped to 0..1 so overscroll does not push the background past its ends, e.g.
                // 500 of 2000 gives 0.25.
                float currentpercentage = absolutecurrentscroll / _scrolltotalwidth;
                if ( currentpercentage < 0f ) currentpercentage = 0f;
                else if ( currentpercentage > 1f ) currentpercentage = 1f;
                // Slides the background left in proportion, e.g. 0.25 with _bgmaxscroll 1440 gives
                // an x of _bgatextremeleft minus 360.
                bgquantheretoscroll = bgquantheretoscroll - _bgmaxscroll * currentpercentage;
                
                // A 1% margin at each end hides prev at the start and next at the end while the
                // spring settles.
                prev = currentpercentage > 0.01f;
                next = currentpercentage < 0.99f;
            }
            
            _buttonPrev.SetActive(prev);
            _buttonNext.SetActive(next);
        }
        
        // オート背景スクロール
        Vector3 currentwidths = _transformBackgroundimage.localPosition;
        // Only x is replaced; y and z of the background stay as set in the scene.
        currentwidths.x = bgquantheretoscroll;
        _transformBackgroundimage.localPosition = currentwidths;
    }
    
    #endregion
    
}
