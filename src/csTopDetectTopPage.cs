using UnityEngine;
using System.Collections.Generic;


public class csTopDetectTopPage : csTopProjectTopPage
{
    #region Serialized
    [SerializeField] protected UIButton _buttonMoveDevice = null;
    [SerializeField] protected UIWidget _widgetMoveDevice = null;

    [SerializeField] protected UIButton _buttonInquiry = null;
    [SerializeField] protected UIWidget _widgetInquiry = null;


    [SerializeField] private csBannerManager _banner;

    [SerializeField] private UILabel _labelAppVersion;

    /// <summary>
    /// 탭투스타트 눌렀을때 나오는 화면에 이펙트와 스크립트가 붙은 에니메이션
    /// </summary>
    [SerializeField]
    private Transform _transAnimationRoot;

    /// <summary>
    /// tap to start 눌렀을때 나오는 이펙트와 스크립트가 붙은 에니메이션
    /// </summary>
    [SerializeField]
    private csStoryTranslate[] _topPageAnimations;
    #endregion

    #region Unity Callback
    protected override void Awake()
    {
        base.Awake();
        if (_transAnimationRoot != null)
        {
            _topPageAnimations = _transAnimationRoot.GetComponentsInChildren<csStoryTranslate>();
        }
    }

    protected override void Start()
    {
        base.Start();

        if (GM.eSceneState == csGameManager.SceneState.TOPPAGE)
        {
            _banner.showBanner();
        }

        string appVersion = Extras.GetAppVersion();
        if (_labelAppVersion != null && string.IsNullOrEmpty(appVersion) == false)
        {
            _labelAppVersion.text = "v" + appVersion;
        }
    }


#if DEBUG
    private void OnGUI()
    {
        if (C.isDEBUGMODE)
        {
            if (GUI.Button(new Rect(0, 0, 100, 100), "XML"))
            {
                csTestDataUpdate xmlupdate = base.gameObject.AddComponent<csTestDataUpdate>();

                xmlupdate.InitSetOtherScene();
                xmlupdate.evFinishedUpdate = delegate()
                {
                    csPopup.showPopup(ePOPUP_TYPE.OK, "SUCCESS", string.Empty);
                    if( C.kPROJECT == C.PROJECT.DETECT2 )
                    {
                        GM.BuyCoin.evFinishedRefreshCoinList = null;
                        GM.BuyCoin.requestItemList();
                    }
                    else if( C.kPROJECT == C.PROJECT.SUMATORI )
                    {
                        GM.BuyCoin.evFinishedRefreshCoinList = null;
                        GM.BuyCoin.requestItemList();
                    }
                };
            }

            if (GUI.Button(new Rect(0, 100, 100, 100), "X_IKE"))
            {
                GM.bCheckResourceMode = false;
                int playidx = 0;
                GM.GameInfo._debugLastPlayIdx = playidx.ToString();
                csLoadStorySwapData swapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, 5, 0, playidx.ToString());

                GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swapData);
            }

            if (GUI.Button(new Rect(0, 200, 100, 100), "banner"))
            {
                _banner.showBanner();
            }
        }
    }
#endif
    #endregion

    #region MemberFunction

    protected override void MoveToStory()
    {
        if (GM.GameInfo.UserInfo.IsFirstTimePlay == true)
        {
            GM.GameInfo.UserInfo.IsFirstTimePlay = false;
            csCheckTermPopup.createFromFrefab().evClosedPopup += () =>
            {
                csMoveSceneAnimation.FadeOutAlpha
                (
                    delegate(csMoveSceneAnimation anim)
                    {
                        StoryInfo storyInfo = GM.GameInfo.CurrentStoryInfo;

                        csReadyStorySwapData readySwapData = new csReadyStorySwapData(csGameManager.SceneState.STORY_MAP, 0, 5);
                        readySwapData.MoneyData.setData(storyInfo.SceMasterId, storyInfo.NeedHPTicket, storyInfo.StageTitle, storyInfo.StageSubTitle, storyInfo.SceneSubTitle
                            , storyInfo.SceneThumbnail, storyInfo.SceneThumbnailUrl, storyInfo.SceneThumbnailVer);
                        readySwapData.MoneyData.setReadyType(true);
                        GameHandlerMoney.moveNextStory(csGameManager.SceneState.STORY_MAP,
                            StoryType.MAINSTORY,
                            storyInfo.SceMasterId,
                            readySwapData,
                            storyInfo.NeedHPTicket);
                    }
                );
            };
        }
        else
        {
            csMoveSceneAnimation.FadeOutAlpha
            (
                delegate(csMoveSceneAnimation anim)
                {
                    csStoryMapDetectSwapData swapdata = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 5, 5);
                    GM.MoveScene(csGameManager.SceneState.STORY_MAP, swapdata);
                }
            );
        }
    }

    public override void StartTopPageAnimation()
    {
        base.StartTopPageAnimation();

        if (_topPageAnimations != null)
        {
            foreach (csStoryTranslate animation in _topPageAnimations)
            {
                animation.Play();
            }
        }
    }
    public override void HideTapToStart()
    {
        base.HideTapToStart();

        if (_buttonMoveDevice != null)
            _buttonMoveDevice.enabled = false;

        if (_widgetMoveDevice != null)
            _widgetMoveDevice.alpha = 0;


        if (_buttonInquiry != null)
            _buttonInquiry.enabled = false;

        if (_widgetInquiry != null)
            _widgetInquiry.alpha = 0;
    }
    public override void ShowTapToStart()
    {
        base.ShowTapToStart();

        if (_buttonMoveDevice != null)
            _buttonMoveDevice.enabled = true;

        if (_widgetMoveDevice != null)
            _widgetMoveDevice.alpha = 1;

        if (_buttonInquiry != null)
            _buttonInquiry.enabled = true;

        if (_widgetInquiry != null)
            _widgetInquiry.alpha = 1;

        if (_banner != null)
        {
            _banner.showBanner();
        }
    }
    #endregion

    #region Event CallBack
    public void OnMoveNewTopPage()
    {
        Object.Destroy(this.gameObject);

        GameObject mainRoot = GameObject.FindGameObjectWithTag("MainRoot");
        csAssistFunc.LoadResObj(mainRoot.gameObject, "Prefabs/TopPage/TopPageOld");
    }

    public void OnMoveResultLiars()
    {
        csStoryResultSwapData swapdata = new csStoryResultSwapData(csGameManager.SceneState.NONE
            , 0, 0, csStoryResult.StoryResultType.DetectLiars);
        GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, swapdata);
    }

    public void OnMoveResultReinvestigation()
    {
        csStoryResultSwapData swapdata = new csStoryResultSwapData(csGameManager.SceneState.NONE
            , 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
        GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, swapdata);
    }

    public void OnMoveDevice()
    {
        csMoveDevicePopup.showPopup(string.Empty);
    }
    public void OnInquiry()
    {
        csMoveSceneAnimation.FadeOutAlpha
        (
            delegate(csMoveSceneAnimation anim)
            {
                csWebInquiry.createInstanceFromPrefab();
                csMoveSceneAnimation.FadeInAlpha(null);
                if (anim != null)
                {
                    anim.Remove();
                }
            }
        );
    }

    #endregion
}
