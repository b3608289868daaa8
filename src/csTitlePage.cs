using UnityEngine;

public class csTitlePage : csFullSCComponentBase
{

    #region Serialized
    [SerializeField] private UILabel[] _labels;
    #endregion

    #region Development


    #region Debug
#if DEBUG
    [SerializeField] private bool aaaaa = false;
    [SerializeField] private Vector3 vvvv;
#endif
    #endregion

    #region Textures



    #endregion

    #region TextureMovieClips



    #endregion

    #region Sounds

    #endregion

    #region Effects

        #region SkillEffect




        #endregion


        #region BlockEffect


        #endregion


    #endregion

    #endregion

    #region Variables


    #endregion


    #region Behavior
    protected override void Awake()
    {
        base.Awake();
    }

    #endregion

    #region MemberFunction
    public void OnMoveShop()
    {
        GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.TITLE, 0, 0));
    }

    public void OnMoveAlbum()
    {

    }

    public void OnMoveOption()
    {

    }

    public void OnMoveStory()
    {
        string masterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
        csLoadStorySwapData swapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, 1, 0, masterId);
        if (C.kPROJECT == C.PROJECT.THIEF)
        {
            swapData.setData(false, false);
        }
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swapData);
    }
    #endregion
}
