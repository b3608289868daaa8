/*
 * Handles the server responses that end a scene or stage in the money-route, detect, detect2 and
 * sumatori story modes, then picks the next screen. Each receive method writes the returned
 * points, level, HP or coins into the shared GM.GameInfo status first. The detect, detect2 and
 * sumatori scene handlers sync the recommended-coin item counts. When a recommendation exists they
 * show a popup and call their next-scene method only from its cancel or finished-buy event;
 * otherwise they call it at once. The stage handlers build result swap data or play the clear
 * animation stored in the clearView field, and some paths record progress in PlayerPrefs before
 * moving on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class csStory : csSceneBase
{
	/// <summary>
	/// Reads the money-route end response and updates HP, coins and the next HP recovery time in
	/// the shared status. It then reads the ending and map-clear presentation fields from
	/// res_data.route_end_info and stores sce_status on the current StoryInfoMoney. Everything goes
	/// into MoneyPage swap data for STORY_RESULT. The cast below gives null if _storyDatas is not a
	/// csStoryDatasMoney.
	/// </summary>
	private void receiveEndRouteProcMoney(JSONObject jso)
	{
		csStoryDatasMoney data = _storyDatas as csStoryDatasMoney;
		csStoryDatasMoney.EndType endType = data.SceEndType;

		// Every money-route ending uses the MoneyPage result type; only the payload differs.
		csStoryResult.StoryResultType resultType = csStoryResult.StoryResultType.MoneyPage;

		csGameManager.jsoParsingSenarioDefaultInfo(jso);

		string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
		GM.GameInfo.StatusInfo.HP = hp.ToInt();

		csGameManager.parsingCoin(jso);

		// The recovery time is stored as the raw server string, with no parsing here.
		string nextTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
		GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextTime;

		// This read and every read through map_ani_se use the nested route_end_info object, and
		// each read gives its full key path.
		string endAniFileName = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "end_ani_file");
		string endAni = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "end_ani");
		string endAniSE = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "end_ani_se");

		string endTxt = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "content_advice");
		int endTxtX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "content_pos_x");
		int endTxtY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "content_pos_y");

		string imgName = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "img_advice");
		int imgX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "img_pos_x");
		int imgY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "img_pos_y");

		string adviceBg = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "img_advice_bg");

		string mapText = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "map_content");
		int mapTxtX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_content_pos_x");
		int mapTxtY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_content_pos_y");

		string mapImgName = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "map_img");
		int mapImgX = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_img_pos_x");
		int mapImgY = jsoUtil.jsoIntRead(jso, "res_data", "route_end_info", "map_img_pos_y");

		string mapPopupText = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "map_pop_message");

		string mapAniFileName = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "map_ani_file");
		string mapAni = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "map_ani");
		string mapAniSE = jsoUtil.jsoStringRead(jso, "res_data", "route_end_info", "map_ani_se");

		// clear_flag is passed through as a raw string. clear_item_flag below is turned into a
		// bool that is true only for exactly "Y".
		string isClear = jsoUtil.jsoStringRead(jso, "res_data", "clear_flag");

		string lastEndFile = jsoUtil.jsoStringRead(jso, "res_data", "all_end_ani_file");
		string lastEndAni = jsoUtil.jsoStringRead(jso, "res_data", "all_end_ani");

		bool isGetClearItem = jsoUtil.jsoStringRead(jso, "res_data", "clear_item_flag").Equals("Y");
		string clearItemTitle = jsoUtil.jsoStringRead(jso, "res_data", "clear_item_info", "title");
		string clearItemMessage = jsoUtil.jsoStringRead(jso, "res_data", "clear_item_info", "message");

		string sceStatus = jsoUtil.jsoStringRead(jso, "res_data", "sce_status");

		// The scenario status is written to the current story info before the scene change, so it
		// is already in place after the move.
		StoryInfoMoney info = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		info.setNoMapStatusData(sceStatus);

		string sceMasterId = _storyDatas.SceneMasterId;
		csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, resultType);
		// Many of these arguments are strings or ints side by side, so swapping two of them would
		// still compile; the order must match setData's parameter list exactly.
		swapData.MoneyData.setData (sceMasterId, endType, endAniFileName, endAni, endAniSE, endTxt, endTxtX, endTxtY,
			imgName, imgX, imgY, adviceBg, isClear, isGetClearItem, clearItemTitle, clearItemMessage, lastEndFile, lastEndAni);
		// Map-clear fields go into the nested ClearInfoData through a separate setData call.
		swapData.MoneyData.ClearInfoData.setData (mapText, mapTxtX, mapTxtY, mapImgName, mapImgX, mapImgY, mapPopupText, mapAniFileName, mapAni, mapAniSE);

		// The scene move comes last so the status, story info and swap data are complete before it
		// happens.
		OnMoveToScene(csGameManager.SceneState.STORY_RESULT, swapData, true);
	}

	/// <summary>
	/// Chooses the step after a detect scene from res_data.next_type. "scene" calls
	/// useTicketDetect, and "suspect" calls useTicketForReinvetigationDetect with the stage id and
	/// the consumed HP. "liar" opens STORY_RESULT as DetectLiars for the stage. Any other string
	/// matches no branch, and the method returns without moving.
	/// </summary>
	private void endSceneDetectNextScene(JSONObject jso, string stageId)
	{
		string nextType = jsoUtil.jsoStringRead (jso, "res_data", "next_type");
		// consumed_suspect_hp is read for every response but used only by the "suspect" branch.
		int consumedHP = jsoUtil.jsoIntRead (jso, "res_data", "consumed_suspect_hp");

		if( nextType.Equals("scene") )
		{
			this.useTicketDetect();
		}
		else if( nextType.Equals("suspect") )
		{	
			this.useTicketForReinvetigationDetect( stageId, consumedHP );
		}
		else if( nextType.Equals("liar") )
		{
			csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars);
			swapData.DetectData.setLiartStageId (stageId);
			OnMoveToScene (csGameManager.SceneState.STORY_RESULT, swapData, true);


		}
	}


	/// <summary>
	/// Finishes a detect scene: it derives the stage id, stores pt, level, coins and scenario info,
	/// and syncs the recommended-coin counts. The hand-off to endSceneDetectNextScene happens right
	/// away, or waits until the recommendation popup closes.
	/// </summary>
	private void receiveEndSceneProcDetect(JSONObject jso)
	{
		string stageId = string.Empty;


		// A stage id is taken only when the scene master id has the 14-character five-group
		// length. The first 8 characters are kept, so "03_02_05_01_01" gives "03_02_05". Any other
		// length leaves stageId as string.Empty, and that value is passed on.
		if( !string.IsNullOrEmpty(_storyDatas.SceneMasterId) &&  _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length )
		{
			stageId = _storyDatas.SceneMasterId.Substring(0, "01_01_01".Length);
		}
		int kita = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
		int lv = jsoUtil.jsoIntRead( jso, "res_data", "level" );
		GM.GameInfo.StatusInfo.KitaPoint = kita; 
		GM.GameInfo.StatusInfo.Level = lv;
		csGameManager.parsingCoin(jso);
		csGameManager.jsoParsingSenarioDefaultInfo( jso );


		string recommandCoinIndex = jsoUtil.jsoStringRead( jso, "res_data", "sce_sub_attribute_idx" );
		int prevCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_prev_cnt" );
		// Negative counts from the server are clamped, so -1 becomes 0 before they reach the item
		// refresh and the popup.
		if( prevCount < 0 ) { prevCount = 0; }
		int curCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_cur_cnt" );
		if( curCount < 0 ) { curCount = 0; }


		// The index is looked up in local master data. A null result means no recommendation
		// applies, and the popup is skipped.
		csRecommandCoinDetectInfo recommandCoinData = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(recommandCoinIndex);
		if( !object.ReferenceEquals(recommandCoinData, null) )
		{
			// The item count is refreshed only when the recommendation names a sale id. That sale
			// id is mapped to an item id through the item table, and the count is set to curCount.
			if( !string.IsNullOrEmpty( recommandCoinData.GetSaleId ) )
			{
				csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo ( recommandCoinData.GetSaleId );
				string itemId = itemInfo.ItemId;
				csGameManager.refreshUserItemDetect( itemId, curCount );
			}

			// Both counts are stored on the recommendation object, which is handed to the popup on
			// the next lines.
			recommandCoinData.setItemCountStatus( prevCount, curCount );

			csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			popup.setData( recommandCoinData, _storyDatas.SceneMasterId, "" );
			// Cancel and finished-buy lead to the same next step. The delegates capture jso and
			// stageId, so next_type is read from this same response when the popup closes.
			popup.evCancel += delegate() 
			{
				this.endSceneDetectNextScene( jso, stageId );
			};
			popup.evFinishedBuyCoin += delegate() 
			{
				this.endSceneDetectNextScene( jso, stageId );
			};
		}
		else
		{
			this.endSceneDetectNextScene (jso, stageId);
		}
	}

	/// <summary>
	/// Finishes a detect stage after the liar deduction. It builds DetectPerfect or DetectFail
	/// result data with point and level deltas, unlocked stages, return HP and the recommendation,
	/// then moves to STORY_RESULT without any popup. Unlike the scene handler, it does not call
	/// jsoParsingSenarioDefaultInfo.
	/// </summary>
	private void receiveEndStageProcDetect(JSONObject jso)
	{
		// These snapshots must be taken before the assignments below overwrite the status;
		// otherwise both deltas in setResultData would be zero.
		int prevKitaPoint = GM.GameInfo.StatusInfo.KitaPoint;
		int prevLv = GM.GameInfo.StatusInfo.Level;


		int kita = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
		int lv = jsoUtil.jsoIntRead( jso, "res_data", "level" );
		GM.GameInfo.StatusInfo.KitaPoint = kita; 
		GM.GameInfo.StatusInfo.Level = lv;
		csGameManager.parsingCoin(jso);


		string liarResult = jsoUtil.jsoStringRead (jso, "res_data", "liar_result");
		// Only a liar_result of exactly "Y" counts as perfect, and every other value, including an
		// empty one, gives DetectFail.
		bool isPerfect = liarResult.Equals ("Y");
		int liberationStageCount = jsoUtil.jsoIntRead (jso, "res_data", "liberation_stage_cnt");
		List<ResultStageData> liberationDataList = new List<ResultStageData> ();
		// Entries are read by index from 0 to liberation_stage_cnt - 1, so a count of 0 leaves the
		// list empty.
		for (int i = 0; i < liberationStageCount; i++) {
			string sceStageId = jsoUtil.jsoStringRead (jso, "res_data", "liberation_stage", i, "sce_stage_id");
			string thumbImgName = jsoUtil.jsoStringRead (jso, "res_data", "liberation_stage", i, "thumbnail");
			// Each three-group stage id gets "_01_01" appended, so "03_02_05" becomes
			// "03_02_05_01_01", the same five-group form as a scene master id.
			sceStageId += "_01_01";
			liberationDataList.Add (new ResultStageData (sceStageId, thumbImgName));
		}
		int consumedReturnHP = jsoUtil.jsoIntRead (jso, "res_data", "consumed_return_hp");
		// This flag is true only when retry_to_liar is exactly "N".
		bool isPossibleRetryDetect = jsoUtil.jsoStringRead (jso, "res_data", "retry_to_liar").Equals ("N");


		string stageId = string.Empty;

		if( !string.IsNullOrEmpty(_storyDatas.SceneMasterId) &&  _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length )
		{
			stageId = _storyDatas.SceneMasterId.Substring(0, "01_01_01".Length);
		}

		csStoryResult.StoryResultType type = csStoryResult.StoryResultType.None;

		if (isPerfect) {
			type = csStoryResult.StoryResultType.DetectPerfect;


		} else {
			type = csStoryResult.StoryResultType.DetectFail;
		}


		string recommandCoinIndex = jsoUtil.jsoStringRead( jso, "res_data", "sce_sub_attribute_idx" );
		int prevCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_prev_cnt" );
		if( prevCount < 0 ) { prevCount = 0; }
		int curCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_cur_cnt" );
		if( curCount < 0 ) { curCount = 0; }


		// The recommendation may be null here. It is passed into the result data as is, instead of
		// opening a popup.
		csRecommandCoinDetectInfo recommandCoinData = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(recommandCoinIndex);
		if( !object.ReferenceEquals(recommandCoinData, null) )
		{
			if( !string.IsNullOrEmpty( recommandCoinData.GetSaleId ) )
			{
				csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo ( recommandCoinData.GetSaleId );
				string itemId = itemInfo.ItemId;
				csGameManager.refreshUserItemDetect( itemId, curCount );
			}

			recommandCoinData.setItemCountStatus( prevCount, curCount );
		}


		csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, type);
		// The deltas come from the snapshots. For example, points 120 before and 150 now pass 30
		// and 150, and level 4 before and 5 now pass 1 and 5.
		swapData.DetectData.setResultData( stageId, kita-prevKitaPoint, kita, lv-prevLv, lv, liberationDataList, consumedReturnHP, isPossibleRetryDetect, recommandCoinData );
		OnMoveToScene (csGameManager.SceneState.STORY_RESULT, swapData, true);
	}

	/// <summary>
	/// Detect2 version of the scene-end handler. It has the same status, count and popup flow as
	/// receiveEndSceneProcDetect, but it normalises the stage id and continues with
	/// endSceneDetect2NextScene.
	/// </summary>
	private void receiveEndSceneProcDetect2(JSONObject jso)
	{
		string stageId = string.Empty;

		if( !string.IsNullOrEmpty(_storyDatas.SceneMasterId) &&  _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length )
		{
			stageId = _storyDatas.SceneMasterId.Substring(0, "01_01_01".Length);
			// In the 8-character prefix, "_99_" can only match the middle group when the two-digit
			// format holds, so "03_99_05" becomes "03_01_05".
			stageId = stageId.Replace( "_99_", "_01_" );
		}
		int kita = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
		int lv = jsoUtil.jsoIntRead( jso, "res_data", "level" );
		GM.GameInfo.StatusInfo.KitaPoint = kita; 
		GM.GameInfo.StatusInfo.Level = lv;
		csGameManager.parsingCoin(jso);
		csGameManager.jsoParsingSenarioDefaultInfo( jso );


		string recommandCoinIndex = jsoUtil.jsoStringRead( jso, "res_data", "sce_sub_attribute_idx" );
		int prevCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_prev_cnt" );
		if( prevCount < 0 ) { prevCount = 0; }
		int curCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_cur_cnt" );
		if( curCount < 0 ) { curCount = 0; }


		csRecommandCoinDetectInfo recommandCoinData = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(recommandCoinIndex);
		if( !object.ReferenceEquals(recommandCoinData, null) )
		{
			if( !string.IsNullOrEmpty( recommandCoinData.GetSaleId ) )
			{
				csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo ( recommandCoinData.GetSaleId );
				string itemId = itemInfo.ItemId;
				csGameManager.refreshUserItemDetect( itemId, curCount );
			}

			recommandCoinData.setItemCountStatus( prevCount, curCount );

			csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			popup.setData( recommandCoinData, _storyDatas.SceneMasterId, "" );
			popup.evCancel += delegate() 
			{
				this.endSceneDetect2NextScene( jso, stageId );
			};
			popup.evFinishedBuyCoin += delegate() 
			{
				this.endSceneDetect2NextScene( jso, stageId );
			};
		}
		else
		{
			this.endSceneDetect2NextScene (jso, stageId);
		}
	}


	/// <summary>
	/// Chooses the screen after a detect2 scene. An empty next_type goes home, and "scene" starts
	/// the next scenario, possibly through a read-file popup or a file purchase. "suspect" and
	/// "liar" open the story map, and any other value goes to the title screen with data error
	/// 7503.
	/// </summary>
	private void endSceneDetect2NextScene(JSONObject jso, string stageId)
	{
		string nextType = jsoUtil.jsoStringRead (jso, "res_data", "next_type");
		string nextSceMasterId = jsoUtil.jsoStringRead (jso, "res_data", "sce_master_id");
		if (string.IsNullOrEmpty (nextType)) 
		{
			this.OnMoveToHome (true, stageId);
		} 
		else if (nextType.Equals ("scene")) {
			//
			// 다음 파일의 스토리를 시작한다.
			//

			StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
			// All further lookups depend on stageId resolving to file data; stage data and the
			// another-ending entry are both looked up through fileData.SceStageId.
			DetectFileData fileData = info.GetFileData(stageId);
			DetectStageData stageData = GM.StrMgr.SceStage.getDetectStageData(fileData.SceStageId);
			DetectScenarioData nextScenarioData = info.GetScenarioData(nextSceMasterId);
			DetectSceneData2 sceneData = C.GM().StrMgr.SceMaster.getDetect2Scenario (nextSceMasterId);
			DetectScenarioData anotherEndingData = info.GetScenarioDataWithType (fileData.SceStageId, DetectScenarioType.AnotherEnding);
			// The next scenario id is saved under prologueScenarioIdPlayedLast only when the
			// another-ending status is "Z", the stage is in the Prologue group and the next
			// scenario is an Ending. Save writes it at once.
			if (anotherEndingData.SceStatus.Equals ("Z") && stageData.PageGroup == DetectPageGroupKind.Prologue && nextScenarioData.Type == DetectScenarioType.Ending) {
				PlayerPrefs.SetString ("prologueScenarioIdPlayedLast", nextSceMasterId);
				PlayerPrefs.Save ();
			}


			// The next scenario's master-data flag selects between the popup or purchase path and
			// a direct move to the story.
			if( sceneData.IsPartStartFlag )
			{
				// end detect pack scenario
				if( string.IsNullOrEmpty(fileData.CoinId) || fileData.CoinId.Equals("-1") )
				{
					// An empty CoinId or "-1" means the file needs no purchase. The popup shows
					// the file thumbnail, and its two delegates either start the scenario or go
					// home.
					csStoryReadFilePopup.Show( fileData.Thumbnail, nextScenarioData, 
						delegate()
						{
							GameHandlerDetectSec.moveToStory(nextScenarioData.SceMasterId, true, nextScenarioData.Type == DetectScenarioType.Reinvestigate);
						}, 
						delegate()
						{
							this.OnMoveToHome (true, stageId);
						}
					);
				}
				else
				{
					// A file that still has a coin id can be bought only when the next scenario is
					// Investigate; any other type ends on data error 7502.
					if( nextScenarioData.Type == DetectScenarioType.Investigate )
					{
						GameHandlerDetectSec.buyFile( fileData.CoinId, fileData.SceStageId,
							delegate()
							{
								// Setting CoinId to "-1" on the shared file data makes later
								// checks take the no-purchase branch above.
								fileData.CoinId = "-1";
								if( !string.IsNullOrEmpty(nextSceMasterId) )
								{
									// The scenario is looked up again inside the purchase
									// callback. This moveToStory call also passes a fourth flag,
									// which is true for Ending and AnotherEnding.
									DetectScenarioData scenarioData = info.GetScenarioData(nextSceMasterId);
									csStoryReadFilePopup.Show( fileData.Thumbnail, scenarioData, 
										delegate()
										{
											GameHandlerDetectSec.moveToStory(scenarioData.SceMasterId, true, scenarioData.Type == DetectScenarioType.Reinvestigate, scenarioData.Type == DetectScenarioType.Ending || scenarioData.Type == DetectScenarioType.AnotherEnding);
										}, 
										delegate()
										{
											this.OnMoveToHome (true, stageId);
										}
									);
								}
								else
								{
									this.OnMoveToHome (true, stageId);
								}
							},
							delegate()
							{
								// The second buyFile callback returns home with the same stage id.
								this.OnMoveToHome (true, stageId);
							}
						);
					}
					else
					{
						GM.MoveTitleFromDataError( csGameManager.GetLocalString("ER000023"), 7502 );
					}
				}
			}
			else
			{
				// end detect part scenario
				GameHandlerDetectSec.moveToStory(nextScenarioData.SceMasterId, true);
			}
		} 
		else if (nextType.Equals ("suspect")) {
			//
			// 재조사가 열린다.
			//
			csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 8, 0);
			// The "suspect" and "liar" branches differ only in the mode value given to the swap
			// data (8 here, 9 below). Both move without pushing onto the scene stack.
			swapData.setData (stageId);
			GM.MoveSceneNoStack (csGameManager.SceneState.STORY_MAP, swapData);
		} 
		else if (nextType.Equals ("liar")) 
		{
			//
			// 진상 추리 열린다.
			//
			csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 9, 0);
			swapData.setData (stageId);
			GM.MoveSceneNoStack (csGameManager.SceneState.STORY_MAP, swapData);
		}
		else {
			GM.MoveTitleFromDataError( csGameManager.GetLocalString("ER000023"), 7503 );
		}
	}

	/// <summary>
	/// Finishes a detect2 stage. It updates the status, resolves the file and stage data, and
	/// clears the last-played keys after an ending. It then picks which ending could be bought and
	/// builds two callbacks. Finally it loads the clear view and plays the ending animation chosen
	/// by the current scenario's EdType, with onBuyCallback run from that animation.
	/// </summary>
	private void receiveEndStageProcDetect2(JSONObject jso)
	{
		int prevKitaPoint = GM.GameInfo.StatusInfo.KitaPoint;
		int prevLv = GM.GameInfo.StatusInfo.Level;


		int kita = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
		int lv = jsoUtil.jsoIntRead( jso, "res_data", "level" );
		GM.GameInfo.StatusInfo.KitaPoint = kita; 
		GM.GameInfo.StatusInfo.Level = lv;
		csGameManager.parsingCoin(jso);


		StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
		// Here the stage id comes from ConvertSceMasterIdToStageId, not from the substring rule
		// used by the scene handlers.
		string stageId = info.ConvertSceMasterIdToStageId(_storyDatas.SceneMasterId);
		DetectFileData fileData = info.GetFileData(stageId);
		DetectStageData stageData = GM.StrMgr.SceStage.getDetectStageData(fileData.SceStageId);


		DetectScenarioData senarioData = info.GetScenarioData (_storyDatas.SceneMasterId);
		DetectSceneData currentScenarioData = C.GM().StrMgr.SceMaster.getDetectScenario (_storyDatas.SceneMasterId);
		if (senarioData != null) 
		{
			// After finishing an Ending or AnotherEnding, both the stage and the scenario
			// last-played keys are set to null and saved.
			if (senarioData.Type == DetectScenarioType.Ending || senarioData.Type == DetectScenarioType.AnotherEnding) 
			{
				PlayerPrefs.SetString ("stageIdPlayedLast", null);
				PlayerPrefs.SetString ("scenarioIdPlayedLast", null);
				PlayerPrefs.Save ();
			}
		}

		DetectScenarioData trueEndingData = info.GetScenarioDataWithType(fileData.SceStageId, DetectScenarioType.Ending);
		DetectScenarioData anotherEndingData = info.GetScenarioDataWithType(fileData.SceStageId, DetectScenarioType.AnotherEnding);
		// The purchase offer is for the ending not just played. Finishing the Ending offers
		// AnotherEnding, and finishing AnotherEnding offers the Ending.
		string buySceMasterId = anotherEndingData.SceMasterId;
		if (senarioData.Type == DetectScenarioType.AnotherEnding) 
		{
			buySceMasterId = trueEndingData.SceMasterId;
		}


		// This is the step taken when no ending purchase applies or the buy is not completed. In
		// Tutorial, GG goes home with a null stage and other endings open map mode 15. In
		// Prologue, the flow goes home when both endings have IsLock "0"; otherwise it sends the
		// unlock, with receiveDataDetect2FirstBadEdResult as the handler only for non-GG. Every
		// other group moves to the next file.
		System.Action playPreviewCallback = delegate() 
		{
			if (stageData.PageGroup == DetectPageGroupKind.Tutorial) 
			{
				if (currentScenarioData.EdType.Equals ("GG")) 
				{
					OnMoveToHome (true, null);
				} 
				else 
				{
					csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData (csGameManager.SceneState.STORY_MAP, 15, 0);
					swapData.setData (stageId);
					GM.MoveSceneNoStack (csGameManager.SceneState.STORY_MAP, swapData);
				}
			} 
			else if (stageData.PageGroup == DetectPageGroupKind.Prologue) 
			{
				if (currentScenarioData.EdType.Equals ("GG")) 
				{
					if (trueEndingData.IsLock.Equals ("0") && anotherEndingData.IsLock.Equals ("0")) {
						OnMoveToHome (true, stageId);
					} else {
						sendUnlockStageEnd (stageId, null);
					}
				} 
				else 
				{
					if (trueEndingData.IsLock.Equals ("0") && anotherEndingData.IsLock.Equals ("0")) {
						OnMoveToHome (true, stageId);
					} else {
						sendUnlockStageEnd (stageId, receiveDataDetect2FirstBadEdResult);
					}
				}
			} 
			else 
			{
				// 파일을 완료한 경우이다.
				DetectFileData nextFileData = info.GetNextFileData( fileData );
				if( nextFileData != null )
				{
					bool isStoryStartProc = false;
					// The scenarios are scanned in list order, and only the first Investigate
					// scenario is started; the break stops any second move.
					foreach( DetectScenarioData next in nextFileData.ScenarioList )
					{
						if( next.Type == DetectScenarioType.Investigate )
						{
							isStoryStartProc = true;
							GameHandlerDetectSec.moveToStory(next.SceMasterId, true);
							break;
						}
					}

					// 한 경우도 없다면, 홈으로 간다.
					if( !isStoryStartProc )
					{
						this.OnMoveToHome (true, stageId);
					}
				}
				else
				{
					this.OnMoveToHome (true, stageId);
				}
			}
		};

		// The clear animation calls this callback. An empty EndCoinId or "-1" goes straight to
		// playPreviewCallback. If the stage equals BoughtFreeStageId, the flow clears the stage
		// message, runs the tutorial check and unlocks the stage end in its callback. Otherwise it
		// offers buyEnding for buySceMasterId.
		System.Action onBuyCallback = delegate() {

			if( string.IsNullOrEmpty(fileData.EndCoinId) || fileData.EndCoinId.Equals("-1") )
			{
				if (playPreviewCallback != null) {
					playPreviewCallback ();
				}
			}
			else
			{
				if( !string.IsNullOrEmpty(info.BoughtFreeStageId) && info.BoughtFreeStageId.Equals( fileData.SceStageId ) )
				{
					this.clearView.clearStageMessage();

					csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.Detect2EnterBoughtFreeStageEnding, "", 
						delegate(csTutorialMasterInfo tutoInfo)
						{
							this.sendUnlockStageEnd(stageId, null);
						} );
				}
				else
				{
					GameHandlerDetectSec.buyEnding( fileData.EndCoinId, buySceMasterId,
						delegate()
						{
							// The ending is marked with "-1" before the bought ending story
							// starts, so a later pass takes the no-purchase branch.
							fileData.EndCoinId = "-1";
							GameHandlerDetectSec.moveToStory(buySceMasterId, true);
						},
						delegate()
						{
							if (playPreviewCallback != null) {
								playPreviewCallback ();
							}
						}
					);
				}
			}
		};


		// The clear view is stored in the field before PlayAnimation, because onBuyCallback calls
		// this.clearView.clearStageMessage on the free-stage path. Story gives the view a
		// reference back to this scene.
		this.clearView = csAssistFunc.LoadTargetProjectPrefab<csStoryClearView> (C.MAINROOT (), "Story", "ClearView");
		if (this.clearView != null) 
		{
			this.clearView.Story = this;
		}

		// EdType "GG" plays the Ending animation and clears the prologue key. "BB" plays
		// AnotherEnding and stores the true ending id. Any other EdType goes to the title screen
		// with data error 7501.
		if (currentScenarioData.EdType.Equals ("GG")) 
		{
			if (stageData.PageGroup == DetectPageGroupKind.Prologue) {
				PlayerPrefs.SetString ("prologueScenarioIdPlayedLast", null);
				PlayerPrefs.Save ();
			}

			// The first-time-play flag is cleared in both valid branches before the animation
			// starts.
			GM.GameInfo.UserInfo.IsFirstTimePlay = false;
			this.clearView.PlayAnimation (fileData, DetectScenarioType.Ending, onBuyCallback);
		} 
		else if( currentScenarioData.EdType.Equals ("BB") ) 
		{
			if (stageData.PageGroup == DetectPageGroupKind.Prologue) {
				PlayerPrefs.SetString ("prologueScenarioIdPlayedLast", trueEndingData.SceMasterId);
				PlayerPrefs.Save ();
			}

			GM.GameInfo.UserInfo.IsFirstTimePlay = false;
			this.clearView.PlayAnimation (fileData, DetectScenarioType.AnotherEnding, onBuyCallback);
		}
		else 
		{
			GM.MoveTitleFromDataError (csGameManager.GetLocalString ("ER000023"), 7501);
		}
	}

	/// <summary>
	/// Sumatori version of the scene-end handler. It has the same stage-id rule, status update and
	/// recommendation popup as the detect2 handler, and continues with endSceneNextSumatori.
	/// </summary>
	private void receiveEndSceneProcSumatori(JSONObject jso)
	{
		string stageId = string.Empty;

		if( !string.IsNullOrEmpty(_storyDatas.SceneMasterId) &&  _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length )
		{
			stageId = _storyDatas.SceneMasterId.Substring(0, "01_01_01".Length);
			stageId = stageId.Replace( "_99_", "_01_" );
		}
		int kita = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
		int lv = jsoUtil.jsoIntRead( jso, "res_data", "level" );
		GM.GameInfo.StatusInfo.KitaPoint = kita; 
		GM.GameInfo.StatusInfo.Level = lv;
		csGameManager.parsingCoin(jso);
		csGameManager.jsoParsingSenarioDefaultInfo( jso );


		string recommandCoinIndex = jsoUtil.jsoStringRead( jso, "res_data", "sce_sub_attribute_idx" );
		int prevCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_prev_cnt" );
		if( prevCount < 0 ) { prevCount = 0; }
		int curCount = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_cur_cnt" );
		if( curCount < 0 ) { curCount = 0; }


		csRecommandCoinDetectInfo recommandCoinData = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo(recommandCoinIndex);
		if( !object.ReferenceEquals(recommandCoinData, null) )
		{
			if( !string.IsNullOrEmpty( recommandCoinData.GetSaleId ) )
			{
				csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo ( recommandCoinData.GetSaleId );
				string itemId = itemInfo.ItemId;
				csGameManager.refreshUserItemDetect( itemId, curCount );
			}

			recommandCoinData.setItemCountStatus( prevCount, curCount );

			csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			popup.setData( recommandCoinData, _storyDatas.SceneMasterId, "" );
			popup.evCancel += delegate() 
			{
				this.endSceneNextSumatori( jso, stageId );
			};
			popup.evFinishedBuyCoin += delegate() 
			{
				this.endSceneNextSumatori( jso, stageId );
			};
		}
		else
		{
			this.endSceneNextSumatori (jso, stageId);
		}
	}


	/// <summary>
	/// Mirrors endSceneDetect2NextScene but uses the sumatori popup and handler. Its map mode
	/// values are 13 and 14, and it uses the same error codes 7502 and 7503.
	/// </summary>
	private void endSceneNextSumatori(JSONObject jso, string stageId)
	{
		string nextType = jsoUtil.jsoStringRead (jso, "res_data", "next_type");
		string nextSceMasterId = jsoUtil.jsoStringRead (jso, "res_data", "sce_master_id");
		if (string.IsNullOrEmpty (nextType)) 
		{
			this.OnMoveToHome (true, stageId);
		} 
		else if (nextType.Equals ("scene")) {
			//
			// 다음 파일의 스토리를 시작한다.
			//

			StoryInfoDetect info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
			DetectFileData fileData = info.GetFileData(stageId);
			DetectStageData stageData = GM.StrMgr.SceStage.getDetectStageData(fileData.SceStageId);
			DetectScenarioData nextScenarioData = info.GetScenarioData(nextSceMasterId);
			DetectSceneData2 sceneData = C.GM().StrMgr.SceMaster.getDetect2Scenario (nextSceMasterId);
			DetectScenarioData anotherEndingData = info.GetScenarioDataWithType (fileData.SceStageId, DetectScenarioType.AnotherEnding);
			if (anotherEndingData.SceStatus.Equals ("Z") && stageData.PageGroup == DetectPageGroupKind.Prologue && nextScenarioData.Type == DetectScenarioType.Ending) {
				PlayerPrefs.SetString ("prologueScenarioIdPlayedLast", nextSceMasterId);
				PlayerPrefs.Save ();
			}


			if( sceneData.IsPartStartFlag )
			{
				// end detect pack scenario
				if( string.IsNullOrEmpty(fileData.CoinId) || fileData.CoinId.Equals("-1") )
				{
					// CoinId empty or "-1" means no file purchase. The sumatori popup starts the
					// scenario or returns home.
					csSumatoriReadFilePopup.Show( fileData.Thumbnail, nextScenarioData, 
						delegate()
						{
							GameHandlerSumatori.moveToStory(nextScenarioData.SceMasterId, true, nextScenarioData.Type == DetectScenarioType.Reinvestigate);
						}, 
						delegate()
						{
							this.OnMoveToHome (true, stageId);
						}
					);
				}
				else
				{
					if( nextScenarioData.Type == DetectScenarioType.Investigate )
					{
						// A purchase is allowed only for an Investigate scenario. On success
						// CoinId becomes "-1" and the scenario is looked up again before the
						// popup.
						GameHandlerSumatori.buyFile( fileData.CoinId, fileData.SceStageId,
							delegate()
							{
								fileData.CoinId = "-1";
								if( !string.IsNullOrEmpty(nextSceMasterId) )
								{
									DetectScenarioData scenarioData = info.GetScenarioData(nextSceMasterId);
									csSumatoriReadFilePopup.Show( fileData.Thumbnail, scenarioData, 
										delegate()
										{
											GameHandlerSumatori.moveToStory(scenarioData.SceMasterId, true, scenarioData.Type == DetectScenarioType.Reinvestigate, scenarioData.Type == DetectScenarioType.Ending || scenarioData.Type == DetectScenarioType.AnotherEnding);
										}, 
										delegate()
										{
											this.OnMoveToHome (true, stageId);
										}
									);
								}
								else
								{
									this.OnMoveToHome (true, stageId);
								}
							},
							delegate()
							{
								this.OnMoveToHome (true, stageId);
							}
						);
					}
					else
					{
						GM.MoveTitleFromDataError( csGameManager.GetLocalString("ER000023"), 7502 );
					}
				}
			}
			else
			{
				// end detect part scenario
				GameHandlerSumatori.moveToStory(nextScenarioData.SceMasterId, true);
			}
		} 
		else if (nextType.Equals ("suspect")) {
			//
			// 재조사가 열린다.
			//
			csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 13, 0);
			// Mode value 13 opens the map for "suspect", and 14 below for "liar". Both moves skip
			// the scene stack.
			swapData.setData (stageId);
			GM.MoveSceneNoStack (csGameManager.SceneState.STORY_MAP, swapData);
		} 
		else if (nextType.Equals ("liar")) 
		{
			//
			// 진상 추리 열린다.
			//
			csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 14, 0);
			swapData.setData (stageId);
			GM.MoveSceneNoStack (csGameManager.SceneState.STORY_MAP, swapData);
		}
		else {
			GM.MoveTitleFromDataError( csGameManager.GetLocalString("ER000023"), 7503 );
		}
	}
}
