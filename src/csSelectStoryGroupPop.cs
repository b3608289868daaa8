/*
 * Lists the story groups of the current story as touchable items in a scrolling grid, and asks for
 * confirmation before moving to the story-ready scene for the chosen group. Start creates one item
 * per group from a prefab and subscribes to its touch event. The touch handler builds swap data
 * carrying the group id and title.
 */
using UnityEngine;

public class csSelectStoryGroupPop : csPopupComponentBase
{
    #region Serialized
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private UIGrid _grid;


    #endregion

    #region Static Memberfunction
    public static csSelectStoryGroupPop createFromFrefab()
    {
        string path = "Prefabs/TopPage/SelectStoryGroupPop";
        GameObject parent = GameObject.FindGameObjectWithTag("MainRoot");
        int addNumber = 100; 

        return getComponentFromPrefab(path, parent, addNumber) as csSelectStoryGroupPop;
    }
    #endregion

    #region Unity callback
    protected override void Awake()
    {
        base.Awake();

        // 이 팝업은 팝업을 보여주는 부모 오브젝트가 전체화면으로 설정된 UIPanel이고 씬팝업으도 하나 위에 떠야 되서 배경이 스크롤뷰에 가려서 depth가 111부터
        if (_scrollView != null)
        {
            UIPanel panel = _scrollView.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = 111;
            }
            else
            {
                // A missing UIPanel only logs a message, and the popup still builds.
                Debug.Log("scroll panel no have uipanel");
            }
        }
    }

	// Use this for initialization
    protected override void Start()
    {
        base.Start();

        if (_scrollView != null)
        {
            // The view is reset here and again after the items are added; the second call
            // positions it on the filled grid.
            _scrollView.ResetPosition();
        }

        // Treats the current story info as a StoryInfoDetect; each of its groups becomes one item,
        // in list order.
        StoryInfoDetect curInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoDetect>();

        foreach (StoryInfoDetect.SceneGroupInfo groupInfo in curInfo.ListGroup)
        {
            this.addItems(groupInfo);
        }
        _scrollView.ResetPosition();
    }

    #endregion

    #region MemberFunction
    private void addItems(StoryInfoDetect.SceneGroupInfo groupInfo)
    {
        string path = "Prefabs/TopPage/StoryGroupItem";
        // The item is loaded under this popup and then moved into the grid. Init is called here,
        // before the item's own Start, so its label shows the group title.
        GameObject item = csAssistFunc.LoadResObj(this.gameObject, path);

        _grid.AddChild(item.transform, false);
        csStoryGroupItem groupItem = item.GetComponent<csStoryGroupItem>();
        groupItem.evTouchItem += this.evTouchGroupItem;
        groupItem.Init(groupInfo);
    }

    #endregion


    #region Event Callback
    void evTouchGroupItem(StoryInfoDetect.SceneGroupInfo data)
    {
        string title = data.Title;
        

        // The swap data returns to the top page, and the group id and title travel in its
        // DetectData.
        csReadyStorySwapData swapData = new csReadyStorySwapData(csGameManager.SceneState.TOPPAGE, 0, 0);
        swapData.DetectData.setData(data.GroupId, title);

        // Only the yes callback moves scenes; the other button gets no handler here.
        csPopup.showPopupYESNO(string.Empty, string.Empty, title
            , delegate(string key)
            {
                GM.MoveScene(csGameManager.SceneState.READY_STORY, swapData);
            }
        , null, csGameManager.GetLocalString("TE000004"), csGameManager.GetLocalString("TE000005") );
    }
    #endregion
}
