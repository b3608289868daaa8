/*
 * Finishes loading a story scene and handles what happens when it ends, with behaviour switched on
 * C.kPROJECT throughout. evCompleteLoad either returns home when no story rows arrived or resets
 * playback state and starts the story. At scene end, checkEndScene lets a tutorial or a MONEY coin
 * popup run first, then sendEndScene posts a packet whose fields depend on the project. Server
 * replies come back through receiveData, which stores HP and recovery times in
 * GM.GameInfo.StatusInfo and dispatches to per-project handlers. THIEF season and side-scene
 * endings run as coroutines because they wait for popups before moving on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csStory : csSceneBase
{
	/// <summary>
	/// Completion callback for loading, also passed by name to loadStory for a retry in
	/// endsceneProc. An empty _listStoryData shows a popup whose close returns home. Otherwise it
	/// runs a project-specific step and then the shared reset sequence before starting playback.
	/// </summary>
	private void evCompleteLoad()
	{
		_userStatusView.CommitView();
		if (_listStoryData.Count == 0)
		{
			// Only the popup's close callback leaves the scene, so nothing else runs on this path.
			csPopup.showPopupOK(string.Empty, "NODATA", _storyDatas.SceneMasterId, delegate(string a)
			{
				OnMoveToHome(false, null);
			}, null);
		}
		else
		{
			// For THIEF on a first play, the bottom message is forced to the used-ticket form only
			// when the current scene matches the key item "need_show_useticket_msg_sceid" and the
			// UseCoin tutorial check passes. In every other case, _isUsedTicket decides.
			if (C.kPROJECT == C.PROJECT.THIEF)
			{
				bool showBottomMsg = true;
				if (GM.GameInfo.UserInfo.IsFirstTimePlay)
				{
					string needShowSceneId = GM.StrMgr.KeyItems.getString("need_show_useticket_msg_sceid");
					if (needShowSceneId.Equals(_storyDatas.SceneMasterId) && csTutorialManager.PrepareCheckTutorial(csTutorialMasterInfo.StartType.UseCoin, _storyDatas.SceneMasterId))
					{
						showBottomMessage(true);
						showBottomMsg = false;
					}
				}
				if (showBottomMsg)
				{
					showBottomMessage(_isUsedTicket);
				}
			}
			else if (C.kPROJECT == C.PROJECT.DETECT2)
			{
				// DETECT2 records the last played stage and scenario in PlayerPrefs.
				// PlayerPrefs.Save writes them to disk now instead of at application quit.
				StoryInfoDetect currentStoryInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
				string stageId = currentStoryInfo.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
				PlayerPrefs.SetString("stageIdPlayedLast", stageId);
				PlayerPrefs.SetString("scenarioIdPlayedLast", _storyDatas.SceneMasterId);
				PlayerPrefs.Save();
			}
			else if (C.kPROJECT == C.PROJECT.SUMATORI)
			{
				// SUMATORI keeps the same two PlayerPrefs keys as DETECT2, so both projects read
				// the last played stage the same way.
				StoryInfoDetect currentStoryInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
				string stageId = currentStoryInfo.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
				PlayerPrefs.SetString("stageIdPlayedLast", stageId);
				PlayerPrefs.SetString("scenarioIdPlayedLast", _storyDatas.SceneMasterId);
				PlayerPrefs.Save();
			}
			else
			{
				showBottomMessage(_isUsedTicket);
			}
			// The resets all run before the coroutine and updateToStory, so the first update
			// starts from the first row, with empty history, fresh draw objects, positions from
			// ListUsedPosKey and animations for Row.
			_isPlayText = false;
			_rowData.setFirstRow(_listStoryData);
			UserStatusView.PlayProgressBar();
			_debugIdxHistory.Clear();
			_listHistoryText.Clear();
			_saveManager.reset();
			_draw.resetDrawObjs();
			_draw.updatePositions(_storyDatas.ListUsedPosKey);
			setPage();
			_userStatusView.resetTitles();
			_storyAni.debugResetObject();
			_storyAni.loadAnimations(Row.GetAnimations());
			_isStoryReloading = false;
			// The coroutine is started, and then updateToStory also runs at once in the same
			// frame.
			StartCoroutine(onUpdateToStoryFromStartFunc());
			updateToStory();
			// Unity's Destroy takes effect only at the end of the frame. removePrefabDelayUpdate
			// therefore waits a frame and calls updateToStory again once _moneyReload is really
			// gone.
			if (_moneyReload != null)
			{
				UnityEngine.Object.Destroy(_moneyReload.gameObject);
				_moneyReload = null;
				StartCoroutine(removePrefabDelayUpdate());
			}
			// Resource downloading is deferred so that it starts after playback has begun.
			StartCoroutine(resourceDownloadDelay());
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the 3-second delay stretches if Time.timeScale is
	/// lowered.
	/// </summary>
	private IEnumerator resourceDownloadDelay()
	{
		yield return new WaitForSeconds(3f);
		startResourcesDownloadStart();
	}

	/// <summary>
	/// yield return null resumes on the next frame, after the destroyed object has been removed.
	/// </summary>
	private IEnumerator removePrefabDelayUpdate()
	{
		yield return null;
		updateToStory();
	}

	/// <summary>
	/// Debug reload path. It swaps the row list with setChangeRowList instead of resetting to the
	/// first row. It skips the draw and animation resets and starts downloading at once, with no
	/// delay.
	/// </summary>
	private void evCompleteLoadDebug()
	{
		_isPlayText = false;
		_rowData.setChangeRowList(_listStoryData);
		_debugIdxHistory.Clear();
		_isStoryReloading = false;
		GM.StopLoading();
		startResourcesDownloadStart();
	}

	/// <summary>
	/// When CheckTutorial returns true, this method sends nothing itself and leaves sendEndScene to
	/// the delegate passed in. When it returns false, the end packet is sent here, possibly after a
	/// MONEY popup.
	/// </summary>
	private void checkEndScene()
	{
		if (!csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ScenarioEnd, GM.GameInfo.CurrentStoryInfo.SceMasterId, delegate
		{
			sendEndScene();
		}))
		{
			if (C.kPROJECT == C.PROJECT.MONEY)
			{
				// MONEY sends at once when the scene has no set-popup info or the user already has
				// the recommended coin. Otherwise it opens the recommend popup, and buying and
				// cancelling both lead to sendEndScene.
				csSetPopupParser.csSetPopupInfo setPopupInfoWithSceneId = GM.StrMgr.SetPopup.getSetPopupInfoWithSceneId(_storyDatas.SceneMasterId);
				if (object.ReferenceEquals(setPopupInfoWithSceneId, null))
				{
					sendEndScene();
				}
				else if (csRecommandCoinMoneyPopup.IsHaveRecommandCoin(GM, setPopupInfoWithSceneId))
				{
					sendEndScene();
				}
				else
				{
					csRecommandCoinMoneyPopup popup = csRecommandCoinMoneyPopup.createInstanceFromPrefab();
					popup.setData(setPopupInfoWithSceneId);
					popup.evFinishedBuyCoin += delegate
					{
						sendEndScene();
					};
					popup.evCancel += delegate
					{
						sendEndScene();
					};
				}
			}
			else
			{
				sendEndScene();
			}
		}
	}

	/// <summary>
	/// Sends an empty payload. The MyGetUserState reply parses the user status and moves to
	/// TOPPAGE.
	/// </summary>
	private void sendGetUserStates()
	{
		string[] data = new string[0];
		GM.NetMgr.SendPacket(data, csNetManager.Url_Type.MyGetUserState, base.gameObject, receiveData);
	}

	/// <summary>
	/// Packet data is a flat array of key/value pairs, with the key at an even index and the value
	/// after it. DETECT, DETECT2, SUMATORI and THIEF send the scene master id. MONEY sends the
	/// Kaitou save manager's selection info and the current row Idx. Any other project sends no
	/// packet.
	/// </summary>
	private void sendEndScene()
	{
		if (C.kPROJECT == C.PROJECT.DETECT)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndScene, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.DETECT2)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndScene, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.SUMATORI)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndScene, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.THIEF)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndScene, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.MONEY)
		{
			// For MONEY, GetSaveManager is asked for the csStorySaveManagerKaitou type, since
			// SelectInfo is read from that type.
			csStorySaveManagerKaitou saveManager = GetSaveManager<csStorySaveManagerKaitou>();
			string[] data = new string[4] { "select_result", saveManager.SelectInfo, "idx", _rowData.Idx.ToString() };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndScene, base.gameObject, receiveData);
		}
	}

	/// <summary>
	/// Uses the same key/value layout as sendEndScene. The idx argument is sent only for MONEY, and
	/// every other listed project sends the current scene master id instead.
	/// </summary>
	private void sendEndStage(string idx)
	{
		if (C.kPROJECT == C.PROJECT.DETECT)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndStage, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.DETECT2)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndStage, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.SUMATORI)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndStage, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.THIEF)
		{
			string[] data = new string[2] { "sce_master_id", _storyDatas.SceneMasterId };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndStage, base.gameObject, receiveData);
		}
		else if (C.kPROJECT == C.PROJECT.MONEY)
		{
			string[] data = new string[2] { "idx", idx };
			GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndStage, base.gameObject, receiveData);
		}
	}

	/// <summary>
	/// The STEndRoute reply updates HP and the next recovery time, but not the full-recovery time.
	/// </summary>
	private void sendEndRoute()
	{
		string[] data = new string[0];
		GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndRoute, base.gameObject, receiveData);
	}

	/// <summary>
	/// Only THIEF posts STEndSideScene, using the sceId passed in rather than the current scene.
	/// Every other project returns without sending.
	/// </summary>
	private void sendEndSideScene(string sceId)
	{
		if (C.kPROJECT == C.PROJECT.DETECT)
		{
		}
		else
		{
			if (C.kPROJECT == C.PROJECT.DETECT2)
			{
				return;
			}
			if (C.kPROJECT == C.PROJECT.SUMATORI)
			{
			}
			else if (C.kPROJECT == C.PROJECT.THIEF)
			{
				string[] data = new string[2] { "sce_master_id", sceId };
				GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STEndSideScene, base.gameObject, receiveData);
			}
		}
	}

	private void sendSetSiori(string idx, string doubtInfo, string selectInfo, string doubtCnt, string doubtTry, string selectLink, string usedItem)
	{
		// Seven values give 14 entries in key/value order. The order of the pairs differs from the
		// parameter order, for example doubtTry is placed before doubtCnt.
		string[] data = new string[14]
		{
			"siori_idx", idx, "siori_doubt_info", doubtInfo, "siori_doubt_try_info", doubtTry, "siori_doubt_cnt", doubtCnt, "siori_selection_info", selectInfo,
			"siori_selection_link", selectLink, "siori_item_id", usedItem
		};
		// This is the only send in this code with an error callback. receiveErrorData returns true
		// for any error reply.
		GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STSetSiori, base.gameObject, receiveData, receiveErrorData);
	}

    /// <summary>
    /// ストーリーのすべて回収したのをパケット送信
    /// </summary>
    public void sendUnlockStageEnd(string stageId, Func<csNetManager.Url_Type, string, bool> func = null)
    {
        // A null func falls back to receiveData. Callers can pass the DETECT2 or SUMATORI
        // first-bad-end handlers to move to the story map instead.
        string[] data = new string[2] { "sce_stage_id", stageId };
        GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STUnlockStageEnd, base.gameObject, func ?? receiveData);
    }

    /// <summary>
    /// Returns false only for a null or empty reply, and true otherwise. The switch runs only when
    /// jsoResultCheck accepts the packet. STUnlockStageEnd is handled after the switch whether or
    /// not that check passed.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject packet = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(packet))
		{
			switch (type)
			{
			case csNetManager.Url_Type.STEndScene:
			{
				// hp, ticket_update_time and ticket_update_max_time are read from res_data and
				// stored in StatusInfo before any project handler runs, so the handlers see the
				// updated values.
				int hp = jsoUtil.jsoIntRead(packet, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = hp;
				string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(packet, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
				string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(packet, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;
				// IsFirstTimePlay is cleared for every project except DETECT2. The save manager is
				// reset before the handler starts, so no handler sees the old save state.
				if (C.kPROJECT != C.PROJECT.DETECT2)
				{
					GM.GameInfo.UserInfo.IsFirstTimePlay = false;
				}
				_saveManager.reset();
				if (C.kPROJECT == C.PROJECT.THIEF)
				{
					receiveEndSceneProcThief(packet);
				}
				else if (C.kPROJECT == C.PROJECT.MONEY)
				{
					receiveEndSceneProcMoney(packet);
				}
				else if (C.kPROJECT == C.PROJECT.DETECT)
				{
					receiveEndSceneProcDetect(packet);
				}
				else if (C.kPROJECT == C.PROJECT.DETECT2)
				{
					receiveEndSceneProcDetect2(packet);
				}
				else if (C.kPROJECT == C.PROJECT.SUMATORI)
				{
					receiveEndSceneProcSumatori(packet);
				}
				break;
			}
			case csNetManager.Url_Type.STEndStage:
			{
				// The stage end stores the same three status fields as a scene end, but it neither
				// touches IsFirstTimePlay nor resets the save manager.
				int hp = jsoUtil.jsoIntRead(packet, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = hp;
				string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(packet, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
				string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(packet, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;
				if (C.kPROJECT == C.PROJECT.DETECT)
				{
					receiveEndStageProcDetect(packet);
				}
				else if (C.kPROJECT == C.PROJECT.DETECT2)
				{
					receiveEndStageProcDetect2(packet);
				}
				else if (C.kPROJECT == C.PROJECT.SUMATORI)
				{
					receiveEndStageProcSumatori(packet);
				}
				else if (C.kPROJECT == C.PROJECT.THIEF)
				{
					receiveEndStageProcThief(packet);
				}
				else if (C.kPROJECT == C.PROJECT.MONEY)
				{
					receiveEndStageProcMoney(packet);
				}
				break;
			}
			case csNetManager.Url_Type.STEndRoute:
			{
				// The route end stores HP and the next recovery time only, then dispatches by
				// project.
				int hp = jsoUtil.jsoIntRead(packet, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = hp;
				string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(packet, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
				if (C.kPROJECT == C.PROJECT.DETECT)
				{
					receiveEndSceneProcDetect(packet);
				}
				else if (C.kPROJECT == C.PROJECT.DETECT2)
				{
					receiveEndSceneProcDetect(packet);
				}
				else if (C.kPROJECT == C.PROJECT.SUMATORI)
				{
					receiveEndSceneProcSumatori(packet);
				}
				else if (C.kPROJECT == C.PROJECT.THIEF)
				{
					receiveEndStageProcThief(packet);
				}
				else if (C.kPROJECT == C.PROJECT.MONEY)
				{
					receiveEndRouteProcMoney(packet);
				}
				break;
			}
			// STDoOverAgain is accepted with no action.
			case csNetManager.Url_Type.STDoOverAgain:
				break;
			case csNetManager.Url_Type.MyGetUserState:
				// The user status is parsed before the scene change, so TOPPAGE opens with the
				// refreshed state.
				csGameManager.jsoParsingUserStatus(packet);
				OnMoveToScene(csGameManager.SceneState.TOPPAGE, new csSceneSwapData(), true);
				break;
			case csNetManager.Url_Type.STSetSiori:
				csPopup.showPopup(ePOPUP_TYPE.OK, "@@SIORI", "COMPLETE SET SIORI");
				break;
			case csNetManager.Url_Type.STEndSideScene:
				receiveEndSideSceneProcThief(packet);
				break;
			}
		}
        // The reply's "result" value "S" sends the user home with the stage id derived from the
        // current scene master id. Any other value moves to the title with an error message.
        if (type == csNetManager.Url_Type.STUnlockStageEnd)
        {
            string result = jsoUtil.jsoStringRead(packet, "res_data", "result");
            if (result.Equals("S"))
            {
                StoryInfoDetect storyInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
                string stageId = storyInfo.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
                OnMoveToHome(true, stageId);
            }
            else
            {
                GM.MoveTitleFromDataError(csGameManager.GetLocalString("ER000024"), 7405);
            }
        }
        return true;
	}

    /// <summary>
    /// ストーリのすべて獲得 パケット送信受信
    /// </summary>
    private bool receiveDataDetect2FirstBadEdResult(csNetManager.Url_Type type, string jsonStr)
	{
		// Returns false for a null or empty reply, so nothing is parsed.
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject packet = new JSONObject(jsonStr);
						// Handles only STUnlockStageEnd and ignores other types, but still returns
						// true for them. On "S", it moves to STORY_MAP through MoveSceneNoStack,
						// carrying the stage id in the swap data instead of going home.
						if (type == csNetManager.Url_Type.STUnlockStageEnd)
						{
							string result = jsoUtil.jsoStringRead(packet, "res_data", "result");
							if (result.Equals("S"))
							{
								StoryInfoDetect storyInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
								string stageId = storyInfo.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
								csStoryMapDetectSwapData sd = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 10, 0);
								sd.setData(stageId);
								GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, sd);
							}
							else
							{
								GM.MoveTitleFromDataError(csGameManager.GetLocalString("ER000024"), 7405);
							}
						}
						return true;
	}

	/// <summary>
	/// Matches the DETECT2 handler above except for the second csStoryMapDetectSwapData argument,
	/// which is 15 instead of 10.
	/// </summary>
	private bool receiveDataSumatoriFirstBadEdResult(csNetManager.Url_Type type, string jsonStr)
	{
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject packet = new JSONObject(jsonStr);
						if (type == csNetManager.Url_Type.STUnlockStageEnd)
						{
							string result = jsoUtil.jsoStringRead(packet, "res_data", "result");
							if (result.Equals("S"))
							{
								StoryInfoDetect storyInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
								string stageId = storyInfo.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
								csStoryMapDetectSwapData sd = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 15, 0);
								sd.setData(stageId);
								GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, sd);
							}
							else
							{
								GM.MoveTitleFromDataError(csGameManager.GetLocalString("ER000024"), 7405);
							}
						}
						return true;
	}

	/// <summary>
	/// Returns true for every error reply without reading it.
	/// </summary>
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
	{
		return true;
	}

	/// <summary>
	/// THIEF scene-end coroutine. It first stores the shared scenario info, coins and the movie
	/// reward limit. A scene without SeasonEndFlag goes straight to useCoinForThief. A season end
	/// builds the ThiefSeason result data and may wait on popups across frames.
	/// </summary>
	private IEnumerator endsceneProc(JSONObject jso)
	{
		// Takes the first two characters of the scene master id, so the id must be at least two
		// characters long or Substring throws.
		string seasonId = _storyDatas.SceneMasterId.Substring(0, "00".Length);
		csGameManager.jsoParsingSenarioDefaultInfo(jso);
		csGameManager.parsingCoin(jso);
		int limit = jsoUtil.jsoIntRead(jso, "res_data", "moviereward_view_limit");
		GM.GameInfo.MovieRewardLimitCount = limit;
		if (_storyDatas.SeasonEndFlag)
		{
			// IsFirstTimePlay is read before it is cleared, so the result screen can still tell
			// that this was the first result.
			bool isFirstResult = GM.GameInfo.UserInfo.IsFirstTimePlay;
			GM.GameInfo.UserInfo.IsFirstTimePlay = false;
			int clearCount = jsoUtil.jsoIntRead(jso, "res_data", "season_clear_cnt");
			bool isLastSeason = jsoUtil.jsoStringRead(jso, "res_data", "final_season_flag").Equals("Y");
			bool isNextStoryLastSeason = jsoUtil.jsoStringRead(jso, "res_data", "next_season_final_flag").Equals("Y");
			csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.ThiefSeason);
			int doubtOutcomeCnt = jsoUtil.jsoIntRead(jso, "res_data", "doubt_outcome_cnt");
			// Each loop runs to the count that res_data reports and reads the entry at that index
			// in the matching array.
			for (int i = 0; i < doubtOutcomeCnt; i++)
			{
				string addFreeCoin = jsoUtil.jsoStringRead(jso, "res_data", "doubt_outcome", i, "add_free_coin");
				string doubtResult = jsoUtil.jsoStringRead(jso, "res_data", "doubt_outcome", i, "doubt_result");
				swapData.ThiefData.addDoubtResultData(doubtResult, addFreeCoin);
			}
			int openSideCount = jsoUtil.jsoIntRead(jso, "res_data", "open_ss_list_cnt");
			for (int i = 0; i < openSideCount; i++)
			{
				string openStageId = jsoUtil.jsoStringRead(jso, "res_data", "open_ss_list", i, "sce_stage_id");
				swapData.ThiefData.addOpenSSMasterId(openStageId);
			}
			string missionReviewIdx = jsoUtil.jsoStringRead(jso, "res_data", "mission_review_idx");
			string missionSnsIdx = jsoUtil.jsoStringRead(jso, "res_data", "mission_sns_idx");
			// The result counts as first when this was the first play or the season is the final
			// one. For example, on a later play of the final season, false || true gives true.
			swapData.ThiefData.setIsFirstResult(isFirstResult || isLastSeason);
			swapData.ThiefData.setSeasonEndData(clearCount);
			swapData.ThiefData.setMissionData(missionReviewIdx, missionSnsIdx);
			swapData.ThiefData.setLastStory(isLastSeason);
			// Example: with season_clear_cnt 2 and no EndTypeStr, the result screen is skipped. A
			// final season goes home, a next-final season opens the reselect popup, and any other
			// season calls useCoinForThief.
			if (clearCount > 1 && string.IsNullOrEmpty(_storyDatas.EndTypeStr))
			{
				if (isLastSeason)
				{
					OnMoveToHome(true, null);
				}
				else if (isNextStoryLastSeason)
				{
					csStoryMapThiefSelectLastPopup.showReselect(GM.GameInfo.CurrentStoryInfo.SeasonId, delegate(ThiefStageData data)
					{
						Draw.resetDrawObjs();
						useCoinForThiefLastSelect(data);
					}, delegate
					{
						OnMoveToHome(true, null);
					});
				}
				else
				{
					useCoinForThief();
				}
				yield break;
			}
			bool isWaitFlag = false;
			bool isRetryLastSelect = false;
			// An EndTypeStr other than empty or "GG" asks yes/no first. The loop below yields each
			// frame until one of the three callbacks clears isWaitFlag, and only "yes" sets
			// isRetryLastSelect.
			if (!string.IsNullOrEmpty(_storyDatas.EndTypeStr) && !_storyDatas.EndTypeStr.Equals("GG"))
			{
				isWaitFlag = true;
				csPopup.showPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("ST000068"), delegate
				{
					isWaitFlag = false;
					isRetryLastSelect = true;
				}, delegate
				{
					isWaitFlag = false;
				}, delegate
				{
					isWaitFlag = false;
				}, csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003"));
			}
			while (isWaitFlag)
			{
				yield return null;
			}
			bool isShowResult = true;
			// Retry reloads the story from Row.ActionId with evCompleteLoad as the callback and
			// skips the result screen.
			if (isRetryLastSelect)
			{
				Debug.Log(" ## = " + Row.ActionId);
				loadStory("evCompleteLoad", false, Row.ActionId);
				isShowResult = false;
				isWaitFlag = false;
			}
			while (isWaitFlag)
			{
				yield return null;
			}
			if (isShowResult)
			{
				// The result prefab is placed under the main root with its scale reset to one,
				// then filled from swapData before the handlers are attached.
				csStoryResultThiefSeason comp = csAssistFunc.LoadProjectPrefab<csStoryResultThiefSeason>("StoryResult", "StoryResultThiefSeason");
				comp.transform.parent = C.MAINROOT().transform;
				comp.transform.localScale = Vector3.one;
				comp.Init(swapData);
				comp.evStoryMap += delegate
				{
					if (isRetryLastSelect)
					{
						csStoryMapThiefSelectLastPopup.showReselect(GM.GameInfo.CurrentStoryInfo.SeasonId, delegate(ThiefStageData data)
						{
							Draw.resetDrawObjs();
							useCoinForThiefLastSelect(data);
						}, delegate
						{
							OnMoveToHome(true, null);
						});
					}
					else
					{
						OnMoveToHome(true, null);
					}
				};
				comp.evNextStory += delegate
				{
					// A next story in the final season needs a stage choice through the reselect
					// popup. Otherwise the next story is paid for with a coin.
					if (isNextStoryLastSeason)
					{
						csStoryMapThiefSelectLastPopup.showReselect(GM.GameInfo.CurrentStoryInfo.SeasonId, delegate(ThiefStageData data)
						{
							Draw.resetDrawObjs();
							useCoinForThiefLastSelect(data);
						}, delegate
						{
							OnMoveToHome(true, null);
						});
					}
					else
					{
						useCoinForThief();
					}
				};
                // The side-map event goes home and passes along the stage id of the chosen side
                // stage.
                comp.evSideMap += (data => OnMoveToHome(true, data.StageId));
            }
        }
		else
		{
			useCoinForThief();
		}
		yield return null;
	}

	private void receiveEndSceneProcThief(JSONObject jso)
	{
		// Runs as a coroutine because endsceneProc waits on popups across frames.
		StartCoroutine(endsceneProc(jso));
	}
	private void receiveEndStageProcThief(JSONObject jso)
	{
	}

	/// <summary>
	/// THIEF side-scene end. When any of the certify, chara-info or remember counts is positive, it
	/// shows the get-info popup once and yields until the popup's callback clears the wait. After
	/// that it may offer a movie, refreshes one item and goes home.
	/// </summary>
	private IEnumerator endSidesceneProc(JSONObject jso)
	{
		int clearCount = jsoUtil.jsoIntRead(jso, "res_data", "clear_cnt");
		int testimonyCnt = jsoUtil.jsoIntRead(jso, "res_data", "certify_cnt");
		int charaCnt = jsoUtil.jsoIntRead(jso, "res_data", "charainfo_cnt");
		int memoryCnt = jsoUtil.jsoIntRead(jso, "res_data", "remember_cnt");
		bool waitForShowGetInfo = false;
		bool showFlat = false;
		if (testimonyCnt > 0 || charaCnt > 0 || memoryCnt > 0)
		{
			waitForShowGetInfo = true;
		}
		while (waitForShowGetInfo)
		{
			if (!showFlat)
			{
				// showFlat keeps the popup from being opened again on the following frames of the
				// wait loop.
				showFlat = true;
				csStoryThiefCharaInfoGetPopup.showPopup(charaCnt, testimonyCnt, memoryCnt, delegate
				{
					waitForShowGetInfo = false;
				});
			}
			yield return null;
		}
		MyDebug.Log("clearCount = " + clearCount);
		// When clear_cnt is below 1, a ready movie ad and a remaining limit above zero open the
		// watch-movie popup. The loop ends once Unity's bool check reports the popup object
		// destroyed.
		if (clearCount < 1)
		{
			csAdfuriManager admgr = SingletonMonoBehaviour<csAdfuriManager>.ShareInstance<csAdfuriManager>();
			bool isMovieEnable = admgr.IsReadyMovie;
			int limit = GM.GameInfo.MovieRewardLimitCount;
			MyDebug.Log("limig = " + limit);
			if (limit > 0 && isMovieEnable)
			{
				csWatchMoviePopup popup = csWatchMoviePopup.show(null);
				while (popup)
				{
					yield return null;
				}
			}
		}
		string itemId = jsoUtil.jsoStringRead(jso, "res_data", "item_id");
		int itemCnt = jsoUtil.jsoIntRead(jso, "res_data", "item_cnt");
		// The item count is refreshed only when item_id is non-empty. The move home happens either
		// way.
		if (!string.IsNullOrEmpty(itemId))
		{
			csGameManager.refreshUserItemThief(itemId, itemCnt);
		}
		OnMoveToHome(true, null);
	}

	private void receiveEndSideSceneProcThief(JSONObject jso)
	{
		StartCoroutine(endSidesceneProc(jso));
	}

	private void receiveEndSceneProcMoney(JSONObject jso)
	{
		// The scene master id is captured before the scenario info is parsed.
		string sceMasterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
		csGameManager.jsoParsingSenarioDefaultInfo(jso);
		// Example: for an id of length 12, Substring(9, 2) takes the characters at indexes 9 and
		// 10. Ids of 11 characters or fewer leave _oldSceneNum unchanged.
		if (sceMasterId.Length > 11)
		{
			_oldSceneNum = sceMasterId.Substring("ST0001".Length + "001".Length, "00".Length);
		}
		string sceStatus = jsoUtil.jsoStringRead(jso, "res_data", "sce_status");
		StoryInfoMoney currentStoryInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		currentStoryInfo.setNoMapStatusData(sceStatus);
		useTicketMoney();
	}

	private void receiveEndStageProcMoney(JSONObject jso)
	{
		// A MONEY stage end skips all parsing and goes straight to useTicketMoney.
		useTicketMoney();
	}
}
