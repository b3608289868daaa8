/*
 * Button item for one story group. Init stores the group, Start writes its title to the label, and
 * OnMoveStory raises evTouchItem with that group for the owning list to handle.
 */
using UnityEngine;

public class csStoryGroupItem : MonoBehaviour
{
    #region Event
    public delegate void TouchItem(StoryInfoDetect.SceneGroupInfo data);
    public event TouchItem evTouchItem = null;
    #endregion


    #region SerializeField
    [SerializeField]
    private UILabel _labelTitle;

    #endregion


    #region memberVariable
    private StoryInfoDetect.SceneGroupInfo _groupInfo = null;

    #endregion

    #region Unity Callback
    // Use this for initialization
    void Start()
    {
        // When Init was never called, Start leaves the label unchanged.
        if (_groupInfo != null)
        {
            _labelTitle.text = _groupInfo.Title;
        }
    }

    #endregion


    #region MemberFunction
    public void Init(StoryInfoDetect.SceneGroupInfo info)
    {
        _groupInfo = info;
    }

    #endregion



    #region Event Callback
    public void OnMoveStory()
    {
        // With no subscriber the touch does nothing; otherwise listeners receive the stored group,
        // which is null if Init was never called.
        if (evTouchItem != null)
        {
            evTouchItem(_groupInfo);
        }
    }
    #endregion
}
