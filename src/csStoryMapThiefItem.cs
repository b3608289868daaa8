/*
 * Builds one season card on the story map from a ThiefSeasonData that initData hands in before
 * Start runs. For a non-public season, Start shows only the season thumbnail and title. For a
 * public season, the stage count picks one of three layouts: a button strip for fewer than three
 * stages, a three-button strip for exactly three, or a multi-stage object that leaves the choice
 * of stage to a popup. Taps on a strip arrive through an event subscribed in Awake; they move
 * _currentIndex, and OnPlayCurrent later spends coins through GameHandlerThief and moves to the
 * chosen story. Side stories are spawned as grid children, and a tap on one opens an introduction
 * popup before the same coin flow runs.
 */
using UnityEngine;
using System.Collections;

public class csStoryMapThiefItem : MonoBehaviour {
    /// <summary>
    /// The layout is chosen in Start from the stage count. None is the value before Start
    /// classifies a public season, and it stays None for a non-public one.
    /// </summary>
    enum StageBtnType {
        None,
        Single,
        Triple,
        Multiple,
    }

    [SerializeField]
    private csStoryMapThiefItemBtnTriple _btnSingleStage;
    [SerializeField]
    private csStoryMapThiefItemBtnTriple _btnTripleStage;

    [SerializeField]
    private GameObject _objMultiStage;
    [SerializeField]
    private GameObject _objMainContent;
    [SerializeField]
    private GameObject _objNotPublic;
    [SerializeField]
    private UITexture _texSeasonThumbnail;
    [SerializeField]
    private UILabel _labelSeasonTitle;
    [SerializeField]
    private UIWidget _widget;

    [SerializeField]
    private UITexture _texStageThumbnail;
    [SerializeField]
    private UILabel _labelStageTitle;

    [SerializeField]
    private UISprite _spriteSpecialTitle;
    [SerializeField]
    private csStoryMapThiefPlayBtn _playBtn;
    [SerializeField]
    private GameObject _objDontRead;
    [SerializeField]
    private UISprite _spriteSelectStageBtn;
    [SerializeField]
    private Animation _animStageThumbnail;

    [SerializeField]
    private UIScrollView _scroll;
    [SerializeField]
    private UIGrid _grid;

    private StageBtnType _btnType;

    private ThiefSeasonData _data;
    public ThiefSeasonData Data { get { return _data; } }

    /// <summary>
    /// Index into _data.StageList of the selected stage, or -1 when no stage is current and the
    /// first stage cannot be read. Touch handling compares against it, so a repeat tap on the
    /// selected stage does nothing.
    /// </summary>
    private int _currentIndex;
    /// <summary>
    /// Start delay in seconds for the fade-in in ShowAnimation. The one-argument initData sets it
    /// to 0, so the 0.1 default holds only when initData is not called.
    /// </summary>
    private float _delay = 0.1f;

    /// <summary>
    /// Set by the delay coroutines once a story move has begun and not cleared in this class. While
    /// it is set, stage taps and play presses are ignored.
    /// </summary>
    private bool _isWaitKeyAnimation;

    /// <summary>
    /// The stage-choice popup opened for the Multiple layout, kept so the third and fourth
    /// coin-flow callbacks can remove it. It is null at other times.
    /// </summary>
    private csStoryMapThiefSelectLastPopup _selectPopup;

    /// <summary>
    /// Subscribing in Awake puts the handlers in place before any strip can fire, and OnDestroy
    /// removes both.
    /// </summary>
    void Awake() {
        _btnSingleStage._evTouchStageButton += evTouchStageBtn;
        _btnTripleStage._evTouchStageButton += evTouchStageBtn;
    }

    void Start() {
        // initData must run before Start; without data the card keeps its scene defaults.
        if (_data == null) {
            MyDebug.Log("NO SEASON DATA !!! ");
            return;
        }

        // The strips need the season data before setBtn, because setBtn reads _data.StageList.
        _btnSingleStage.initData(_data);
        _btnTripleStage.initData(_data);

        int stageCount = _data.StageList.Count;

        _objNotPublic.SetActive(!_data.IsPublic);
        _objMainContent.SetActive(_data.IsPublic);

        if (_data.IsPublic) {
            // Examples: 2 stages give Single, 3 give Triple, 5 give Multiple, and 0 stages also
            // give Single.
            if (stageCount < 3) {
                _btnType = StageBtnType.Single;
            }
            else if (stageCount == 3) {
                _btnType = StageBtnType.Triple;
            }
            else {
                _btnType = StageBtnType.Multiple;
            }

            _btnSingleStage.gameObject.SetActive(_btnType == StageBtnType.Single);
            _btnTripleStage.gameObject.SetActive(_btnType == StageBtnType.Triple);
            _objMultiStage.SetActive(_btnType == StageBtnType.Multiple);
        }

        if(_data.IsPublic) {
            _spriteSpecialTitle.spriteName = "txt_home_spesial";
            _spriteSpecialTitle.MakePixelPerfect();

            // The strips are hidden in the Multiple layout, so the thumbnail, play button and
            // unread cover move to other local Y positions.
            if(_btnType == StageBtnType.Multiple) {
                csAssistFunc.LocalTransformSetY(_texStageThumbnail.transform, -8f);
                csAssistFunc.LocalTransformSetY(_playBtn.transform, -11f);
                csAssistFunc.LocalTransformSetY(_objDontRead.transform, -55f);
            }
            else {
                csAssistFunc.LocalTransformSetY(_texStageThumbnail.transform, 47f);
                csAssistFunc.LocalTransformSetY(_playBtn.transform, 39f);
                csAssistFunc.LocalTransformSetY(_objDontRead.transform, 0f);
            }

            // Picks the first stage flagged IsCurrent; the _currentIndex < 0 test keeps the first
            // match even though the loop runs to the end.
            _currentIndex = -1;

            for(int i = 0; i < _data.StageList.Count; i++) {
                ThiefStageData stageData = _data.StageList[i];

                if(_currentIndex < 0 && stageData.IsCurrent) {
                    _currentIndex = i;
                }
            }

            // If no stage is current, stage 0 is used only when it can be read. Otherwise -1
            // stays, and the strip draws every button in its off state.
            if(_currentIndex < 0 && _data.StageList.Count > 0 && _data.StageList[0].IsCanRead) {
                _currentIndex = 0;
            }

            // Only the strip layouts get setBtn; the Multiple layout picks its stage through the
            // popup in OnPlayCurrent.
            switch(_btnType) {
                case StageBtnType.Single:
                    _btnSingleStage.setBtn(_currentIndex);
                    break;
                case StageBtnType.Triple:
                    _btnTripleStage.setBtn(_currentIndex);
                    break;
            }
            
            // Each side story becomes a grid child whose tap goes to evTouchSideItem.
            // ResetPosition then returns the scroll view to its start now that the children are
            // added.
            foreach(ThiefSideMasterData data in _data.SideList) {
                addItem(data);
            }

            _scroll.ResetPosition();

            refreshCurrentStage(_currentIndex, true);
        }
        else {
            // A missing thumbnail file leaves the texture null, and the failure is only logged.
            string filename = "THUMB/" + _data.Thumbnail;
            _texSeasonThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(filename);

            if(_texSeasonThumbnail.mainTexture == null) {
                MyDebug.Log("LOAD FAILED SEASON THUMBNAIL path = " + filename);
            }

            _labelSeasonTitle.text = _data.Title;
        }
    }

    /// <summary>
    /// Empty handler with no caller.
    /// </summary>
    private void evtou(int index) {
        
    }

    /// <summary>
    /// Stores the season with no fade-in delay.
    /// </summary>
    public void initData(ThiefSeasonData data) {
        initData(data, 0f);
    }
    /// <summary>
    /// Only stores the values. The UI is built once in Start, so calling this after Start changes
    /// nothing on screen.
    /// </summary>
    public void initData(ThiefSeasonData data, float delay) {
        _data = data;
        _delay = delay;
    }

    void OnDestroy() {
        _btnTripleStage._evTouchStageButton -= evTouchStageBtn;
        _btnSingleStage._evTouchStageButton -= evTouchStageBtn;
    }

    /// <summary>
    /// Drops the widget to almost invisible, then tweens a value from 0.01 to 1 over 0.1 s after
    /// _delay. evUpdate applies each value as alpha, and evEnd is called by name on this object
    /// when the tween ends.
    /// </summary>
    void ShowAnimation() {
        _widget.alpha = 0.01f;
        iTweenManager.PlayWithHashTable(0.01f, 1f, 0.1f, _delay, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, this.gameObject, "evEnd", this.gameObject);
    }

    public void evChangeStageThumbnail() {
        changeStageThumbnail(_currentIndex);
    }

    /// <summary>
    /// Fills the play button, progress bar, title and thumbnail for one stage. An empty list does
    /// nothing. A negative index is treated as stage 0, so the -1 from Start shows the first stage.
    /// An index past the list changes nothing.
    /// </summary>
    public void changeStageThumbnail(int index) {
        if(_data.StageList.Count == 0) {
            return;
        }

        if(index < 0) {
            index = 0;

            //init
            _playBtn.setStatus(_data.StageList[0]);            
        }

        if(index < _data.StageList.Count) {
            ThiefStageData currentStgData = _data.StageList[index];

            _playBtn.setStatus(currentStgData);

            // In the Multiple layout, progress is the share of stages played at least once; for
            // example, 2 played out of 5 gives 0.4. The strip layouts use the season's own
            // Progress.
            if(_btnType == StageBtnType.Multiple) {
                float totalStageCount = _data.StageList.Count;
                float playCountStageCount = 0f;

                foreach(ThiefStageData stageData in _data.StageList) {
                    if(stageData.PlayCount > 0) {
                        playCountStageCount++;
                    }
                }

                _playBtn.setProgress(playCountStageCount / totalStageCount);
            }
            else {
                _playBtn.setProgress(_data.Progress);
            }

            string thumbnailFilename = "THUMB/" + currentStgData.Thumbnail;

            _texStageThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(thumbnailFilename);

            if (_texStageThumbnail.mainTexture == null) {
                MyDebug.Log("FAIL LOAD NETA THUMBNAIL FILENAME = " + thumbnailFilename);
            }

            _labelStageTitle.text = currentStgData.StageTitle;

            // Stages with status none, locked or mission get the monotone shader and the unread
            // cover; all other statuses get the normal shader and no cover.
            if(currentStgData.Status == ThiefStageData.StageStatus.none || currentStgData.Status == ThiefStageData.StageStatus.locked || currentStgData.Status == ThiefStageData.StageStatus.mission) {
                _texStageThumbnail.shader = Shader.Find("SixDoubts/Story/Monotone"); 
                _objDontRead.SetActive(true);
            }
            else {
                _texStageThumbnail.shader = Shader.Find("Unlit/Transparent Colored");
                _objDontRead.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The result is true only for a public, unpurchased season with at least one stage whose
    /// PlayCount is 0. An empty stage list gives false.
    /// </summary>
    public bool isEnableBuySeasonBtn() {
        bool isEnableBuySeasonBtn = true;

        if(_data.IsPurchased) {
            isEnableBuySeasonBtn = false;
        }

        if(!_data.IsPublic) {
            isEnableBuySeasonBtn = false;
        }

        if(isEnableBuySeasonBtn) {
            bool hasReadAllStage = false;

            foreach(ThiefStageData storyStage in _data.StageList) {
                if(storyStage.PlayCount == 0) {
                    hasReadAllStage = true;
                    break;
                }
            }

            if(!hasReadAllStage) {
                isEnableBuySeasonBtn = false;
            }
        }
        
        return isEnableBuySeasonBtn;
    }

    /// <summary>
    /// Tween callback from ShowAnimation; v runs from 0.01 to 1.
    /// </summary>
    void evUpdate(float v) {
        _widget.alpha = v;
    }

    void evEnd() {
    }

    /// <summary>
    /// showPopup may return null, and then the coin flow starts at once without a popup. Otherwise
    /// the coin flow waits until the popup raises evIntroductionRead.
    /// </summary>
    private void evTouchSideItem(ThiefSideMasterData data) {
        csStoryIntroductionPopup introPopup = csStoryIntroductionPopup.showPopup(data.StageId, data.IsUnRead, data.NeedCoin, data.SideType, data.StageTitle);

        if(introPopup != null) {
            introPopup.evIntroductionRead += delegate (csStoryIntroductionPopup popup) {
                evReadStoryProg(data, popup);
            };
        }
        else {
            evReadStoryProg(data, null);
        }
    }

    /// <summary>
    /// The first two callbacks both move to the side story. They go through the popup when there is
    /// one, or else straight through GameHandlerThief with whether the current scene is already the
    /// story map. The third callback closes the popup, and the fourth reloads the story map scene
    /// without stacking it.
    /// </summary>
    private void evReadStoryProg(ThiefSideMasterData data, csStoryIntroductionPopup popup) {
        GameHandlerThief.useCoinForStory(data.NeedCoin,
        data.StageId,
        delegate {
            if (popup != null) {
                popup.moveSideStory(data.StageId, data.NeedCoin);
            }
            else {
                bool isCurrentStoryMap = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
                GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isCurrentStoryMap);
            }
        },
        delegate {
            if (popup != null) {
                popup.moveSideStory(data.StageId, data.NeedCoin);
            }
            else {
                bool isCurrentStoryMap = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
                GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isCurrentStoryMap);
            }
        },
        delegate {
            if (popup != null) {
                popup.OnClose();
            }
        },
        delegate {
            csSceneSwapData swapData = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, 18, 0);
            C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
        }, false);
    }

    /// <summary>
    /// A tap is ignored while a story move is pending, when it hits the selected stage, when its
    /// index is past the list (a three-button strip over fewer stages), or when its stage is
    /// unreadable. Otherwise the selection moves, and the strip and thumbnail animation refresh.
    /// </summary>
    private void evTouchStageBtn(int index) {
        if(_isWaitKeyAnimation) {
            return;
        }

        if(_currentIndex == index) {
            return;
        }

        if(index >= _data.StageList.Count) {
            return;
        }
        
        ThiefStageData data = _data.StageList[index];

        if(!data.IsCanRead) {
            return;
        }

        _currentIndex = index;

        switch(_btnType) {
            case StageBtnType.Single:
                _btnSingleStage.refreshCurrentStage(_currentIndex);
                break;
            case StageBtnType.Triple:
                _btnTripleStage.refreshCurrentStage(_currentIndex);
                break;
        }

        refreshCurrentStage(_currentIndex);
        
    }
    
    /// <summary>
    /// Loads the side item prefab, hooks its tap and parents it to the grid; its scale is set to 1
    /// after parenting.
    /// </summary>
    private void addItem(ThiefSideMasterData data) {
        csStoryMapThiefMainSideItem item = csAssistFunc.LoadProjectPrefab<csStoryMapThiefMainSideItem>("StoryMap", "StoryMapThiefMainSideItem");
        item.setData(data);
        item.evTouchSideItem += evTouchSideItem;
        _grid.AddChild(item.transform);
        item.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Stops and replays the thumbnail animation so the clip starts again on every selection
    /// change.
    /// </summary>
    private void refreshCurrentStage(int currentIndex, bool isFirstTime = false) {
        _animStageThumbnail.Stop();
        _animStageThumbnail.clip.frameRate = 0;
        _animStageThumbnail.Play();
    }

    /// <summary>
    /// The Multiple layout opens a popup listing every stage and passes the pick to moveStoryProc;
    /// the strip layouts play the selected stage directly. A _currentIndex of -1 only logs.
    /// </summary>
    public void OnPlayCurrent() {
        if(_isWaitKeyAnimation) {
            return;
        }

        if(_currentIndex >= 0 && _currentIndex < _data.StageList.Count) {
            ThiefStageData data = _data.StageList[_currentIndex];

            if(_btnType == StageBtnType.Multiple) {
                _selectPopup = csStoryMapThiefSelectLastPopup.show(_data.StageList, delegate (ThiefStageData selectData) {

                    moveStoryProc(selectData);
                }, delegate {
                    //nothing...
                });
            }
            else {
                moveStoryProc(data);
            }
        }
        else {
            //ERROR !!
            Debug.Log("WHAT!?!? ERROR!!");
        }
    }

    /// <summary>
    /// The second callback deducts the coins locally before starting the move through
    /// delayMoveMainStory, which also blocks further input. The first callback moves without that
    /// local deduction.
    /// </summary>
    private void moveStoryProc(ThiefStageData data) {
        GameHandlerThief.useCoinForStory(data.NeedCoin,
            data.StageIdFromMasterId,
            delegate {
                GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, data.StageIdFromMasterId, data.NeedCoin);
            },
            delegate {
                C.GM().GameInfo.StatusInfo.subCoinForThief(data.NeedCoin);

                StartCoroutine(delayMoveMainStory(data));
            },
            delegate {
                if(_selectPopup != null) {
                    _selectPopup.removePopup();
                    _selectPopup = null;
                }
            },
            delegate {
                if(_selectPopup != null) {
                    _selectPopup.removePopup();
                    _selectPopup = null;
                }

                csSceneSwapData swapData = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, 18, 0);
                C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
            }, false);
    }

    /// <summary>
    /// Sets the wait flag before starting the move, then yields one frame.
    /// </summary>
    private IEnumerator delayMoveMainStory(ThiefStageData data) {
        _isWaitKeyAnimation = true;
        GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, data.StageIdFromMasterId, data.NeedCoin);

        yield return null;
        
    }

    private IEnumerator delayMoveSideStory(ThiefSideMasterData data) {
        _isWaitKeyAnimation = true;
        bool isCurrentStoryMap = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
        GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isCurrentStoryMap);

        yield return null;
    }

    public void showAnimation() {
        ShowAnimation();
    }
}
