/*
 * Decides whether the story scene may advance, starts playback of story rows, resolves each row's
 * page type into a play type and next row, and pays the HP, coin or ticket cost before the next
 * scene loads. The checks nest: checkUpdateEnable calls checkUpdateActionEnable, which calls
 * checkPopupShowing, then tests state flags, then calls checkControllTouchEnable, which looks at
 * the current row's control type. playText sets _isPlayText and a starting play phase, and
 * setJumpPage sets _playType and moves _rowData. The payment methods call project-specific
 * handlers whose callbacks call loadStoryNextScene or loadStory, or save and return home. Both
 * load paths go through one csReloadStoryManager kept in _reloadStory and guarded by
 * _isStoryReloading.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class csStory : csSceneBase
{
	/// <summary>
	/// Returns false while the current row's control type waits on something still running.
	/// AUTOPLAY_DISABLE_TOUCH waits on the type effect, the WAIT_CAM types wait on the camera, and
	/// the WAIT_EF, WAIT_IMG and WAIT_BG types wait on a sprite animation. Any other control type,
	/// or a wait that has finished, gives true.
	/// </summary>
	private bool checkControllTouchEnable()
	{
		csStory.ControllType controllType = this.Row.ControllType;
		switch (controllType)
		{
		case csStory.ControllType.AUTOPLAY_DISABLE_TOUCH:
			if (!this._draw.isTypeEffectDone())
			{
				return false;
			}
			break;
		case csStory.ControllType.WAIT_CAM:
		case csStory.ControllType.WAIT_CAM_AUTOPLAY:
		case csStory.ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
			// For camera waits, only a running shake or a running all_loop animation blocks touch;
			// other running camera animations let it through.
			if (this._cameraWork.CamInfo.CamType == csStoryCameraWork.CameraWorkType.shake && this._cameraWork.IsAnimating)
			{
				return false;
			}
			if (this._cameraWork.IsAnimating && this._cameraWork.CamInfo.LoopType == CameraInfo.CamLoopType.all_loop)
			{
				return false;
			}
			break;
		case csStory.ControllType.WAIT_EF_F1:
		case csStory.ControllType.WAIT_EF_F2:
		case csStory.ControllType.WAIT_EF_F3:
		case csStory.ControllType.WAIT_EF_CG1:
		case csStory.ControllType.WAIT_EF_CG2:
		case csStory.ControllType.WAIT_EF_CG3:
		case csStory.ControllType.WAIT_EF_CG4:
		case csStory.ControllType.WAIT_IMG1:
		case csStory.ControllType.WAIT_IMG2:
		case csStory.ControllType.WAIT_IMG3:
		case csStory.ControllType.WAIT_IMG4:
		case csStory.ControllType.WAIT_IMG5:
		case csStory.ControllType.WAIT_IMG6:
		case csStory.ControllType.WAIT_IMG7:
		case csStory.ControllType.WAIT_EF_BG1:
		case csStory.ControllType.WAIT_EF_BG2:
		case csStory.ControllType.WAIT_IMG1_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG2_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG3_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG4_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG5_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG6_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG7_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_BG1_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_BG2_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG1_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG2_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG3_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG4_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_F1_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_F2_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_F3_AUTOPLAY:
		case csStory.ControllType.WAIT_BG1_AUTOPLAY:
		case csStory.ControllType.WAIT_BG2_AUTOPLAY:
		case csStory.ControllType.WAIT_BG1:
		case csStory.ControllType.WAIT_BG2:
			// All of these wait types share one check, and the control type is passed on as the
			// key for it.
			if (this._draw.isAnimaationingSsSprite(this.Row.ControllType))
			{
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Finds the MainRoot-tagged object and searches its children for a popup, a popup component or
	/// a full-screen component; any one found counts as a popup showing. FindGameObjectWithTag
	/// returns null when no object has the tag, and the next line then throws, so a MainRoot object
	/// must exist.
	/// </summary>
	public bool checkPopupShowing()
	{
		GameObject mainRoot = GameObject.FindGameObjectWithTag("MainRoot");
		csPopup popup = mainRoot.GetComponentInChildren<csPopup>();
		csPopupComponentBase popupComponent = mainRoot.GetComponentInChildren<csPopupComponentBase>();
		csFullSCComponentBase fullScreenComponent = mainRoot.GetComponentInChildren<csFullSCComponentBase>();
		if (C.kPROJECT == C.PROJECT.DETECT2)
		{
			// The as cast gives null unless the component is a csStoryOptionMenu, and Unity's
			// object-to-bool conversion tests that, so in DETECT2 and SUMATORI only an open story
			// option menu is ignored.
			if (popupComponent as csStoryOptionMenu)
			{
				popupComponent = null;
			}
		}
		else if (C.kPROJECT == C.PROJECT.SUMATORI && popupComponent as csStoryOptionMenu)
		{
			popupComponent = null;
		}
		if (popup != null || popupComponent != null || fullScreenComponent != null)
		{
			if (C.IsShowStoryDebugLog)
			{
				if (popup != null)
				{
					MyDebug.Log("Showing popup name = " + popup.name);
				}
				if (popupComponent != null)
				{
					MyDebug.Log("Showing popup name = " + popupComponent.name);
				}
				if (fullScreenComponent != null)
				{
					MyDebug.Log("Showing popup name = " + fullScreenComponent.name);
				}
			}
			return true;
		}
		// With no popup found, a non-null _storyResourceList or _storySioriList still blocks, just
		// like a popup.
		return this._storyResourceList != null || this._storySioriList != null;
	}

	/// <summary>
	/// Uses the action gate plus the fade and doubt-effect flags. Unlike checkUpdateEnable, it
	/// ignores text play, reloading, pending selection, tutorial and the row's control type.
	/// </summary>
	public bool checkMessageEnable()
	{
		return this.checkUpdateActionEnable() && !this._isFadeNow && !this._isDoubtEffectNow;
	}

	/// <summary>
	/// Tests blockers in a fixed order and returns false at the first one: a showing popup, an
	/// unlock request still sending, an open option menu, an open siori menu, then the game manager
	/// loading. The status view checks are skipped when _userStatusView is null. With debug logging
	/// on, only the first blocker found is logged.
	/// </summary>
	public bool checkUpdateActionEnable()
	{
		if (this.checkPopupShowing())
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("popup showing .");
			}
			return false;
		}
		if (this._unlockAtMessage != null && this._unlockAtMessage.isSending)
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("unlock api sending ...");
			}
			return false;
		}
		if (this._userStatusView != null && this._userStatusView.IsOptionOpened)
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("userstatusView.isOptionOpened .");
			}
			return false;
		}
		if (this._userStatusView != null && this._userStatusView.SioriMenu != null && this._userStatusView.SioriMenu.IsOpen)
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("_userStatusView.SioriMenu.IsOpen .");
			}
			return false;
		}
		if (GM.IsLoading)
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("GM.IsLoading .");
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// The strictest gate. Everything checkUpdateActionEnable requires must hold, then no reload,
	/// text play, fade, doubt effect, pending selection or tutorial may be active, and last the
	/// row's control type must allow touch. Here every active flag is logged, not only the first.
	/// </summary>
	public bool checkUpdateEnable()
	{
		if (!this.checkUpdateActionEnable())
		{
			return false;
		}
		// _selectObj is dereferenced without a null check, so it must be set before this gate is
		// polled.
		if (this._isStoryReloading || this._isPlayText || this._isFadeNow || this._isDoubtEffectNow || this._selectObj.IsWaitForSelect || csTutorialManager.IsTutorial())
		{
			if (C.IsShowStoryDebugLog)
			{
				if (this._isStoryReloading)
				{
					MyDebug.Log("isStoryReloading is true .");
				}
				if (this._isPlayText)
				{
					MyDebug.Log("_isPlayText is true .");
				}
				if (this._isFadeNow)
				{
					MyDebug.Log("_isFadeNow is true .");
				}
				if (this._isDoubtEffectNow)
				{
					MyDebug.Log("_isDoubtEffectNow is true .");
				}
				if (this._selectObj.IsWaitForSelect)
				{
					MyDebug.Log("_selectObj.IsWaitForSelect is true .");
				}
				if (csTutorialManager.IsTutorial())
				{
					MyDebug.Log("csTutorialManager.IsTutorial () is true .");
				}
			}
			return false;
		}
		return this.checkControllTouchEnable();
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, this reads as (action id present and matched) or
	/// (page not PLAY, page string present and matched). The action-id lookup runs first; the page
	/// lookup runs only if that one fails.
	/// </summary>
	private bool checkTutorial(csStory.RowData row)
	{
		return !string.IsNullOrEmpty(row.ActionId) && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ScenarioActionId, row.ActionId) || (row.Page != csStory.PageType.PLAY && !string.IsNullOrEmpty(row.PageString) && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ScenarioPage, row.PageString));
	}

	/// <summary>
	/// Starts playing the current row. When the row holds no data, it leaves for the title with
	/// error ER000023, unless the last scene entry's page is "Q". Otherwise it sets _isPlayText,
	/// chooses the first phase and stores the row index as current in the save manager.
	/// </summary>
	private void playText()
	{
		if (C.IsShowStoryDebugLog)
		{
			MyDebug.Log("void playText - start");
		}
		if (!this._rowData.IsHaveData)
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("void playText - RowData isHaveData is false");
			}
			// Last throws on an empty sequence, so this branch needs at least one loaded scene
			// entry.
			SceneData sceneData = this._listStoryData.Last<SceneData>();
			if (!string.IsNullOrEmpty(sceneData.page) && sceneData.page.Equals("Q"))
			{
				MyDebug.Log(" ## WHAT !? ");
			}
			else
			{
				GM.MoveTitleFromDataError(csGameManager.GetLocalString("ER000023"), 7504);
			}
			return;
		}
		// A second call while the first pass is already in STEP_03_PLAY_02 is ignored, so a
		// repeated tap cannot restart the row that is being shown.
		if (this._isPlayText && this._playPhase == csStory.PLAY_PHASE.STEP_03_PLAY_02)
		{
			return;
		}
		this._isPlayText = true;
		// A looping another-mode animation, or next resources already loaded, both start at
		// STEP_01_PLAY_01; otherwise the LOAD_RES phase runs first.
		if (this._storyAni.currentSTAniInfo.isAnotherModeLoop)
		{
			this._playPhase = csStory.PLAY_PHASE.STEP_01_PLAY_01;
		}
		else if (this._isFinishedNextResLoad)
		{
			this._playPhase = csStory.PLAY_PHASE.STEP_01_PLAY_01;
		}
		else
		{
			this._playPhase = csStory.PLAY_PHASE.LOAD_RES;
		}
		// The index is stored as a string, for example a row index of 42 becomes "42".
		this._saveManager.setCurrentIdx(this._rowData.Idx.ToString());
	}

	/// <summary>
	/// Resolves the page only, with no redrawing, unlike SetOnlyData.
	/// </summary>
	private void SetOnlyDataForAddSkipMessage()
	{
		this.setPage();
	}

	/// <summary>
	/// Redraws every draw layer from background to front effect and then resolves the page, so the
	/// views reflect the current row before setPage changes the play type or row.
	/// </summary>
	private void SetOnlyData()
	{
		this._draw.setViews();
		this._draw.drawBG();
		this._draw.drawEfBg();
		this._draw.drawCh();
		this._draw.drawEfCg();
		this._draw.drawHeroine();
		this._draw.drawEffectFront();
		this.setPage();
	}

	/// <summary>
	/// Pays NeedHPTicket coins for the current stage. _isUsedTicket is taken from IsNeedHPTicket
	/// before the call. The first callback loads the next scene; the second first subtracts the
	/// coins from the local status and then loads. The last two both go home.
	/// </summary>
	private void useCoinForThief()
	{
		StoryInfo currentStoryInfo = GM.GameInfo.CurrentStoryInfo;
		this._isUsedTicket = currentStoryInfo.IsNeedHPTicket;
		GameHandlerThief.useCoinForStory(currentStoryInfo.NeedHPTicket, currentStoryInfo.SeasonRouteStageNo, this.loadStoryNextScene, delegate
		{
			C.GM().GameInfo.StatusInfo.subCoinForThief(currentStoryInfo.NeedHPTicket);
			this.loadStoryNextScene();
		}, delegate
		{
			this.OnMoveToHome(true, null);
		}, delegate
		{
			this.OnMoveToHome(true, null);
		}, false);
	}

	/// <summary>
	/// Uses the same coin flow for a stage picked at the last select, but loads that stage's id.
	/// _isUsedTicket is true only for a positive NeedCoin, so a NeedCoin of 0 gives false.
	/// </summary>
	private void useCoinForThiefLastSelect(ThiefStageData data)
	{
		this._isUsedTicket = (data.NeedCoin > 0);
		GameHandlerThief.useCoinForStory(data.NeedCoin, data.StageIdFromMasterId, delegate
		{
			this.loadStory("evCompleteLoad", false, data.StageIdFromMasterId);
		}, delegate
		{
			C.GM().GameInfo.StatusInfo.subCoinForThief(data.NeedCoin);
			this.loadStory("evCompleteLoad", false, data.StageIdFromMasterId);
		}, delegate
		{
			this.OnMoveToHome(true, null);
		}, delegate
		{
			this.OnMoveToHome(true, null);
		}, false);
	}

	/// <summary>
	/// Pays NeedHPTicket through the thief handler. Its callbacks load the next scene and set
	/// _isUsedTicket to false or true, or save and go home. When HP falls short, a zero or negative
	/// coin balance shows a shop-or-home popup, and any other balance opens the HP charge popup.
	/// The charge popup's retry and free-charge paths call this method again. _usedHp is set before
	/// each attempt.
	/// </summary>
	private void useTicketThief()
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		int needHPTicket = gameInfo.CurrentStoryInfo.NeedHPTicket;
		bool isCoinLack = false;
		this._usedHp = needHPTicket;
		bool isEnoughHp = GameHandlerThief.useTicket(needHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, isCoinLack, delegate
		{
			this.loadStoryNextScene();
			this._isUsedTicket = false;
		}, delegate
		{
			this.loadStoryNextScene();
			this._isUsedTicket = true;
		}, delegate
		{
			this.saveData(true);
			this.OnMoveToHome(false, null);
		});
		// Coin <= 0 covers both zero and negative balances.
		if (!isEnoughHp && gameInfo.StatusInfo.Coin <= 0)
		{
			csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("CM000065"), delegate(string key)
			{
				C.GM().MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
			}, delegate(string key)
			{
				this.OnMoveToHome(false, null);
			}, csGameManager.GetString("CM000058"), null);
		}
		else if (!isEnoughHp)
		{
			csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, gameInfo.StatusInfo.Coin, needHPTicket, gameInfo.AutoUseTicket, this._storyDatas.SceneMasterId, delegate
			{
				this.saveData(true);
				this.OnMoveToHome(false, null);
			}, delegate
			{
				this.useTicketThief();
			}, delegate
			{
				this.saveData(true);
				if (this._chargePopup != null)
				{
					this._chargePopup.OnCloseOnly();
				}
				// After a free charge, the success and failure callbacks both retry the payment
				// from the start.
				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
				{
					this.useTicketThief();
				}, delegate
				{
					this.useTicketThief();
				});
			}, delegate
			{
				this.OnMoveToScene(csGameManager.SceneState.SHOP, new csSceneSwapData(), true);
			});
		}
	}

	private void useDoorKeyThief()
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		StoryInfoThief currentStoryInfo = gameInfo.getCurrentStoryInfo<StoryInfoThief>();
		string seasonRouteStageNo = GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
	}

	/// <summary>
	/// Commits the status view and then pays through the money handler, with the same three
	/// outcomes as the thief version. When HP falls short, an HPZero tutorial for the loaded level
	/// takes priority: if one starts, the method returns, and the tutorial's callback calls it
	/// again. Otherwise the charge popup opens and is kept in _chargePopup, which its free-charge
	/// path closes before charging.
	/// </summary>
	private void useTicketMoney()
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		StoryInfo currentStoryInfo = gameInfo.getCurrentStoryInfo<StoryInfo>();
		this._userStatusView.CommitView();
		this._usedHp = currentStoryInfo.NeedHPTicket;
		bool isEnoughHp = GameHandlerMoney.useTicket(currentStoryInfo.NeedHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, delegate
		{
			this.loadStoryNextScene();
			this._isUsedTicket = false;
		}, delegate
		{
			this.loadStoryNextScene();
			this._isUsedTicket = true;
		}, delegate
		{
			this.saveData(true);
			this.OnMoveToHome(false, null);
		});
		if (!isEnoughHp)
		{
			if (csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, delegate(csTutorialMasterInfo tutorialMasterInfo)
			{
				this.useTicketMoney();
			}))
			{
				return;
			}
		}
		if (!isEnoughHp)
		{
			this._chargePopup = csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, currentStoryInfo.NeedHPTicket, GM.GameInfo.AutoUseTicket, this._oldSceneNum, delegate
			{
				this.saveData(true);
				this.OnMoveToHome(false, null);
			}, delegate
			{
				this.useTicketMoney();
			}, delegate
			{
				this.saveData(true);
				if (this._chargePopup != null)
				{
					this._chargePopup.OnCloseOnly();
				}
				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
				{
					this.useTicketMoney();
				}, delegate
				{
					this.useTicketMoney();
				});
			}, delegate
			{
				this.OnMoveToScene(csGameManager.SceneState.SHOP, new csSceneSwapData(), true);
			});
		}
	}

	private void useTicketForReinvetigationDetect(string stageId, int needReinvestigationHp)
	{
		if (needReinvestigationHp <= 0)
		{
			csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
			if (C.kPROJECT == C.PROJECT.THIEF)
			{
			}
			else if (C.kPROJECT == C.PROJECT.DETECT)
			{
				swapData.DetectData.setReinvestigationStageId(stageId);
			}
			else if (C.kPROJECT == C.PROJECT.DETECT2)
			{
				swapData.DetectData.setReinvestigationStageId(stageId);
			}
			else if (C.kPROJECT == C.PROJECT.SUMATORI)
			{
				swapData.DetectData.setReinvestigationStageId(stageId);
			}
			this.OnMoveToScene(csGameManager.SceneState.STORY_RESULT, swapData, true);
		}
		else
		{
			csPopup.showFitPopupYESNO(string.Empty, csGameManager.GetString("RT000014"), csGameManager.GetString("RT000011").Replace("@d", needReinvestigationHp.ToString()), delegate(string key)
			{
				// HP is read when the player confirms, not when the popup opened. For example, a
				// cost of 3 with HP 3 moves on, while HP 2 opens the charge popup, whose retry
				// paths call this method again with the same arguments.
				if (GM.GameInfo.StatusInfo.HP >= needReinvestigationHp)
				{
					csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
					swapData.DetectData.setReinvestigationStageId(stageId);
					this.OnMoveToScene(csGameManager.SceneState.STORY_RESULT, swapData, true);
				}
				else
				{
					csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, needReinvestigationHp, false, this._storyDatas.SceneMasterId, delegate
					{
						this.saveData(true);
						this.OnMoveToHome(false, null);
					}, delegate
					{
						this.useTicketForReinvetigationDetect(stageId, needReinvestigationHp);
					}, delegate
					{
						this.saveData(true);
						if (this._chargePopup != null)
						{
							this._chargePopup.OnCloseOnly();
						}
						GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
						{
							this.useTicketForReinvetigationDetect(stageId, needReinvestigationHp);
						}, delegate
						{
							this.useTicketForReinvetigationDetect(stageId, needReinvestigationHp);
						});
					}, delegate
					{
						this.OnMoveToScene(csGameManager.SceneState.SHOP, new csSceneSwapData(), true);
					});
				}
			}, delegate(string key)
			{
				this.saveData(true);
				this.OnMoveToHome(false, null);
			}, csGameManager.GetString("RT000012"), csGameManager.GetString("RT000013"));
		}
	}

	/// <summary>
	/// Uses the same payment flow as the thief version through the detect handler. At zero or
	/// negative coins it shows a coin recommendation popup instead: cancelling goes home, and a
	/// finished purchase retries this method.
	/// </summary>
	private void useTicketDetect()
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		int needHPTicket = gameInfo.CurrentStoryInfo.NeedHPTicket;
		bool isCoinLack = false;
		this._usedHp = needHPTicket;
		bool isEnoughHp = GameHandlerDetect.useTicket(needHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, isCoinLack, delegate
		{
			this.loadStoryNextScene();
			this._isUsedTicket = false;
		}, delegate
		{
			this.loadStoryNextScene();
			this._isUsedTicket = true;
		}, delegate
		{
			this.saveData(true);
			this.OnMoveToHome(false, null);
		});
		if (!isEnoughHp && gameInfo.StatusInfo.Coin <= 0)
		{
			// Takes the first eight characters of the scene master id, the length of the
			// "00_00_00" pattern; for example "01_02_03_04" gives "01_02_03". Substring throws for
			// a shorter id.
			string stageId = this._storyDatas.SceneMasterId.Substring(0, "00_00_00".Length);
			csRecommandCoinDetectInfo recomandCoinNoTicket = GM.StrMgr.SceSubAttribute.getRecomandCoinNoTicket(stageId, this._storyDatas.SceneMasterId, GM.GameInfo.StatusInfo.isHavepurchaseHistory, GM.GameInfo.StatusInfo.isHavePurchaseHistoryToday);
			csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			popup.setData(recomandCoinNoTicket, this._storyDatas.SceneMasterId, string.Empty);
			popup.evCancel += delegate
			{
				this.OnMoveToHome(false, null);
			};
			popup.evFinishedBuyCoin += delegate
			{
				this.useTicketDetect();
			};
		}
		else if (!isEnoughHp)
		{
			csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, gameInfo.StatusInfo.Coin, needHPTicket, gameInfo.AutoUseTicket, this._storyDatas.SceneMasterId, delegate
			{
				this.saveData(true);
				this.OnMoveToHome(false, null);
			}, delegate
			{
				this.useTicketDetect();
			}, delegate
			{
				this.saveData(true);
				if (this._chargePopup != null)
				{
					this._chargePopup.OnCloseOnly();
				}
				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
				{
					this.useTicketDetect();
				}, delegate
				{
					this.useTicketDetect();
				});
			}, delegate
			{
				this.OnMoveToScene(csGameManager.SceneState.SHOP, new csSceneSwapData(), true);
			});
		}
	}

	/// <summary>
	/// true resets the save manager and false saves it; the exit-to-home paths in this file pass
	/// true.
	/// </summary>
	public void saveData(bool isFinish)
	{
		if (isFinish)
		{
			this._saveManager.reset();
		}
		else
		{
			this._saveManager.save();
		}
	}

	/// <summary>
	/// Records a choice in the save manager; the OLD_SELECT page later falls back to these links
	/// when story data has none.
	/// </summary>
	public void setSelectData(string selectLocalId, string selectMasterId, string link)
	{
		this._saveManager.addSelectInfo(selectLocalId, selectMasterId, link);
	}

	public void setPage()
	{
		this.setJumpPage(null);
	}

	public void setText(string text, int size, int uImgNo, bool isChanged, int showImgCnt, csStory.ControllType controllType, csStory.PageType pageType, bool isEffectWriter, int uCharNo, csStory.FrameType frameType)
	{
		this._draw.setText(text, size, uImgNo, isChanged, showImgCnt, controllType, pageType, isEffectWriter, uCharNo, frameType);
	}

	/// <summary>
	/// With no smallId, the current row's page type sets _playType, shows any selection UI, and
	/// moves or jumps the row. With a smallId the row jumps to it, except that LAST_SELECT leaves
	/// the row alone and PART_SELECT also sets its own play type.
	/// </summary>
	public void setJumpPage(string smallId)
	{
		this.checkTutorial(this._rowData);
		if (string.IsNullOrEmpty(smallId))
		{
			if (C.IsShowStoryDebugLog)
			{
				MyDebug.Log("csStory - SetPage - page = " + this._rowData.Page + ", idx = " + this._rowData.Idx);
			}
			switch (this._rowData.Page)
			{
			case csStory.PageType.SELECT:
				this._playType = csStory.PlayType.SELECT;
				if (C.kPROJECT == C.PROJECT.MONEY)
				{
					this._selectObj.showSelectNormalObjs(this._selectData, this._rowData.Content, this._rowData.ActionId);
				}
				else if (C.kPROJECT == C.PROJECT.THIEF)
				{
					// For THIEF, the season id is the first two characters of the scene master id,
					// for example "03" from "03_01_02".
					string seasonId = this._storyDatas.SceneMasterId.Substring(0, "00".Length);
					this._selectObj.showSelectThiefNormalObjs(seasonId, this._selectData, this._rowData.Content, this._rowData.ActionId);
				}
				else
				{
					this._selectObj.showSelectObjs(this._selectData, this._rowData.ActionId);
				}
				break;
			case csStory.PageType.SELECT_DOUBT:
				this._playType = csStory.PlayType.SELECT_DOUBT;
				// Only MONEY and THIEF show choices for SELECT_DOUBT; other projects only get the
				// play type set, and the row is not moved.
				if (C.kPROJECT == C.PROJECT.MONEY)
				{
					this._selectObj.showSelectDoubtsObjs(this._selectData, this._rowData.Content, this._rowData.ActionId);
				}
				else if (C.kPROJECT == C.PROJECT.THIEF)
				{
					this._selectObj.showSelectThiefDoubtsObjs(this._selectData, this._rowData.Content, this._rowData.ActionId);
				}
				break;
			case csStory.PageType.DOUBT:
				// ADD_SKIP_MESSAGE_START plays on to the next row, ADD_SKIP_MESSAGE_END switches
				// to the temporary doubt type, and any other control type becomes a plain doubt;
				// NEUTRAL_DOUBT below mirrors this.
				if (this._rowData.ControllType == csStory.ControllType.ADD_SKIP_MESSAGE_START)
				{
					this._playType = csStory.PlayType.PLAY;
					this._rowData.setNextDataFromSceneData();
				}
				else if (this._rowData.ControllType == csStory.ControllType.ADD_SKIP_MESSAGE_END)
				{
					this._playType = csStory.PlayType.TEMPDOUBT;
				}
				else
				{
					this._playType = csStory.PlayType.DOUBT;
				}
				break;
			case csStory.PageType.NEUTRAL_DOUBT:
				if (this._rowData.ControllType == csStory.ControllType.ADD_SKIP_MESSAGE_START)
				{
					this._playType = csStory.PlayType.PLAY;
					this._rowData.setNextDataFromSceneData();
				}
				else if (this._rowData.ControllType == csStory.ControllType.ADD_SKIP_MESSAGE_END)
				{
					this._playType = csStory.PlayType.TEMPNEUTRAL;
				}
				else
				{
					this._playType = csStory.PlayType.NEUTRAL_DOUBT;
				}
				break;
			case csStory.PageType.SELECT_ROUTE:
				this._playType = csStory.PlayType.SELECT_ROUTE;
				this._selectObj.showSelectRouteObjs(this._selectData, this._rowData.Content, this._rowData.ActionId);
				break;
			case csStory.PageType.SPECIAL_SELECT:
				this._playType = csStory.PlayType.SPECIAL_SELECT;
				this._selectObj.showSpecialSelectObjs(this._selectData, this._rowData.ActionId);
				break;
			case csStory.PageType.OLD_SELECT:
			{
				// The earlier choice is looked up first in the story data by action id, then in
				// the saved select info. With a link found the row jumps there; otherwise play
				// goes on with the next row.
				string link = this._storyDatas.getSelectedDataAtLocalId(this._rowData.ActionId);
				if (string.IsNullOrEmpty(link))
				{
					link = this._saveManager.getOldSelectedLink(this._rowData.ActionId);
				}
				if (!string.IsNullOrEmpty(link))
				{
					this._rowData.setJumpNextSmallId(link);
				}
				else
				{
					this._playType = csStory.PlayType.PLAY;
					this._rowData.setNextDataFromSceneData();
				}
				break;
			}
			case csStory.PageType.LINK_JUMP:
				this._rowData.setJumpNextSmallId(this._rowData.Link);
				break;
			case csStory.PageType.RETURN_TEXT:
				// RETURN_TEXT jumps backwards with the same link field that LINK_JUMP uses
				// forwards.
				this._rowData.setJumpPrevSmallId(this._rowData.Link);
				break;
			case csStory.PageType.DOUBT_GROUP_RESULT:
				this._playType = csStory.PlayType.DOUBT_GROUP_RESULT;
				this._selectObj.showSelectThiefDoubtResult(this._storyDatas.SceneMasterId, this._rowData.ActionId);
				break;
			case csStory.PageType.QUIT:
				// Marks the story finished and clears the skip-to-select flag, so a skip in
				// progress stops at the end.
				this._rowData.setIndexFinishedStory();
				this._isSkipToSel = false;
				this._playType = csStory.PlayType.FINISH;
				break;
			default:
				this._playType = csStory.PlayType.PLAY;
				this._rowData.setNextDataFromSceneData();
				break;
			}
		}
		else
		{
			switch (this._rowData.Page)
			{
			case csStory.PageType.LAST_SELECT:
				break;
			case csStory.PageType.PART_SELECT:
				this._playType = csStory.PlayType.PART_SELECT;
				this._rowData.setJumpNextSmallId(smallId);
				break;
			default:
				this._rowData.setJumpNextSmallId(smallId);
				break;
			}
		}
	}

	public void setLabelFrame(bool flag)
	{
	}

	/// <summary>
	/// Does nothing without a BGM manager; otherwise it calls stopSEWithoutNocut and then plays the
	/// row's sound effect and BGM.
	/// </summary>
	private void playSound()
	{
		if (this._bgmManager != null)
		{
			this._bgmManager.stopSEWithoutNocut();
			this._bgmManager.playSE(this._rowData.Sound);
			this._bgmManager.playBGM(this._rowData.Bgm);
		}
	}

	private void playVibe()
	{
		// Vibration needs both the row's flag and the player's Vibe setting.
		if (this._rowData.IsVibe && GM.GameInfo.Vibe)
		{
			base.gameObject.GetComponent<csStoryBgmManager>().playVib();
		}
	}

	/// <summary>
	/// Once _isStoryReloading is set, later calls return at once. The first call loads the
	/// LoadStory prefab and initializes the manager with finishFunc and the target id. Later calls
	/// reuse that manager and only reset the target id, so a different finishFunc passed later is
	/// not applied.
	/// </summary>
	private void loadStory(string finishFunc, bool isReleaseResourceData, string nextSceId)
	{
		if (this._isStoryReloading)
		{
			return;
		}
		this._isStoryReloading = true;
		if (this._reloadStory == null)
		{
			GameObject loadStoryObj = csAssistFunc.LoadResObj("Prefabs/Story/LoadStory");
			if (loadStoryObj != null)
			{
				this._reloadStory = loadStoryObj.GetComponent<csReloadStoryManager>();
				this._reloadStory.Init(this._storyType, this._storyDatas, this._storyDataManager, this, nextSceId, finishFunc);
			}
			else
			{
				this._reloadStory.ResetNextSceId(nextSceId);
			}
		}
		else
		{
			this._reloadStory.ResetNextSceId(nextSceId);
		}
		this._reloadStory.loadStory(isReleaseResourceData, true);
	}

	/// <summary>
	/// Reloads the current scene master id and releases resource data, unlike the next-scene and
	/// debug loads.
	/// </summary>
	private void loadStory()
	{
		this.loadStory("evCompleteLoad", true, GM.GameInfo.CurrentStoryInfo.SceMasterId);
	}

	/// <summary>
	/// For MONEY at a stage end, it also opens the ready-story page under the main root with the
	/// current story's data, and then starts the reload anyway. Resource data is not released.
	/// </summary>
	private void loadStoryNextScene()
	{
		if (C.kPROJECT == C.PROJECT.MONEY && this._storyDatas.StageEndFlag)
		{
			StoryInfo currentStoryInfo = GM.GameInfo.CurrentStoryInfo;
			csReadyStorySwapData data = new csReadyStorySwapData(csGameManager.SceneState.TOPPAGE, 0, 0);
			data.MoneyData.setData(currentStoryInfo.SceMasterId, currentStoryInfo.NeedHPTicket, currentStoryInfo.StageTitle, currentStoryInfo.StageSubTitle, currentStoryInfo.SceneSubTitle, currentStoryInfo.SceneThumbnail, currentStoryInfo.SceneThumbnailUrl, currentStoryInfo.SceneThumbnailVer);
			data.MoneyData.setReadyType(true);
			this._moneyReload = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>(C.MAINROOT(), "ReadyStory", "ReadyStoryPage");
			this._moneyReload.Init(data);
		}
		// THIEF, DETECT, DETECT2 and SUMATORI load by SeasonRouteStageNo, while MONEY and any
		// other project load by SceMasterId.
		string nextSceId = (C.kPROJECT != C.PROJECT.THIEF) ? ((C.kPROJECT != C.PROJECT.MONEY) ? ((C.kPROJECT != C.PROJECT.DETECT) ? ((C.kPROJECT != C.PROJECT.DETECT2) ? ((C.kPROJECT != C.PROJECT.SUMATORI) ? GM.GameInfo.CurrentStoryInfo.SceMasterId : GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo) : GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo) : GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo) : GM.GameInfo.CurrentStoryInfo.SceMasterId) : GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
		this.loadStory("evCompleteLoad", false, nextSceId);
	}

	private void loadStoryDebug()
	{
		// Same as the default reload, but finishes through evCompleteLoadDebug and keeps resource
		// data.
		this.loadStory("evCompleteLoadDebug", false, GM.GameInfo.CurrentStoryInfo.SceMasterId);
	}
}
