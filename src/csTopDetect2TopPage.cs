using UnityEngine;
using System.Collections.Generic;


public class csTopDetect2TopPage : csTopProjectTopPage
{
    [SerializeField]
    protected UIButton _buttonMoveDevice = null;
    [SerializeField]
    protected UIWidget _widgetMoveDevice = null;

    [SerializeField]
    protected UIButton _buttonInquiry = null;
    [SerializeField]
    protected UIWidget _widgetInquiry = null;

    [SerializeField]
    protected UIButton _buttonCategory = null;
    [SerializeField]
    protected UIWidget _widgetCategory = null;

    [SerializeField] private csBannerManager _banner;

    [SerializeField] private UILabel _labelAppVersion;

    /// <summary>
    /// 탭투스타트 눌렀을때 나오는 화면에 이펙트와 스크립트가 붙은 에니메이션
    /// </summary>
    [SerializeField] private Transform _transAnimationRoot;
    /// <summary>
    /// tap to start 눌렀을때 나오는 이펙트와 스크립트가 붙은 에니메이션
    /// </summary>
    [SerializeField] private csStoryTranslate[] _topPageAnimations;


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
            if (GUI.Button(new Rect(0, 0, 100, 80), "XML"))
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

            if (GUI.Button(new Rect(0, 80, 100, 80), "X_IKE"))
            {
                GM.bCheckResourceMode = false;
                int playidx = 0;
                GM.GameInfo._debugLastPlayIdx = playidx.ToString();
                csLoadStorySwapData swapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, 5, 0, playidx.ToString());

                GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swapData);
            }

            if (GUI.Button(new Rect(0, 160, 100, 80), "banner"))
            {
                _banner.showBanner();
            }

            if (GUI.Button(new Rect(0f, 240f, 100f, 80f), "Skip Tutorial"))
            {
                GM.GameInfo.UserInfo.IsFirstTimePlay = false;
                OnTapToStart();
            }
        }
    }
#endif

    #endregion


    #region MemberFunction

    protected override void MoveToStory()
    {
        if (C.GM().GameInfo.UserInfo.RegistName.Equals("N"))
        {
            RegistName();
            return;
        }

        csMoveSceneAnimation.FadeOutAlpha(
            delegate(csMoveSceneAnimation anim)
            {
                csStoryMapDetectSwapData swapdata = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP, 6, 6);
                GM.MoveScene(csGameManager.SceneState.STORY_MAP, swapdata);
            }
        );
    }

    private void RegistName()
    {
        csMoveSceneAnimation.FadeOutAlpha(
            delegate(csMoveSceneAnimation anim)
            {
                GameObject mainRoot = base.gameObject.transform.parent.gameObject;

                csName csNameScript = csAssistFunc.LoadTargetProjectPrefab<csName>(mainRoot, "RegistNameScene", "RegistNameScene");
                csNameScript.evNameEntered += ()=>
                {
                    this.MoveToStory();
                    GameObject.Destroy(csNameScript.gameObject);
                };
                csMoveSceneAnimation.FadeInAlpha(null);
                if (anim != null)
                {
                    anim.Remove();
                }
            }
        );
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

        if (_buttonCategory != null)
            _buttonCategory.enabled = false;

        if (_widgetCategory != null)
            _widgetCategory.alpha = 0;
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

        if (_buttonCategory != null)
            _buttonCategory.enabled = true;

        if (_widgetCategory != null)
            _widgetCategory.alpha = 1;

        if (_banner != null)
        {
            _banner.showBanner();
        }
    }
    #endregion

    #region Event CallBack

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

    public void OnCategoryPopup()
    {
        csCategoryPopup.createInstanceFromPrefab();
    }
    #endregion
}
