using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csStory : csSceneBase
{
	#region define
	private const string kKEY_RES_LOAD_FIRSTTIME = "storyFirst";
	private const string kKEY_RES_LOAD_UPDATE = "storyUpdate";
	public const string kKEY_RES_LOAD_DOUBTS = "storyDoubts";
	#endregion // define
	#region serialize fields
	[SerializeField] csReloadStoryManager _reloadStory;
	[SerializeField] csReadyStoryMoneyPage _moneyReload;
	[SerializeField] csDownloadManager _downloadManager;
	#endregion // serialize fields
	#region fields
	private csStoryDatas _storyDatas;
	private List<SceneData> _listStoryData;
	private List<SelectData> _selectData;
	private csStorySaveManager _saveManager = csStorySaveManager.createSaveManager();
	private csStoryDataManager _storyDataManager;
	private csStoryResourceLoadManager _resourceLoadmanager;
	private RowData _rowData = new RowData();
	private StoryType _storyType;
	private PlayType _playType = PlayType.PLAY;
	private bool _isStoryReloading;
	private bool _isPlayText;
	private bool _isSkipToSel;
	private bool _isSuperSkip;
	private bool _isCaptureNow;
	private bool _isFadeNow;
	private bool _isDidCam;
	private bool _isDoubtEffectNow;
	private bool boolAutoPlay;
	private bool boolAutoPlayOn;
	public bool boolOnetimeAutoPlay;
	private bool _waitAutoDelay;
	private PLAY_PHASE _playPhase = PLAY_PHASE.STEP_01_PLAY_01;
	private bool _isAutoDelayUpdateReady;
	private int _superSkipTargetIdx = -1;
	private int _superSkipTargetIdx2 = -1;
	private byte _rowCntGCCollection;
	private byte _rowCntGCCollectionTrigger = 3;
	private float _drawTime;
	private csStoryBgmManager _bgmManager;
	private bool _isUsedTicket;
	private int _usedHp;
	private bool _isFromStoryMap;
	private string _oldSceneNum = string.Empty;
	private List<SceneData.SpriteData> _listCurrentRowSpriteData = new List<SceneData.SpriteData>();
	#endregion // fields
	#region UI fields
	[SerializeField] UIPanel[] _panels;
	[SerializeField] csSelectObj _selectObj;
	[SerializeField] csStoryAnimation _storyAni;
	[SerializeField] csStoryDraw _draw;
	csStoryClearView clearView;
	[SerializeField] csStoryUserStatusView _userStatusView;
	[SerializeField] csStoryCameraWork _cameraWork;
	[SerializeField] csStoryMenuBase _optionMenu;
	csHpChargePopupBase _chargePopup;
	#endregion // UI fields
	[SerializeField] SelectiveBlurEffect _blurEf;

	#region store in file
	csStoryResourceList _storyResourceList;
	csStorySioriList _storySioriList;
	#endregion // store in file
	#region properties
	public csStorySaveManager SaveMgr { get{ return _saveManager; } }
	public T GetSaveManager<T>() where T : class { return _saveManager as T; }
	public T GetStoryDatas<T>() where T : class { return _storyDatas as T; }
	public List<SceneData> ListStoryData { get{ return _listStoryData; } }
	public List<SelectData> ListSelectData { get{ return _selectData; } }
	public csStoryDataManager DataManager { get{ return _storyDataManager; } }
	public csStoryResourceLoadManager ResourceLoadManager { get{ return _resourceLoadmanager; } }
	public StoryType StorySceneType { get{ return _storyType; } }
	public RowData Row { get{ return _rowData; } }
	public bool IsSkip { get{ return _isSkipToSel || GM.GameInfo.SkipON; } }
	public bool isFadeNow { get { return _isFadeNow; } }
	public bool isSelectNow { get { return _selectObj.IsWaitForSelect; } }
	public bool isDoubtEffectNow { get { return _isDoubtEffectNow; } }
	public bool BoolAutoPlayOn { get { return boolAutoPlayOn; } }
	/// <summary>
	/// True once the time since start reaches the row's draw time plus its delay; e.g. _drawTime
	/// 4.0 with Delay 1.5 passes when _playingTime is 5.5 or more.
	/// </summary>
	public bool isPassedDelayTime { get { return _playingTime >= _drawTime + Row.Delay; } }
	/// <summary>
	/// Options page change autp play setting.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> toggle on.</param>
	public void setSettingAutoPlay(bool flag)
	{
		// The options toggle sets both flags. boolAutoPlayOn is the user setting, and boolAutoPlay
		// is the state currently in effect, which setAutoPlay may pause.
		if (boolAutoPlayOn != flag)
		{
			boolAutoPlayOn = boolAutoPlay = flag;
			_storyAni.evChangedOption(csStoryMenuBase.ToggleOption.IsPlay);
		}
	}
	/// <summary>
	/// Interrupt and change autp play setting.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> toggle on.</param>
	public void setAutoPlay(bool flag)
	{
		// An interruption can only suspend or resume auto play while the user has it enabled; with
		// the setting off this call does nothing.
		if (boolAutoPlayOn)
		{
			boolAutoPlay = flag;
		}
	}
	/// <summary>
	/// Setting message speed.
	/// </summary>
	/// <param name="isFast">If set to <c>true</c> speed is sped up.</param>
	public void setSettingMessageSpeed(bool isFast)
	{
		// Two fixed presets: 35 when fast, 20 when normal, passed on to the drawer.
		int speed = 0;
		if (isFast)
		{
			speed = 35;
		}
		else
		{
			speed = 20;
		}
		setSettingMessageSpeed(speed);
	}
	/// <summary>
	/// Sets the setting message speed.
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void setSettingMessageSpeed(int speed)
	{
		_draw.setMessageSpeed(speed);
	}

	public bool IsBlurAnimationNow {
		get
		{ return _draw.BlurMgr != null && _draw.BlurMgr.IsAnimationNow; }
	}
	public csStoryAnimation StoryAni { get { return _storyAni; } }
	public csStoryDraw Draw { get { return _draw; } }
	public csStoryClearView ClearView{ get { return clearView; } }
	public csStoryUserStatusView UserStatusView{ get { return _userStatusView; } }
	public csStoryCameraWork CameraWork{ get { return _cameraWork; } }
	public csStoryMenuBase OptionMenu{ get { return _optionMenu; } }
	#endregion // properties

	protected override void Awake()
	{
		base.Awake();
		// GM is null when the scene is started directly in the editor, so everything below it,
		// including event hookups, is skipped.
		if(GM == null)
		{//エディター上での起動時
			return;
		}
		
		csStorySwapData swapData = GM.CheckSwapData<csStorySwapData>();
		// With no swap data, _storyDatas stays null, and Start reads it without a check.
		if (swapData != null)
		{
			_storyDatas = swapData.StoryData;
			_listStoryData = _storyDatas.getDataList();
			_selectData = _storyDatas.getSelectList();
			_storyDataManager = swapData.StoryDataManager;
			_storyType = (StoryType)swapData.SceneInitType;
			
			_isUsedTicket = swapData.IsUsedHPTicket;
			_isFromStoryMap = swapData.isFromStoryMap;
			_usedHp = swapData.usedHp;
			if(C.kPROJECT == C.PROJECT.THIEF)
			{
				bool showBottomMsg = true;
				// 初プレイ然り、強制表示のシナリオ出ないと、メッセージを表示する
				if(GM.GameInfo.UserInfo.IsFirstTimePlay)
				{
					// 表示しないシナリオ
					string notVisibleSceID = GM.StrMgr.KeyItems.getString("dont_show_useticket_msg_sceid");
					if(notVisibleSceID.Equals(_storyDatas.SceneMasterId))
					{
						showBottomMsg = false;
					}

					// 特定のシナリオは再会の酒場やチュートリアルで表示をするので、ここでは表示しない
					string needVisibleSceID = GM.StrMgr.KeyItems.getString("need_show_useticket_msg_sceid");
					// This scenario shows the message only when the UseCoin tutorial is ready to
					// start. It is shown right away, and the general call below is suppressed so
					// it is not shown twice.
					if(needVisibleSceID.Equals(_storyDatas.SceneMasterId) &&
					   csTutorialManager.PrepareCheckTutorial(csTutorialMasterInfo.StartType.UseCoin, _storyDatas.SceneMasterId))
					{
						showBottomMessage(true);
						showBottomMsg = false;
					}
				}
				
				if(showBottomMsg == true)
				{
					showBottomMessage(_isUsedTicket);
				}
			}
			else
			{
				showBottomMessage(_isUsedTicket);
			}
		}
		// The drawer must be set up with the data manager before _cameraWork takes its TalkChars,
		// which come from the drawer.
		_draw.Init(_storyDataManager);
		_bgmManager = this.gameObject.GetComponent<csStoryBgmManager>();
		
		_storyAni.evFinishedCapture += evFinishedCapture;
		_storyAni.evFinishedAnimation += evFinishedAnimation;
		_storyAni.evNeedReset += evNeedResetStoryDraw;

		_cameraWork.TalkChars = _draw.TalkChars;
		_cameraWork.evCameraWorkEnd += evCameraWorkEnd;

		// The status view taken from ObjectPage replaces any serialized one. Option menu events
		// are wired only when this page exists.
		if(ObjectPage != null)
		{
			_userStatusView = ObjectPage.GetComponent<csStoryUserStatusView>();
			_userStatusView.Story = this;
			_optionMenu = _userStatusView.OptionMenu;
			if(_optionMenu != null)
			{
				_optionMenu.evOptionHistory			+= evOptionHistory;
				_optionMenu.evOptionAbort			+= evOptionAbort;
				_optionMenu.evOptionSliderValueChanged += evOptionSliderValueChanged;
				_optionMenu.evOptionToggleValueChanged += evOptionToggleValueChanged;
				_optionMenu.evOptionToggleValueChangedWithOption += evChangedOption;
				_optionMenu.evOptionToggleValueChangedWithOption += _storyAni.evChangedOption;
			}
		}
		if(_userStatusView != null && _userStatusView.OptionMoneyMenu != null)
		{
			_userStatusView.OptionMoneyMenu.evOptionJump += evReturnJumpToIdx;
		}
		if(_resourceLoadmanager == null)
		{
			initResourceLoadManager ();
		}
		_rowData.Story = this;
		_playingTime = 0.0f;

		// 表示場所についてのメッセージ表示オマケ
		if (C.kPROJECT == C.PROJECT.DETECT2)
		{
			GameObject obj = new GameObject("UnlockAtMessage");
			obj.transform.parent = this.transform;
			_unlockAtMessage = obj.AddComponent<csStoryUnlockASAtMessage>();
		}
		else if (C.kPROJECT == C.PROJECT.SUMATORI)
		{
			GameObject obj = new GameObject("UnlockAtMessage");
			obj.transform.parent = this.transform;
			_unlockAtMessage = obj.AddComponent<csStoryUnlockASAtMessage>();
		}
	}
	private void initResourceLoadManager()
	{
		if(_resourceLoadmanager == null)
		{
			_resourceLoadmanager = this.gameObject.AddComponent<csStoryResourceLoadManager>();
			_resourceLoadmanager.evFinished += evFinishedLoadRes;
			_resourceLoadmanager.Init(_storyDataManager);
		}
	}
	protected override void Start ()
	{
		base.Start();
		// オートプレイ状態の更新
		setSettingAutoPlay(GM.GameInfo.AutoPlay);

		// The last stage and scenario ID are saved to PlayerPrefs at once, so they survive even if
		// the app is killed during the scene.
		_saveManager.SceneMasterId = _storyDatas.SceneMasterId;
		StoryInfoDetect storyInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
		// 最後に表示したシナリオIDを保存
		string stageId = storyInfo.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
		PlayerPrefs.SetString("stageIdPlayedLast", stageId);
		PlayerPrefs.SetString("scenarioIdPlayedLast", _storyDatas.SceneMasterId);
		PlayerPrefs.Save();

		_isPlayText = false;
		_draw.updatePositions(_storyDatas.ListUsedPosKey);
		
		// The first row must be set before setPage and loadAnimations, which read the current Row.
		_rowData.setFirstRow(_listStoryData);

		_debugIdxHistory.Clear ();
		setPage();
		_storyAni.loadAnimations (Row.GetAnimations());
		
		_isFinishedNextResLoad = false;
				// Drives the blur power through updateVal from 0 to 3 and back every second, with
				// no end, using an iTween ping-pong.
				Hashtable ht = new Hashtable ();
				ht.Add ("from", 0.0f);
				ht.Add ("to", 3.0f);
				ht.Add ("time", 1.0f);
				ht.Add ("onupdate", "updateVal");
				ht.Add ("easetype", "linear");
				ht.Add ("looptype", iTween.LoopType.pingPong);
				
				iTween.ValueTo (this.gameObject, ht);
		
		if (C.IsTestPlayTimeTracking)
		{
			this._testPlayTime = this._playingTime;
		}
		if (C.IsShowStoryDataManagerDebugLog)
		{
			if (_storyDataManager.listFailLoadList.Count > 0)
			{
				string list = string.Empty;
				foreach (string fileName   in _storyDataManager.listFailLoadList)
				{
					list = list + fileName + "\n";
				}
				csPopup.showPopupLScroll (
				ePOPUP_TYPE.OK,
				"NOT FOUND RESOURCES LIST",
				list
				);
			}
			// The fail list is cleared only when the debug-log flag is on.
			_storyDataManager.listFailLoadList.Clear();
		}
		_userStatusView.resetTitles();

		StartCoroutine(resourceDownloadDelay());
		// チュートリアルの表示確認 + シナリオ番号を渡す
		csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Story, _storyDatas.SceneMasterId);

		// シナリオタイトル情報を表示する
		if(C.kPROJECT == C.PROJECT.THIEF)
		{
			// In THIEF, story playback waits until the title loading page has been tapped, if that
			// page exists.
			csLoadStoryThiefTitleLoadingPage loadPage = FindObjectOfType<csLoadStoryThiefTitleLoadingPage>();
			if(loadPage != null)
			{
				loadPage.showTapNextImage(delegate() {
					onupdateFromStart();
				});
			}
			else
			{
				onupdateFromStart();
			}
		}
		else if(C.kPROJECT == C.PROJECT.DETECT2)
		{
			onupdateFromStart();
			csStoryTitleDetect2.Show(_storyDatas as csStoryDatasDetect);
		}
		else if (C.kPROJECT == C.PROJECT.SUMATORI)
		{
			onupdateFromStart();
			csStoryTitleDetect2.Show(_storyDatas as csStoryDatasDetect);
		}
		else
		{
			onupdateFromStart();
		}

		//Adjust通知
		var adjustMgr = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
		if(adjustMgr != null)
		{
			adjustMgr.addEventAtDisplayName(this.GetType().ToString(), "open");
		}
	}
	//バナー表示の兼ね合いとシナリオタイトルを表示する処理がかち合わないために、表示を終了させて、「BGM開始」「シナリオ開始」を行う
	private void onupdateFromStart()
	{
		StartCoroutine(onUpdateToStoryFromStartFunc());
		UserStatusView.PlayProgressBar();
	}
	private IEnumerator onUpdateToStoryFromStartFunc()
	{
		// When actions are not enabled yet, this waits only one frame and then proceeds anyway; it
		// does not loop until they are enabled.
		if(!checkUpdateActionEnable())
		{
			yield return null;
		}
		updateToStory();
		
		// もしBGMの指定が無い場合ストップしておく
		if(string.IsNullOrEmpty(Row.Bgm))
		{
			GM.SoundMgr.StopBGM(true);
		}
	}
	private void startResourcesDownloadStart()
	{
		// Downloads run one at a time, with retries, and skip files that already exist; the setup
		// is done only on first creation.
		if (_downloadManager == null)
		{
			_downloadManager =  gameObject.AddComponent<csDownloadManager>();
			_downloadManager.DownloadMaxCount = 1;
			_downloadManager.IsDownloadOnly = true;
			_downloadManager.IsSameFileOK = false;
			_downloadManager.IsRetryMode = true;
		}
		List<csStoryImageInfo> list = _storyDatas.getAfterDownloadList ();
		foreach(csStoryImageInfo info in list)
		{
			_downloadManager.addDownloadStoryTexture(info.Url, info.Path, info.FilenameWithEx, info.Version,
			                                         (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, gameObject, null);
		}
	}

	#region blur function
	public void updateVal (float val)
	{
		_blurEf.blurPower = val;
	}
	#endregion // blur function

	#region delegate
	/// <summary>
	/// Every handler added in Awake and initResourceLoadManager is removed here, so destroyed
	/// scenes are not called back. evOptionHistory and evOptionAbort are not removed.
	/// </summary>
	private void OnDestroy()
	{
		if(_cameraWork != null)
		{
			_cameraWork.evCameraWorkEnd -= evCameraWorkEnd;
		}
		if(_resourceLoadmanager != null)
		{
			_resourceLoadmanager.evFinished -= evFinishedLoadRes;
		}
		if(_downloadManager != null)
		{
			_downloadManager.stopAllDownload();
			_downloadManager = null;
		}
		if(_optionMenu != null)
		{
			_optionMenu.evOptionSliderValueChanged -= evOptionSliderValueChanged;
			_optionMenu.evOptionToggleValueChanged -= evOptionToggleValueChanged;
			_optionMenu.evOptionToggleValueChangedWithOption -= evChangedOption;
			_optionMenu.evOptionToggleValueChangedWithOption -= _storyAni.evChangedOption;
		}
		if(_userStatusView != null && _userStatusView.OptionMoneyMenu != null)
		{
			_userStatusView.OptionMoneyMenu.evOptionJump -= evReturnJumpToIdx;
		}
		if(_storyAni != null)
		{
			_storyAni.evFinishedCapture -= evFinishedCapture;
			_storyAni.evFinishedAnimation -= evFinishedAnimation;
			_storyAni.evNeedReset -= evNeedResetStoryDraw;
		}
		if(clearView != null)
		{
			Destroy(clearView);
			clearView = null;
		}

		_storyDatas = null;
		// _storyDataManager is dereferenced without a null check, so this requires Awake to have
		// received swap data.
		_storyDataManager.clearData();
		_storyDataManager = null;
	}
	#endregion // delegate

	#region	DEBUG
	private bool _isDrawing;
	private bool _isResourcesLoading;
	private bool _isFinishedNextResLoad;
	private float _testPlayTime;
	private float _playingTime;
	public GameObject _debugMenu;
	public UIInput _inputDebugJump;
	private csStoryUnlockASAtMessage _unlockAtMessage;
	
	public List<RowData> _debugRowList = new List<RowData> ();
	private List<int> _debugIdxHistory = new List<int> ();
	// The texts of the rows read so far in this story, oldest first (the menu's history).
	private List<string> _listHistoryText = new List<string> ();
	PLAY_PHASE debugphase = PLAY_PHASE.STEP_01_PLAY_01;
	/// <summary>
	/// Progress is saved whenever the app goes to the background, because a mobile OS may end the
	/// process without calling OnDestroy.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			_saveManager.save();
		}
	}

	private void OnGUI()
	{
		if (GM.bDebugMode)
		{
			float w = Screen.width;
			float x = 0;

			float gw = 80;
			float buttonY = 0;
			float buttonSize = 50;

			// Debug buttons stack down the right edge: each 50x50 box starts at y 50 and is
			// followed by a 20 gap, so the next one starts at y 120.
			buttonY += buttonSize;

			x = w - gw;

			float offset = 20;
			GUI.Label(new Rect(w - 50, 0, 50, 25), this._playingTime.ToString("N1") + "s");
			GUI.Label(new Rect(w - 150, 25, 150, 50), this._playPhase.ToString());
			// skip
			if (GUI.Button( new Rect( x, buttonY, buttonSize, buttonSize ), _isSkipToSel ? "SKIPON" : "SKIPOFF" ))
			{
				if (_isSkipToSel)
				{
					_isSkipToSel = false;
				}
				else
				{
					_isSkipToSel = true;
				}
			}
			buttonY += buttonSize + offset;
			
			// super skip
			if(GUI.Button( new Rect( x, buttonY, buttonSize, buttonSize ), "SUPERSKIP" ) && !_isSuperSkip ){
				_isSuperSkip = true;
			}
			buttonY += buttonSize + offset;
			
			// reload
			if( GUI.Button( new Rect( x, buttonY, buttonSize, buttonSize ), "RELOAD" ) ){
				_debugRowList.Clear ();
				_isResourcesLoading = false;
				_isFinishedNextResLoad = false;
				loadStoryNextScene();
			}
			buttonY += buttonSize + offset;
			
			if( GUI.Button( new Rect( x, buttonY, buttonSize, buttonSize ), "JUMP" ) ){
				csStoryDebugRewindPopup.show ();
			}
			buttonY += buttonSize + offset;
			
			if( GUI.Button( new Rect( x, buttonY, buttonSize, buttonSize ), "EXIT" ) ){
				GM.MoveSceneNoStack( csGameManager.SceneState.TOPPAGE, new csSceneSwapData() );
			}
		}
	}

	public void testJumpAtRowData(RowData row)
	{
		Row.setCurrentDataFromRowData(row);
		// Clearing the load flags lets the jumped-to row start its own resource load on the next
		// frames.
		_isResourcesLoading = false;
		_isFinishedNextResLoad = false;
		updateToStory();
	}
	#endregion // DEBUG

	public bool IsDrawing{
		get{return _isDrawing;}
	}
	protected override void Update ()
	{
		base.Update ();
		if (checkUpdateActionEnable())
		{
			this._playingTime += Time.deltaTime;
		}
		// Each frame runs one of two paths: while a text line is being set up, drawSetting runs;
		// otherwise the drawing state is checked and the next row's resources are requested once
		// the type effect is done.
		if( _isPlayText) {
			drawSetting();
		} else {
			bool isReadyForNextRow = checkUpdateEnable() && Draw.isTypeEffectDone();
			if(_isDrawing)
			{
				if(isReadyForNextRow && !_isResourcesLoading)
				{
					if(boolAutoPlay && !_waitAutoDelay && !Row.IsControllTypeAuto && !_storyAni.currentSTAniInfo.isAnotherMode)
					{
						if(C.IsShowStoryDebugLog)MyDebug.Log("is auto play. && start auto play timer .");
						upateAutoToStory();
					}
					// Both flags are set before the load starts, so this block runs only once per
					// row; evFinishedLoadRes with kKEY_RES_LOAD_UPDATE clears _isDrawing and
					// _isResourcesLoading and sets _isFinishedNextResLoad.
					_isFinishedNextResLoad = false;
					_isResourcesLoading = true;
					
					// これから描画される行に見えなかったイメージをダウンロードさせる登録 ・・・2014-11-18
					if (Row.Page == PageType.PLAY)
					{
						Row.setNextRowResources(_listCurrentRowSpriteData);
						_resourceLoadmanager.startLoadFromStory(_listCurrentRowSpriteData, kKEY_RES_LOAD_UPDATE);
					}
					else
					{
						_isResourcesLoading = false;
						_isFinishedNextResLoad = false;
						_isDrawing = false;
					}
				}
			}
		}
		// ------------------------------------------------------
		if( _isDrawing ){
			// text session  ・・・2014-11-18
			if (_isSuperSkip || _isSkipToSel || GM.GameInfo.SkipON)
			{
				_draw.checkTypeEffect();
			}
			return;
		}
		if (!checkUpdateEnable())
		{// update していない場合の処理 ・・・2014-11-18
			return;
		}
		// 別モードなら強制的に切り替え
		if (_storyAni.currentSTAniInfo.isAnotherModeLoop)
		{
			skipProc();
		}
		else if(_isSuperSkip)
		{//スーパースキップなら
			skipProc ();
		}
		else if (_isSkipToSel || GM.GameInfo.SkipON)
		{
			// skip session  ・・・2014-11-18
			skipProc();
		}
		else if (boolOnetimeAutoPlay)
		{
			boolOnetimeAutoPlay = false;
			updateAutoSkip(-1f);
		}
		else if(boolAutoPlay && _draw.isTypeEffectDone() && !Row.IsControllTypeAuto && !_storyAni.currentSTAniInfo.isAnotherMode)
		{
			// オートプレイ時は動く ・・・2014-11-18
			if(_waitAutoDelay)
			{
				updateToStoryForWait();
			}
			else
			{
				upateAutoToStory();
			}
		}
		else
		{
			switch(Row.ControllType)
			{
					// 自動次シナリオに行く
				case ControllType.WAIT_CAM_AUTOPLAY:
					if(!_cameraWork.IsAnimating)
					{
						if (_cameraWork.CamInfo.LoopType == CameraInfo.CamLoopType.NORMAL)
						{
							if (_waitAutoDelay)
							{
								updateToStoryForWait();
							}
							else
							{
								// These rows move on after 0.5; the NODELAY camera row below
								// passes -1 instead.
								updateAutoSkip (0.5f);
							}
						}
					}
					break;

					
				case ControllType.WAIT_IMG1_AUTOPLAY:
				case ControllType.WAIT_IMG2_AUTOPLAY:
				case ControllType.WAIT_IMG3_AUTOPLAY:
				case ControllType.WAIT_IMG4_AUTOPLAY:
				case ControllType.WAIT_IMG5_AUTOPLAY:
				case ControllType.WAIT_IMG6_AUTOPLAY:
				case ControllType.WAIT_IMG7_AUTOPLAY:
				case ControllType.WAIT_EF_BG1_AUTOPLAY:
				case ControllType.WAIT_EF_BG2_AUTOPLAY:
				case ControllType.WAIT_EF_CG1_AUTOPLAY:
				case ControllType.WAIT_EF_CG2_AUTOPLAY:
				case ControllType.WAIT_EF_CG3_AUTOPLAY:
				case ControllType.WAIT_EF_CG4_AUTOPLAY:
				case ControllType.WAIT_EF_F1_AUTOPLAY:
				case ControllType.WAIT_EF_F2_AUTOPLAY:
				case ControllType.WAIT_EF_F3_AUTOPLAY:
				case ControllType.WAIT_BG1_AUTOPLAY:
				case ControllType.WAIT_BG2_AUTOPLAY:
					if (!_draw.isAnimaationingSsSprite(Row.ControllType))
					{
						if (_waitAutoDelay)
						{
							updateToStoryForWait();
						}
						else
						{
							updateAutoSkip (0.5f);
						}
					}
					break;
				case ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
					if(!_cameraWork.IsAnimating)
					{
						if (_cameraWork.CamInfo.LoopType == CameraInfo.CamLoopType.NORMAL)
						{
							if (_waitAutoDelay)
							{
								updateToStoryForWait();
							}
							else
							{
								updateAutoSkip (-1f);
							}
						}
					}
					break;
				case ControllType.AUTOPLAY:
				case ControllType.AUTOPLAY_DISABLE_TOUCH:
				case ControllType.ADD_MESSAGE_DOUBT_FAIL:

					if (_storyAni.isDontShowLabelMode(Row.AnimationStr))
					{
						// まだ用途として、使われていないけど、先送りのエフェクトがたまった時に、発行される予定
						if (_storyAni.isEnableAnotherStoryModeNextRowData())
						{
							// 自動タップ
							updateAutoSkip(0.5f);
						}
					}
					else if (_draw.isTypeEffectDone())
					{
						// 演出が終わったので、テキストエフェクトもきまったので、自動タップ
						if (_waitAutoDelay)
						{
							updateToStoryForWait();
						}
						else
						{
							updateAutoSkip(0.5f);
						}
					}
					break;
				default:
					break;
			}

			// The space key is read only on this last branch, so it has no effect during skip or
			// auto play.
			if(Input.GetKeyDown(KeyCode.Space))
			{//スペースキー押し兼デバッグスキップ
				skipProc ();
			}
		}
	}
	void evFinishedLoadRes (string key)
	{
		// The FIRSTTIME key only resets the play phase. UPDATE ends the per-row resource load
		// started in Update and lets the row loop go on. Any other key, such as
		// kKEY_RES_LOAD_DOUBTS, is ignored here.
		switch(key)
		{
		case kKEY_RES_LOAD_FIRSTTIME:
			this._playPhase = PLAY_PHASE.STEP_01_PLAY_01;
			break;
		case kKEY_RES_LOAD_UPDATE:
			_isDrawing = false;
			_isResourcesLoading = false;
			_isFinishedNextResLoad = true;
			break;
		}
	}
	

	#region play
	// How long auto play leaves a row whose text is typed before it goes on.
	private const float kAUTO_PLAY_WAIT = 1.5f;
	// The doubt animation a doubt row plays.
	[SerializeField] csStoryDoubtPhaseController _doubtPhase;

	/// <summary>
	/// One step of the story. An ended story sends its end, and a doubt row plays its doubt;
	/// otherwise the row the story is at is read and played (drawSetting), going on at once past the
	/// rows that only say where to go (a jump, a past choice, the end). A story played before goes
	/// on from its saved row, with the choices made then. A row being set up is not started again
	/// (a tap can come with the start's own step).
	/// </summary>
	private void updateToStory()
	{
		if (_isPlayText)
		{
			return;
		}
		CancelInvoke("autoSkip");
		_waitAutoDelay = false;
		if (_playType == PlayType.FINISH)
		{
			finishStory();
			return;
		}
		if (_playType == PlayType.DOUBT || _playType == PlayType.NEUTRAL_DOUBT || _playType == PlayType.TEMPDOUBT || _playType == PlayType.TEMPNEUTRAL)
		{
			playDoubt();
			return;
		}
		if (_saveManager.Idx == null && _saveManager.load() && _rowData.checkEnableSavedata(_saveManager.Idx))
		{
			_rowData.setContinueSceneData(_saveManager);
		}
		_rowData.setCurrentDataFromSceneData();
		PageType page = _rowData.Page;
		if (_rowData.IsHaveData && (page == PageType.LINK_JUMP || page == PageType.RETURN_TEXT || page == PageType.OLD_SELECT || page == PageType.QUIT))
		{
			setPage();
			updateToStory();
			return;
		}
		playText();
	}

	/// <summary>
	/// The row playText started, a phase a frame: its pictures not loaded yet are loaded; its sound
	/// and vibration play; a camera move is waited for; then its pictures are drawn, where the story
	/// goes next is set (setPage: the choices show) and its text is set at the player's speed, typed
	/// out unless skipping, all at once, so the row is drawn when the player can answer it.
	/// </summary>
	private void drawSetting()
	{
		switch (_playPhase)
		{
		case PLAY_PHASE.LOAD_RES:
			// The load may end at once (evFinishedLoadRes), so the phase is set first.
			_playPhase = PLAY_PHASE.LOAD_RES_WAIT;
			_rowData.setNextRowResources(_listCurrentRowSpriteData);
			_resourceLoadmanager.startLoadFromStory(_listCurrentRowSpriteData, kKEY_RES_LOAD_FIRSTTIME);
			break;
		case PLAY_PHASE.STEP_01_PLAY_01:
			_isFinishedNextResLoad = false;
			_isDidCam = !_cameraWork.IsAnimating;
			playSound();
			playVibe();
			_playPhase = PLAY_PHASE.STEP_02_WAIT_CAM;
			break;
		case PLAY_PHASE.STEP_02_WAIT_CAM:
			if (_isDidCam)
			{
				_playPhase = PLAY_PHASE.STEP_03_PLAY_02;
			}
			break;
		case PLAY_PHASE.STEP_03_PLAY_02:
			_draw.setSprites(Row.Bg, Row.EfBg, Row.Img, Row.EfCg, Row.Heroine, Row.EfFront);
			SetOnlyData();
			setSettingMessageSpeed(GM.GameInfo.PlaySpeed);
			setText(Row.Content, Row.FontSize, Row.UImgNo, Row.IsChangedContent, Row.CurrentShowImgCount(), Row.ControllType, Row.Page, !IsSkip && !_isSuperSkip, Row.UCharNo, Row.FrameType);
			if (Row.IsChangedContent && !string.IsNullOrEmpty(Row.Content))
			{
				_listHistoryText.Add(Row.Content);
			}
			_playPhase = PLAY_PHASE.STEP_04_END;
			_isPlayText = false;
			_isDrawing = true;
			_drawTime = _playingTime;
			break;
		}
	}

	// The end of the story: of its stage, its route, a side story or the scene; the reply says what follows.
	private void finishStory()
	{
		_playType = PlayType.NONE;
		if (_storyDatas.StageEndFlag)
		{
			sendEndStage(_rowData.Idx.ToString());
		}
		else if (_storyDatas.RouteEndFlag)
		{
			sendEndRoute();
		}
		else if (_storyType == StoryType.SIDESTORY)
		{
			sendEndSideScene(_storyDatas.SceneMasterId);
		}
		else
		{
			checkEndScene();
		}
	}

	// A doubt row's doubt: the animation of its result over the row's character, the result recorded.
	private void playDoubt()
	{
		DoubtResult result = _rowData.CheckDoubt();
		_isDoubtEffectNow = true;
		_doubtPhase.evDoubtEnd += evDoubtEnd;
		_doubtPhase.drawDoubtAnimation(_rowData.IsUImgNoIsIndex ? _draw.TalkChars[_rowData.UImgNoToIndex] : null,
			result == DoubtResult.Success ? csStoryDoubtPhaseController.DoubtType.DoubtTrue
			: result == DoubtResult.Neutral ? csStoryDoubtPhaseController.DoubtType.DoubtNeutral : csStoryDoubtPhaseController.DoubtType.DoubtFalse);
		GM.sendTestRecordDoubts(_storyDatas.SceneMasterId, _rowData.Idx.ToString(), _rowData.Content, _rowData.UCharNo.ToString(), result);
	}

	// The doubt played: the story goes on with the row after it.
	private void evDoubtEnd(csStoryDoubtPhaseController.DoubtType doubtType)
	{
		_doubtPhase.evDoubtEnd -= evDoubtEnd;
		_isDoubtEffectNow = false;
		_playType = PlayType.PLAY;
		_rowData.setNextDataFromSceneData();
		updateToStory();
	}

	/// <summary>
	/// The player's tap on the story screen: text being typed is shown whole; a row drawn goes on to
	/// the next.
	/// </summary>
	public void OnClick()
	{
		if (!checkMessageEnable())
		{
			return;
		}
		if (!_draw.isTypeEffectDone())
		{
			_draw.checkTypeEffect();
		}
		else if (!_isDrawing && checkUpdateEnable())
		{
			updateToStory();
		}
	}

	// The player's pick of a choice (csSelectObj): kept in the save, and the story goes on at its link.
	private void evSelected(SelectData data)
	{
		setSelectData(data.localId, data.masterId, data.link);
		_isSuperSkip = false;
		_playType = PlayType.PLAY;
		setJumpPage(data.link);
		updateToStory();
	}

	// Skipping: the row's text is shown whole and the story goes on.
	private void skipProc()
	{
		_draw.checkTypeEffect();
		updateToStory();
	}

	// Auto play, the row's text typed: it goes on after the auto play's wait.
	private void upateAutoToStory()
	{
		updateAutoSkip(kAUTO_PLAY_WAIT);
	}

	/// <summary>
	/// The story goes on by itself after delay seconds (at once when it is negative). A row with a
	/// delay of its own waits until that has passed since it was drawn (updateToStoryForWait).
	/// </summary>
	private void updateAutoSkip(float delay)
	{
		if (!isPassedDelayTime)
		{
			_waitAutoDelay = true;
		}
		else if (delay < 0f)
		{
			updateToStory();
		}
		else if (!IsInvoking("autoSkip"))
		{
			Invoke("autoSkip", delay);
		}
	}

	// The step auto play waited for, unless the story may no longer go on (a popup, the menu).
	private void autoSkip()
	{
		if (!_isDrawing && checkUpdateEnable())
		{
			updateToStory();
		}
	}

	private void updateToStoryForWait()
	{
		if (isPassedDelayTime)
		{
			updateToStory();
		}
	}

	// The message at the bottom of the screen that the story took an HP ticket, when it did.
	private void showBottomMessage(bool isUsedTicket)
	{
		if (isUsedTicket)
		{
			csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("ST000001"));
		}
	}
	#endregion // play

	#region event
	// The story's animations capture the screen, play over it, and may ask for the pictures again.
	private void evFinishedCapture()
	{
		_isCaptureNow = false;
	}

	private void evFinishedAnimation()
	{
		_isFadeNow = false;
	}

	private void evNeedResetStoryDraw()
	{
		_draw.resetDrawObjs();
	}

	private void evCameraWorkEnd()
	{
		_isDidCam = true;
	}

	// The menu's history: the rows read so far in the scrolling popup, which the story waits behind.
	private void evOptionHistory()
	{
		csPopup.showPopupLScrollOk(string.Empty, string.Empty, string.Join("\n", _listHistoryText.ToArray()), null, null, null);
	}

	// Leaving the story from its menu: the place is kept (the save, and the server's bookmark).
	private void evOptionAbort()
	{
		saveData(false);
		sendSetSiori(_rowData.Idx.ToString(), string.Empty, _saveManager.SelectInfo, "0", string.Empty, _saveManager.SelectLink, string.Empty);
		OnMoveToHome(true, null);
	}

	private void evOptionSliderValueChanged(float value)
	{
		setSettingMessageSpeed(GM.GameInfo.PlaySpeed);
	}

	private void evOptionToggleValueChanged(csStoryMenuBase.ToggleOption option, bool value)
	{
		if (option == csStoryMenuBase.ToggleOption.IsPlay)
		{
			setSettingAutoPlay(value);
		}
	}

	// An option changed: a row waiting to go on by itself waits no more (auto play may be off now).
	private void evChangedOption(csStoryMenuBase.ToggleOption option)
	{
		CancelInvoke("autoSkip");
		_waitAutoDelay = false;
	}

	// A jump to the row of this idx (the debug JUMP, MONEY's option menu).
	private void evReturnJumpToIdx(int idx)
	{
		_rowData.setPrevDataAtIdx(idx);
		_playType = PlayType.PLAY;
		_isResourcesLoading = false;
		_isFinishedNextResLoad = false;
		updateToStory();
	}
	#endregion // event
}
