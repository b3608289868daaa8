/*
 * Loads one story scenario from the server and turns it into the story data the player uses.
 * LoadScenario shows the loading screen, can read the previous scenario text from disk, and sends
 * the request with receiveData as the reply handler. For a good result, receiveData clears
 * _storyDatas and starts parsingProcMainStory, which fills the data over several frames and then
 * hands off to loadImageCheckProc. That step can queue image downloads and polls until the
 * download queue is empty, then runs LoadImages. LoadImages ends in evFinishResourcesLoad, which
 * saves the scenario text and sends the stored callback message. Init must run before
 * LoadScenario, because the parse and the finish step use the managers and callback fields that
 * those two calls set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;


public class csLoadStoryManager : MonoBehaviour
{
	/// <summary>
	/// Set true by LoadScenario and cleared only in evFinishResourcesLoad, so it stays true if a
	/// reply is empty or never leads to the finish handler.
	/// </summary>
	[HideInInspector]
	public bool isLoading = false;
	
	/// <summary>
	/// Can be assigned in the inspector; if it is still null, receiveData adds one on the first
	/// good reply, set to download-only, same-file-not-OK and retry mode.
	/// </summary>
	[SerializeField]
	private csDownloadManager _downloadManager;
	/// <summary>
	/// Supplied by Init, cleared for each reply and refilled by the parse. Some projects cast it to
	/// csStoryDatasDetect or csStoryDatasThief, so for those projects the instance must pass those
	/// casts or the next call on the cast result throws.
	/// </summary>
	private csStoryDatas _storyDatas;
	/// <summary>
	/// Texture store keyed by image name; evFinishedLoad and loadZMGTexture write into it, and
	/// loadFile checks it before loading.
	/// </summary>
	private csStoryDataManager _dataManager;
	/// <summary>
	/// Fetched lazily from the game manager's NetMgr on the first LoadScenario call and reused
	/// afterwards.
	/// </summary>
	private csNetManager _netManager;
	/// <summary>
	/// Created as a component by initResourceLoadManager; its finish and progress events are routed
	/// to this class's handlers.
	/// </summary>
	private csStoryResourceLoadManager _resourceLoadmanager;
	
	/// <summary>
	/// Raw JSON text of the last scenario. It is read from disk only when C.IsCompareStoryJSon is
	/// set, replaced with the newly received text, and written back in DoFinishCall. When it is
	/// null or empty, nothing is saved.
	/// </summary>
	private string _lastScenario = null;
	/// <summary>
	/// Cleared when a single image load finishes in evFinishedLoad, or when loadFile skips the
	/// load.
	/// </summary>
	private bool _loaddingAscyncFlag = false;

	/// <summary>
	/// Target object and method name stored by LoadScenario; DoFinishCall sends the message to the
	/// target once loading finishes.
	/// </summary>
	private GameObject _objCallBack = null;
	private string _messageCallBack = null;
	private bool _isDifferenceLoad = false;
	
	/// <summary>
	/// Receives localized status text when loading starts and when it finishes.
	/// </summary>
	public delegate void ProcessName(string name);
	public event ProcessName evProcessName;
	
	/// <summary>
	/// Receives the localized progress text with the percentage already substituted in.
	/// </summary>
	public delegate void ProcessPersent(string per);
	public event ProcessPersent evProcessPersent;
	
	/// <summary>
	/// Receives used heap in whole MiB as text; integer division drops the remainder, so 52,953,088
	/// bytes reports "50".
	/// </summary>
	public delegate void ProcessMemory(string heapSize);
	public event ProcessMemory evProcessMemory;


	/// <summary>
	/// Both Awake and Init go through the null check, so only one resource load manager is added
	/// and its handlers are subscribed once.
	/// </summary>
	void Awake()
	{
		if(_resourceLoadmanager == null) initResourceLoadManager();
	}

	
	/// <summary>
	/// The guard matters: a second subscription would make evFinishResourcesLoad run twice per
	/// finish, sending the callback message twice.
	/// </summary>
	private void initResourceLoadManager(){
		if(_resourceLoadmanager == null){
			_resourceLoadmanager = gameObject.AddComponent<csStoryResourceLoadManager>();
			_resourceLoadmanager.evFinished += evFinishResourcesLoad;
			_resourceLoadmanager.evProgress += evProgressResourceLoad;
		}
	}
	
	/// <summary>
	/// Must be called before LoadScenario. It resets the stored scenario text and passes the data
	/// manager on to the resource load manager.
	/// </summary>
	public void Init(csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		_lastScenario = null;
		_dataManager = dataManager;
		_storyDatas = storyDatas;

		if(_resourceLoadmanager == null) initResourceLoadManager();

		_resourceLoadmanager.Init(_dataManager);
	}

	/// <summary>
	/// Stops pending downloads and unsubscribes the handlers. It relies on Awake having created the
	/// resource load manager.
	/// </summary>
	void OnDestroy(){
		
		if(_downloadManager!=null) _downloadManager.stopAllDownload();
		
		_dataManager = null;
		_storyDatas = null;
		
		_resourceLoadmanager.evFinished -= evFinishResourcesLoad;
		_resourceLoadmanager.evProgress -= evProgressResourceLoad;
		_resourceLoadmanager = null;
	}

	/// <summary>
	/// Only sends the request. The reply arrives later in receiveData, and the callback object gets
	/// its message only when evFinishResourcesLoad runs.
	/// </summary>
	public void LoadScenario(string[] keyValues, csNetManager.Url_Type type, GameObject callbackObject, string callbackMessage, bool isDifferenceLoad)
	{
		csStoryLoading.Show();

		isLoading = true;
		
		if(evProcessName != null) evProcessName(C.GM().GetLocalStringFromXML("LT000009"));
		// Integer division by 1024*1024 gives whole MiB, for example 104,857,600 bytes gives
		// "100".
		if(evProcessMemory != null) evProcessMemory((Profiler.usedHeapSize / (1024 * 1024)).ToString());
		
		// Read before the request goes out, so receiveData has the previous text to compare
		// against.
		if(C.IsCompareStoryJSon)
		{
			_lastScenario = LoadLastScenario();
		}
		
		if(_netManager == null)
		{
			_netManager = csGameManager.ShareInstance<csGameManager>().NetMgr;
		}
		
		// Stored for the later finish step, which runs after the reply has been parsed and any
		// downloads are done.
		_objCallBack = callbackObject;
		_messageCallBack = callbackMessage;
		_isDifferenceLoad = isDifferenceLoad;
		
		_netManager.SendPacket(keyValues, type, gameObject, receiveData);
	}
	
	/// <summary>
	/// Polls every 0.1 seconds. While downloads are pending it starts a fresh copy of itself
	/// instead of looping, so StopAllCoroutines in loadImageCheckProc ends the chain. When the
	/// queue is empty it starts the next-image registration and LoadImages together.
	/// </summary>
	private IEnumerator afterDownloadImageCheck(JSONObject jso)
	{
		yield return new WaitForSeconds(0.1f);

		if(_downloadManager.checkHaveDownloadCount())
		{
			StartCoroutine(afterDownloadImageCheck(jso));
		}
		else
		{
			StartCoroutine(delayAfterDownloadStart(jso));
			StartCoroutine(LoadImages());
		}
	}
	
	// シナリオjsonを読み込む
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty reply returns false without touching any state, so the loading screen
		// stays up and isLoading remains true.
		if(jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		
		// Exposes the data manager to SceneData only while this method runs; it is set back to
		// null at the end.
		if(C.IsShowStoryDataManagerDebugLog)
		{
			SceneData.dataManager = _dataManager;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		
		if(jsoUtil.jsoResultCheck(jso))
		{
			// Stored straight away; parsingProcMainStory reads the same field and writes it again
			// together with the other status values.
			string dateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
			C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = dateTime;
			
			if(C.IsCompareStoryJSon)
			{
				// The previous text is parsed only when it is non-empty; otherwise
				// ScenarioUpdateCheck receives null and does no comparison.
				JSONObject lastJso = _lastScenario != null && _lastScenario.Length > 0 ? new JSONObject(_lastScenario): null;
				
				jso = ScenarioUpdateCheck(jso, lastJso);
				// ScenarioUpdateCheck returns the downloaded object in every branch, so it is
				// never the same reference as lastJso, and the stored text is always replaced with
				// the new reply.
				if(jso != lastJso)
				{
					_lastScenario = jsonStr;
				}
			}

			// Created only once, on the first successful reply, with download-only,
			// same-file-not-OK and retry settings.
			if(_downloadManager == null)
			{
				_downloadManager = gameObject.AddComponent<csDownloadManager>();
				_downloadManager.IsDownloadOnly = true;
				_downloadManager.IsSameFileOK = false;
				_downloadManager.IsRetryMode = true;
			}
			
			// Cleared before parsing so rows from an earlier reply do not mix with the new ones.
			// For URL types not listed below, the data is cleared and nothing is parsed.
			_storyDatas.clearData();
			switch(type)
			{
			case csNetManager.Url_Type.STGetScenario:
			case csNetManager.Url_Type.STGetSideScenario:
			case csNetManager.Url_Type.STGetSiori:
			case csNetManager.Url_Type.TestGetScenario: // Test用 問題があるのならそのJSON返却とエラー吐く
				parsingMainStory(jso);
				break;
			}

		}
		else
		{
			// An error result shows the error popup, whose callback leaves the scene.
			switch(type)
			{
			case csNetManager.Url_Type.STGetScenario:
			case csNetManager.Url_Type.STGetSideScenario:
			case csNetManager.Url_Type.STGetSiori:
			case csNetManager.Url_Type.TestGetScenario:
				csPopup.showPopupOK(string.Empty, 
				                    csGameManager.GetLocalString("ER000006"), 
				                    csGameManager.GetLocalString("ER000007"), 
				                    delegate(string key)
				{
					if(C.kPROJECT == C.PROJECT.DETECT2)
					{
						C.GM().MoveSceneTitle();
					}
					else if(C.kPROJECT == C.PROJECT.SUMATORI)
					{
						C.GM().MoveSceneTitle();
					}
					else
					{
						C.GM().MoveSceneHome();
					}
				}, null);

				// For these two projects nothing is parsed, so leaving through the popup's
				// callback is the only way forward.
				if(C.kPROJECT == C.PROJECT.DETECT2)
				{
					Debug.Log("VVVVVV");
				}
				else if(C.kPROJECT == C.PROJECT.SUMATORI)
				{
					Debug.Log("VVVVVV");
				}
				else
				{
					// Parsing still goes ahead so that a retry has data to work with.
					// 警告 読み込み失敗した場合にもリトライ前提で読み込みを行う
					parsingMainStory(jso);
				}
				

				break;
			}
		}

		if(C.IsShowStoryDataManagerDebugLog)
		{
			SceneData.dataManager = null;
		}



		// Returns true for any non-empty reply, whether the result check passed or failed.
		return true;
	}

	/// <summary>
	/// Waits one frame, hides the loading indicator for projects other than MONEY, and then
	/// finishes through loadNewVersion.
	/// </summary>
	private IEnumerator LoadImages(){
		
		yield return null;
		
		
		// DetectではStopLoading()を実行しないので、ここでは一旦StopLoading()を実行しておく。
		if(C.kPROJECT != C.PROJECT.MONEY){
			C.GM().StopLoading();
		}
		
		loadNewVersion();
	}
	
	/// <summary>
	/// Callback for a single image load. A null texture or name is only logged, and the texture is
	/// still stored under that name. The flag is cleared on every path.
	/// </summary>
	private void evFinishedLoad(string name, Texture tex)
	{
		if(tex == null){
			MyDebug.Log("LoadStoryManager LoadFailImage = " + name);
		}
		
		if(name == null){
			MyDebug.Log("LoadStoryManager LoadFailImage image name NULL");
		}

		if(_dataManager == null){
			Debug.Log("_dataManager NULL ??? ");
			_loaddingAscyncFlag = false;
			return;
		}
		_dataManager.setTexDatas(name, tex);
		
		_loaddingAscyncFlag = false;
	}
	
	/// <summary>
	/// Skips names that are empty or already in the data manager. Otherwise it adds a new
	/// ResourcesLoadFromLocal component for each call, which loads the image from the converted
	/// asset bundle path and reports back through evFinishedLoad.
	/// </summary>
	private void loadFile(string name)
	{
		csGameManager gmanager = csGameManager.ShareInstance<csGameManager>();
		
		if(!string.IsNullOrEmpty(name) && !_dataManager.isHaveTexData(name))
		{
			// ファイル名を加工して取得しなおす
			string filename =  csAssistFunc.ConvertAssetBundleImageToFilename(name);
			string path = csAssistFunc.ConvertAssetBundleImageToPath(name);
			string platform =(Application.platform == RuntimePlatform.Android)?"Android/":"iOS/";
			
			ResourcesLoadFromLocal resLoad = gameObject.AddComponent<ResourcesLoadFromLocal>();
			resLoad.LoadFromAssetbundleSingleImage(ResourcesLoadFromLocal.pathForDocumentsFile(path), 
			                                       filename, 
			                                       name, 
			                                       evFinishedLoad);
		}else{
			_loaddingAscyncFlag = false;
		}
	}
	
	
	/// <summary>
	/// Overload that defaults needCheck to false, so the call goes straight to LoadImages with no
	/// download step.
	/// </summary>
	private void loadImageCheckProc(JSONObject jso)
	{
		loadImageCheckProc(jso, false);
	}
	
	/// <summary>
	/// Overload that defaults isFirstStory to false, so prefetch images are queued when the
	/// download step runs.
	/// </summary>
	private void loadImageCheckProc(JSONObject jso, bool needCheck)
	{
		loadImageCheckProc(jso, needCheck, false);
	}
	
	/// <summary>
	/// The download path runs only when both C.IsBGDownloadEveryTime and needCheck are true. The
	/// parse calls with needCheck true and isFirstStory false.
	/// </summary>
	private void loadImageCheckProc(JSONObject jso, bool needCheck, bool isFirstStory)
	{
		if(C.kPROJECT != C.PROJECT.MONEY){
			C.GM().DrawLoading();
		}
		
		// 強制ダウンロードを行う
		int cnt = 0;
		
		if(C.IsBGDownloadEveryTime && needCheck)
		{
			if(!isFirstStory)
			{
				// 次のストーリーで必要な画像は先行ダウンロードしておく
				cnt = jsoUtil.jsoIntRead(jso, "res_data", "pres_sce_img_cnt");
				
				// Queues each prefetch image at screen size. A "/" is appended to the path and "."
				// is put before the type, so type "png" becomes ".png".
				for(int i=0; i<cnt; i++)
				{
					string url = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_url");
					int version = jsoUtil.jsoIntRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_ver");
					string imaName = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img",i, "pres_sce_img_name");
					string path = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_path") + "/";
					string ex = "." + jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_type");
					
					csStoryImageInfo fileInfo  = new csStoryImageInfo(url, path, imaName, version, ex);
					
					_downloadManager.addDownloadStoryTexture(fileInfo.Url, 
					                                         fileInfo.Path, 
					                                         fileInfo.FilenameWithEx, 
					                                         fileInfo.Version, 
					                                         (int)C.kSC_WIDTH, 
					                                         (int)C.kSC_HEIGHT, 
					                                         gameObject, 
					                                         null);
				}
			}
			
			// Cancels any polling or loading coroutine started by an earlier call, so only one
			// chain leads to the finish step.
			StopAllCoroutines();
			
			// ファイルダウンロード中はファイルアクセスしないように
			if(_downloadManager.checkHaveDownloadCount())
			{
				StartCoroutine(afterDownloadImageCheck(jso));
			}
			else
			{
				StartCoroutine(delayAfterDownloadStart(jso));
				StartCoroutine(LoadImages());
			}
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(LoadImages());
		}
	}

	/// <summary>
	/// Waits one frame, then records each next-scene image entry in _storyDatas. It only registers
	/// the images and starts no download.
	/// </summary>
	private IEnumerator delayAfterDownloadStart(JSONObject jso)
	{
		yield return null;
		
		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "next_sce_img_cnt");

		for(int i=0; i<cnt; i++)
		{
			string url = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_url");
			int version = jsoUtil.jsoIntRead(jso, "res_data", "next_sce_img", i, "next_sce_img_ver");
			string imaName = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_name");
			string path = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_path") + "/";
			string ex = "." + jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img",i, "next_sce_img_type");
			
			csStoryImageInfo fileInfo  = new csStoryImageInfo(url, path, imaName, version, ex);

			_storyDatas.addData(fileInfo);
		}
	}
	
	/// <summary>
	/// Spreads the parse across frames with yield return null. The order is status, titles,
	/// project-specific data, choices, chosen entries, then scene rows (with a yield every 20
	/// rows), progress counts, and finally the image check step.
	/// </summary>
	private IEnumerator parsingProcMainStory(JSONObject jso)
	{
		yield return null;
		if(C.kPROJECT != C.PROJECT.MONEY){
			C.GM().DrawLoading();
		}
		
		yield return null;
		
		// ステータス情報
		string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
		string nextHPRecoverTime  = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
		string maxHPRecoverTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
		// The HP string is converted through csAssistFunc.ToInt before it is stored.
		C.GM().GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
		C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoverTime;
		C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime = maxHPRecoverTime;



		int canBillingCoin = jsoUtil.jsoIntRead(jso, "res_data", "can_billing_coin");
		C.GM().GameInfo.StatusInfo.canBillingCoin = canBillingCoin;
		
		
		csGameManager.jsoParsingSenarioDefaultInfo(jso);
		
		
		// Runs after jsoParsingSenarioDefaultInfo, so this zero takes precedence over any value
		// set in that call.
		C.GM().GameInfo.CurrentStoryInfo.NeedHPTicket = 0;
		
		// 上部タイトル情報
		string stageTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
		string stageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
		string sceneMasterId = jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id");
		string sceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
		// Each flag counts as true only when the integer read is exactly 1.
		bool stageEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "stage_ed_flag") == 1;
		bool sceneEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "scene_ed_flag") == 1;
		bool routeEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "route_ed_flag") == 1;
		bool seasonEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "season_ed_flag") == 1;
		string edType = jsoUtil.jsoStringRead(jso, "res_data", "ed_type");
		bool firstBadEndFlag = jsoUtil.jsoIntRead(jso, "res_data", "first_bad_end") == 1;
		
		// detect だけ特殊
		string sceneType = jsoUtil.jsoStringRead(jso, "res_data", "sce_type");
		string scenePartType = jsoUtil.jsoStringRead(jso, "res_data", "sce_part_type");
		bool isPartStartFlag = jsoUtil.jsoIntRead(jso, "res_data", "part_start_flag") == 1;
		
		// datas初期化
		switch(C.kPROJECT)
		{
		case C.PROJECT.THIEF:
			_storyDatas.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
			                    stageEdFlag, sceneEdFlag, routeEdFlag, seasonEdFlag, edType, firstBadEndFlag); 
			break;
		case C.PROJECT.DETECT:
			csStoryDatasDetect storyDatasNakata = _storyDatas as csStoryDatasDetect;

			storyDatasNakata.clearData();
			{
				string detectId = jsoUtil.jsoStringRead(jso, "res_data", "detect_id");
				string suspectId = jsoUtil.jsoStringRead(jso, "res_data", "suspect_id");
				string decisionId = jsoUtil.jsoStringRead(jso, "res_data", "decision_id");
				string groupId = jsoUtil.jsoStringRead(jso, "res_data", "sce_group_id");
				storyDatasNakata.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
				                  stageEdFlag, sceneEdFlag, routeEdFlag, sceneType, scenePartType, isPartStartFlag, edType, firstBadEndFlag,
				                  groupId, detectId, suspectId, decisionId);
			}

			{
				// Suspect
				string strSuspect = "suspect";
				int suspectCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_cnt");
				// One SuspectData is added for each index below suspect_cnt. A count of zero adds
				// none.
				for(int i = 0; i < suspectCnt; i++)
				{
					string suspectPersnalId = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");

					string charNo = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "char_no");
					string relationship = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "relationship");
					string pt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "pt");
					string hint = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "hint");
					string link = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link");
					string linkOver = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_over");
					string linkMax = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_max");

					string playCnt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, string.Empty);

					SuspectData addData = new SuspectData(suspectPersnalId, charNo, relationship, pt, hint, link, playCnt);
					storyDatasNakata.addSuspectData(addData);
				}

				// 以下、全体のsuspect情報から展開する必要が出てきたので解析主義
				//  変更前は使っていなかった

				{
					string strSuspectMaster = "suspect_master";
					int suspectMasterCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_master_cnt");

					for(int i = 0; i < suspectCnt; i++)
					{
						string suspect_id = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");
						string limit = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "limit");
						string linkDicision = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_dicision");

						SuspectMasterData addData = new SuspectMasterData(suspect_id, limit, linkDicision);
					}
				}


			}


			break;
		case C.PROJECT.DETECT2:
			csStoryDatasDetect storyDatasNakata_Detect2 = _storyDatas as csStoryDatasDetect;

			storyDatasNakata_Detect2.clearData();
			{
				string detectId = jsoUtil.jsoStringRead(jso, "res_data", "detect_id");
				string suspectId = jsoUtil.jsoStringRead(jso, "res_data", "suspect_id");
				string decisionId = jsoUtil.jsoStringRead(jso, "res_data", "decision_id");
				string groupId = jsoUtil.jsoStringRead(jso, "res_data", "sce_group_id");
				storyDatasNakata_Detect2.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
				                         stageEdFlag, sceneEdFlag, routeEdFlag, sceneType, scenePartType, isPartStartFlag, edType, firstBadEndFlag,
				                         groupId, detectId, suspectId, decisionId);
			}
			
			{
				// Suspect
				string strSuspect = "suspect";
				int suspectCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_cnt");
				for(int i = 0; i < suspectCnt; i++)
				{
					string suspectPersnalId = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");

					string charNo = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "char_no");
					string relationship = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "relationship");
					string pt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "pt");
					string hint = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "hint");
					string link = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link");
					string linkOver = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_over");
					string linkMax = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_max");

					string playCnt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, string.Empty);

					SuspectData addData = new SuspectData(suspectPersnalId, charNo, relationship, pt, hint, link, playCnt);
					storyDatasNakata_Detect2.addSuspectData(addData);
				}

				// 以下、全体のsuspect情報から展開する必要が出てきたので解析主義
				//  変更前は使っていなかった
				{
					string strSuspectMaster = "suspect_master";
					int suspectMasterCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_master_cnt");

					for(int i = 0; i < suspectCnt; i++)
					{
						string suspect_id = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");
						string limit = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "limit");
						string linkDicision = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_dicision");

						SuspectMasterData addData = new SuspectMasterData(suspect_id, limit, linkDicision);
					}
				}
			}
			break;

		case C.PROJECT.SUMATORI:
			csStoryDatasDetect storyDatasNakata_Sumatori = _storyDatas as csStoryDatasDetect;

			storyDatasNakata_Sumatori.clearData();
			{
				string detectId = jsoUtil.jsoStringRead(jso, "res_data", "detect_id");
				string suspectId = jsoUtil.jsoStringRead(jso, "res_data", "suspect_id");
				string decisionId = jsoUtil.jsoStringRead(jso, "res_data", "decision_id");
				string groupId = jsoUtil.jsoStringRead(jso, "res_data", "sce_group_id");
				storyDatasNakata_Sumatori.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
				                                 stageEdFlag, sceneEdFlag, routeEdFlag, sceneType, scenePartType, isPartStartFlag, edType, firstBadEndFlag,
				                                 groupId, detectId, suspectId, decisionId);
			}
			
			{
				// Suspect
				string strSuspect = "suspect";
				int suspectCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_cnt");
				for(int i = 0; i < suspectCnt; i++)
				{
					string suspectPersnalId = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");
					
					string charNo = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "char_no");
					string relationship = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "relationship");
					string pt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "pt");
					string hint = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "hint");
					string link = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link");
					string linkOver = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_over");
					string linkMax = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_max");
					
					string playCnt = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, string.Empty);
					
					SuspectData addData = new SuspectData(suspectPersnalId, charNo, relationship, pt, hint, link, playCnt);
					storyDatasNakata_Sumatori.addSuspectData(addData);
				}
				
				// 以下、全体のsuspect情報から展開する必要が出てきたので解析主義
				//  変更前は使っていなかった
				{
					string strSuspectMaster = "suspect_master";
					int suspectMasterCnt = jsoUtil.jsoIntRead(jso, "res_data", "suspect_master_cnt");

					for(int i = 0; i < suspectCnt; i++)
					{
						string suspect_id = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "suspect_id");
						string limit = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "limit");
						string linkDicision = jsoUtil.jsoStringRead(jso, "res_data", strSuspect, i, "link_dicision");

						SuspectMasterData addData = new SuspectMasterData(suspect_id, limit, linkDicision);
					}
				}
			}
			break;

		case C.PROJECT.MONEY:
			_storyDatas.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
			                    stageEdFlag, sceneEdFlag, routeEdFlag, seasonEdFlag, edType, firstBadEndFlag);
			break;
		default:
			_storyDatas.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
			                    stageEdFlag, sceneEdFlag, routeEdFlag, seasonEdFlag, edType, firstBadEndFlag);
			break;
		}
		
		yield return null;
		
		int scenarioCnt = 0;
		int selectCnt = 0;
		int selectedCnt = 0;
		
		scenarioCnt = jsoUtil.jsoIntRead(jso, "res_data", "scenario_cnt");
		selectCnt = jsoUtil.jsoIntRead(jso, "res_data", "select_cnt");
		selectedCnt = jsoUtil.jsoIntRead(jso, "res_data", "selected_cnt");
	
		if(C.IsShowStoryDebugLog)
		{
			MyDebug.Log("cnt" + scenarioCnt);
		}
		
		// Each entry of the choice array becomes a SelectData. Only the THIEF project reads
		// is_correct, which counts as true only for the exact string "Y".
		for(int i=0; i < selectCnt; i++)
		{
			string localId = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "choice_local_id");
			string masterId = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "choice_info_master_id");
			string link = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "link");
			string text = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "choice_text");
			string type = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "expression_type");
			
			SelectData data = new SelectData();
			
			data.localId = localId;
			data.masterId = masterId;
			data.link = link;
			data.text = text;
			data.type = type;
			
			if(C.kPROJECT == C.PROJECT.THIEF)
			{
				string isCorrect = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "is_correct");
				
				data.isCorrect = isCorrect.Equals("Y");
			}
			_storyDatas.addData(data);
		}
		
		yield return null;
		
		// For chosen entries, the small_id field is stored into the link member.
		for(int i=0; i < selectedCnt; i++)
		{
			string localId = jsoUtil.jsoStringRead(jso, "res_data", "selecteds", i, "choice_local_id");
			string link = jsoUtil.jsoStringRead(jso, "res_data", "selecteds", i, "small_id");
			
			SelectedData data = new SelectedData();
			
			data.localId = localId;
			data.link = link;
			
			_storyDatas.addData(data);
		}
		
		yield return null;
		
		// In THIEF, a row whose page is "CS" turns off storing until a row whose page is "CE". The
		// marker rows themselves are never stored, so pages A, CS, B, CE, C store only A and C.
		bool isEnableSceData = true;
		
		// Rebuilt from scratch for each reply from the position data of every stored row.
		_storyDatas.ListUsedPosKey.Clear();

		for(int i = 0; i < scenarioCnt; i++)
		{
			int idx = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "idx");
			string small_id = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "small_id");
			string page = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "page");
			string actionId = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "action_id");
			string link = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "link");
			string content = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "content");
			string mouth_frame = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "mouth_frame");
			string animation = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "animation");
			string sound = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "sound");
			string bgm = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "bgm");
			bool vib = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "vib") == 1;
			int u_char_no = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "u_char_no");
			int u_char_no2 = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "u_char_no2");
			int u_img_no = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "u_img_no");
			string heroine = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "heroine");
			
			// Each array holds as many slots as the numbered JSON keys. The key suffix j starts at
			// 1 while the array index ir starts at 0, so slot 0 holds btn1 and btn1_p.
			string[] btn = new string[1];
			string[] btn_p = new string[1];
			
			for(int ir = 0, j = 1; ir < 1; ir++, j++)
			{
				btn[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "btn" + j);
				btn_p[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "btn" + j + "_p");
			}
			
			string[] ef_f = new string[3];
			string[] ef_f_p = new string[3];
			
			for(int ir = 0, j = 1; ir < 3; ir++, j++)
			{
				ef_f[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_f" + j);
				ef_f_p[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_f" + j + "_p");
			}
			
			string[] ef_cg = new string[4];
			string[] ef_cg_p = new string[4];
			
			for(int ir = 0, j = 1; ir < 4; ir++, j++)
			{
				ef_cg[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_cg" + j);
				ef_cg_p[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_cg" + j + "_p");
			}
			
			string[] ef_bg = new string[2];
			string[] ef_bg_p = new string[2];
			
			for(int ir = 0, j = 1; ir < 2; ir++, j++)
			{
				ef_bg[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_bg" + j);
				ef_bg_p[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_bg" + j + "_p");
			}
			
			string[] bg = new string[2];
			string[] bg_p = new string[2];
			
			for(int ir = 0, j = 1; ir < 2; ir++, j++)
			{
				bg[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "bg" + j);
				bg_p[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "bg" + j + "_p");
			}
			
			// Seven image slots read img1..img7 together with their img1_p..img7_p position
			// strings.
			string[] imgs = new string[7];
			string[] imgPos = new string[7];
			
			for(int ir = 0, j = 1; ir < 7; ir++, j++)
			{
				imgs[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "img" + j);
				imgPos[ir] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "img" + j + "_p");
			}
			
			byte controller = jsoUtil.jsoByteRead(jso, "res_data", "scenarios", i, "controller");
			string cam = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "cam");
			byte frame = jsoUtil.jsoByteRead(jso, "res_data", "scenarios", i, "frame");
			string framePosition = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "frame_position");
			byte fontsize = jsoUtil.jsoByteRead(jso, "res_data", "scenarios", i, "fontsize");
			string priority = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "priority");
			string alpha = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "alpha");
			string translate = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "translate");
			string dof = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "dof");
			string shader = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "shader");
			string delay = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "delay");
			string frameColor = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "frame_color");
			string warp = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "warp");

			if(C.kPROJECT == C.PROJECT.THIEF)
			{
				if(page.Equals("CS"))
				{
					isEnableSceData = false;
					continue;
				}
				else if(page.Equals("CE"))
				{
					isEnableSceData = true;
					continue;
				}
			}
			
			if(isEnableSceData)
			{
				SceneData sd = new SceneData();
				
				sd.setData(idx, small_id, page, actionId, link, content, mouth_frame, animation, 
				           sound, bgm, vib, u_char_no, u_char_no2, u_img_no, 
				           frame, framePosition, controller, cam, fontsize, priority, alpha, translate, dof, shader,
				           delay, frameColor, warp);
				
				// Only heroine slot 0 is filled; an empty name leaves it null.
				if(string.IsNullOrEmpty(heroine))
				{
					sd.heroine[0] = null;
				}
				else
				{
					(sd.heroine[0] = new SceneData.SpriteData()).Init(heroine, string.Empty);
				}
				
				// The counts passed must match the array sizes above, and the target arrays in
				// SceneData must have at least that many slots.
				setSceneData(btn, btn_p, ref sd.btn, SceneData.SpriteData.SpriteType.BTN, 1);
				setSceneData(ef_f, ef_f_p, ref sd.ef_f, SceneData.SpriteData.SpriteType.EFFECT_F, 3);
				setSceneData(ef_cg, ef_cg_p, ref sd.ef_cg, SceneData.SpriteData.SpriteType.EFFECT_CG, 4);
				setSceneDataImg(imgs, imgPos, ref sd.img, 7);
				setSceneData(ef_bg, ef_bg_p, ref sd.ef_bg, SceneData.SpriteData.SpriteType.EFFECT_BG, 2);
				setSceneData(bg, bg_p, ref sd.bg, SceneData.SpriteData.SpriteType.BG, 2);
				
				// Positions are collected only for stored rows, so rows skipped between CS and CE
				// add no keys.
				checkUsedPosition(btn, btn_p, _storyDatas.ListUsedPosKey);
				checkUsedPosition(ef_f, ef_f_p, _storyDatas.ListUsedPosKey);
				checkUsedPosition(ef_cg, ef_cg_p, _storyDatas.ListUsedPosKey);
				checkUsedPosition(imgs, imgPos, _storyDatas.ListUsedPosKey);
				checkUsedPosition(ef_bg, ef_bg_p, _storyDatas.ListUsedPosKey);
				checkUsedPosition(bg, bg_p, _storyDatas.ListUsedPosKey);

				_storyDatas.addData(sd);
			}
			
			// Yields after rows 0, 20, 40 and so on, to keep frames short. The CS and CE marker
			// rows skip this check because of continue.
			if(i % 20 == 0)
			{
				yield return null;
			}
		}

		// THIEF repeats the same setData call and then stores the progress row counts. DETECT2 and
		// SUMATORI cast the same instance to csStoryDatasThief here after the csStoryDatasDetect
		// cast above, so for them it must pass both casts.
		switch(C.kPROJECT)
		{
		case C.PROJECT.THIEF:
			_storyDatas.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, 
			                    stageEdFlag, sceneEdFlag, routeEdFlag, seasonEdFlag, edType, firstBadEndFlag);
			csStoryDatasThief thief = _storyDatas as csStoryDatasThief;
			{
				int stageRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_row_cnt");
				int currentRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "current_row_cnt");
				thief.SetProgressRowCount(stageRowCnt, currentRowCnt);
			}
			break;

		case C.PROJECT.DETECT2:
			csStoryDatasThief detect2 = _storyDatas as csStoryDatasThief;
			{
				int stageRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_row_cnt");
				int currentRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "current_row_cnt");
				detect2.SetProgressRowCount(stageRowCnt, currentRowCnt);
			}
			break;
		case C.PROJECT.SUMATORI:
			csStoryDatasThief sumatori = _storyDatas as csStoryDatasThief;
			{
				int stageRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_row_cnt");
				int currentRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "current_row_cnt");
				sumatori.SetProgressRowCount(stageRowCnt, currentRowCnt);
			}
			break;
		}
		
		// Passing needCheck true sends the parse result through the download and poll path when
		// background download is enabled.
		loadImageCheckProc(jso, true);
		if(C.kPROJECT != C.PROJECT.MONEY){
			// DetectではStopLoading()を実行しないので、ここでは一旦StopLoading()を実行しておく。
			C.GM().StopLoading();
		}
	}
	
	/// <summary>
	/// Parsing runs on later frames, so receiveData returns before any story data is filled.
	/// </summary>
	private void parsingMainStory(JSONObject jso)
	{	
		StartCoroutine(parsingProcMainStory(jso));
	}
	
	/// <summary>
	/// Sets a slot to null only when both its key and its position are empty. Otherwise it creates
	/// a SpriteData with the two-argument Init, which takes no sprite type. Both string arrays must
	/// have at least cnt elements.
	/// </summary>
	public static void setSceneDataImg(string[] strKey, string[] strPosKey, ref SceneData.SpriteData[] data, int cnt)
	{
		for(int a = 0; a < cnt; a++)
		{
			if(string.IsNullOrEmpty(strKey[a]) && string.IsNullOrEmpty(strPosKey[a]))
			{
				data[a] = null;
			}
			else
			{
				(data[a] = new SceneData.SpriteData()).Init(strKey[a], strPosKey[a]);
			}
		}
	}
	
	/// <summary>
	/// Same slot rule as setSceneDataImg, but the sprite type is passed to Init.
	/// </summary>
	public static void setSceneData(string[] strKey, string[] strPosKey, ref SceneData.SpriteData[] data, SceneData.SpriteData.SpriteType t, int cnt)
	{
		for(int a = 0; a < cnt; a++)
		{
			if(string.IsNullOrEmpty(strKey[a]) && string.IsNullOrEmpty(strPosKey[a]))
			{
				data[a] = null;
			}
			else
			{
				(data[a] = new SceneData.SpriteData()).Init(strKey[a], t, strPosKey[a]);
			}
		}
	}
	
	/// <summary>
	/// Adds keys taken from the position strings first, then keys taken from the name strings, into
	/// the same list without duplicates.
	/// </summary>
	public static void checkUsedPosition(string[] imgNames, string[] positions, List<string> listPos)
	{
		checkUsedPosition(positions, listPos);
		checkUsedPositionFromFormat(imgNames, listPos);
	}
	
	/// <summary>
	/// Keeps only the text before the first "(", so "L1(0.5)" becomes "L1" and "C" stays "C". A
	/// string that starts with "(" adds an empty key. Keys already in the list are not added again.
	/// </summary>
	public static void checkUsedPosition(string[] positions, List<string> listPos)
	{
		foreach(string sKey in positions)
		{
			if(!string.IsNullOrEmpty(sKey))
			{
				string posKey = null;
				
				if(sKey.IndexOf("(") >= 0)
				{
					posKey = sKey.Substring(0, sKey.IndexOf("("));
				}
				else
				{
					posKey = sKey;
				}
				
				if(posKey != null)
				{
					if(!listPos.Contains(posKey))
					{
						listPos.Add(posKey);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Splits each name on ':'. A name with no ':' gives no key. If the first part is "I", the last
	/// part is the key. With 5 or 6 parts, the second-to-last part is the key. Any other length
	/// uses the last part. For example, "I:a:b" gives "b" and "x:a:b:c:d" gives "c".
	/// </summary>
	public static void checkUsedPositionFromFormat(string[] imgNames, List<string> listPos)
	{
		foreach(string imgName in imgNames)
		{
			if(!string.IsNullOrEmpty(imgName))
			{
				string posKey = null;
				
				string[] eles = imgName.Split(new char[]{ ':' });
				
				if(eles.Length > 1)
				{
					int lastIndex = eles.Length - 1;
					int beforeLastIndex = eles.Length - 2;
					
					if(eles[0].Equals("I"))
					{
						posKey = eles[lastIndex];
						
					}
					else if(eles.Length == 5)
					{
						posKey = eles[beforeLastIndex];
					}
					else if(eles.Length == 6)
					{
						posKey = eles[beforeLastIndex]; // こっち最後の要素使わね
					}
					else
					{
						posKey = eles[lastIndex];
					}
				}
				
				if(posKey != null)
				{
					if(!listPos.Contains(posKey))
					{
						listPos.Add(posKey);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true if the texture is already stored or loads from the .zmg file. The path is
	/// folder plus filename joined directly, so folder must end with a separator.
	/// </summary>
	private bool loadZMGTexture(string folder, string filename)
	{
		if(_dataManager.isHaveTexData(filename))
		{
			return true;
		}
		
		string fullPath = ResourcesLoadFromLocal.pathForDocumentsFile(folder + filename + ".zmg");
		
		Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(fullPath, TextureFormat.RGBA32);
		if(tex != null)
		{
			_dataManager.setTexDatas(filename, tex);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Finishes at once with an empty key and does not go through the resource load manager.
	/// </summary>
	private void loadNewVersion()
	{
		evFinishResourcesLoad(string.Empty);
	}
	
	private void evProgressResourceLoad(int percent)
	{
		if(evProcessPersent != null) evProcessPersent(C.GM().GetLocalStringFromXML("LT000012").Replace("@d", percent.ToString()));
		if(evProcessMemory != null) evProcessMemory((Profiler.usedHeapSize / (1024 * 1024)).ToString());
	}
	
	/// <summary>
	/// Reached both from loadNewVersion and from the resource load manager's finish event. It
	/// clears isLoading before sending the callback and removes the loading screen only after the
	/// callback message is sent.
	/// </summary>
	private void evFinishResourcesLoad(string key)
	{
		isLoading = false;
		
		if(evProcessName != null) evProcessName(C.GM().GetLocalStringFromXML("LT000011"));
		
		DoFinishCall();
		csStoryLoading.Destroy();
	}

	/// <summary>
	/// Saves the scenario text first, then sends the stored message. LoadScenario must have set the
	/// callback object, or the SendMessage call throws.
	/// </summary>
	private void DoFinishCall()
	{
		SaveLastScenario(_lastScenario);

		_objCallBack.SendMessage(_messageCallBack);
	}
	
	/// <summary>
	/// Returns the downloaded object in every case. When a previous scenario exists and its
	/// "scenarios" value read as a string differs from the new one, it also deletes the saved story
	/// data through csStorySaveManager.delete.
	/// </summary>
	private static JSONObject ScenarioUpdateCheck(JSONObject dlJSON, JSONObject lastJSON)
	{
		if(lastJSON == null)
		{
			return dlJSON;
		}
		else
		{
			string lastScenarios = jsoUtil.jsoStringRead(lastJSON, "res_data", "scenarios");
			string dlScenarios = jsoUtil.jsoStringRead(dlJSON, "res_data", "scenarios");
			
			// リソース差分チェック
			if(lastScenarios.Equals(dlScenarios))
			{
				// 前ダウンロードしたリソースと今回ダウンロードしたリソースが同じであれば、不要なバンドルを削除をしない
				return dlJSON;
			}
			else
			{
				// 前ダウンロードしたリソースと今回ダウンロードしたリソースが違うのであれば、古いストーリリソースをセーブデータから削除する
				csStorySaveManager.delete();
				return dlJSON;
			}
		}
	}
	
	/// <summary>
	/// The file holds Base64 of UTF-8 text; a missing file gives null. Read and decode errors are
	/// not caught here.
	/// </summary>
	private string LoadLastScenario()
	{
		string path = ResourcesLoadFromLocal.pathForDocumentsFile("cs.ztx");
		if(System.IO.File.Exists(path))
		{
			string text = System.IO.File.ReadAllText(path);
			byte[] data = System.Convert.FromBase64String(text);
			text = System.Text.Encoding.UTF8.GetString(data);
			
			return text;
		}
		
		return null;
	}
	
	/// <summary>
	/// Null or empty text is not written. The text is stored as Base64 of its UTF-8 bytes, which
	/// LoadLastScenario reverses. A write failure is passed to GameHandler.exceptionQuitFromFileIO.
	/// </summary>
	private void SaveLastScenario(string text)
	{
		if(!string.IsNullOrEmpty(text))
		{
			String path = ResourcesLoadFromLocal.pathForDocumentsFile("cs.ztx");
			byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
			text = System.Convert.ToBase64String(data);
			
			try
			{
				System.IO.File.WriteAllText(path, text);
			}
			catch(Exception e)
			{
				GameHandler.exceptionQuitFromFileIO(e);
			}
		}
	}
}
