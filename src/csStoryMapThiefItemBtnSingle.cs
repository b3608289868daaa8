/*
 * Draws a strip of up to three stage buttons for one season; initData must supply the data before
 * setBtn runs. setBtn marks each played stage with its clear object and shifts its number sprite,
 * then refreshCurrentStage places the selection marker and chooses on, off or plain sprites for
 * each button. The OnSelect handlers raise _evTouchStageButton with a fixed index from 0 to 2, and
 * the season card decides whether the tap counts.
 */
using UnityEngine;

public class csStoryMapThiefItemBtnSingle : MonoBehaviour {
    [SerializeField]
    private UISprite[] _spriteBtnStages;
    [SerializeField]
    private UISprite[] _spriteBtnStageNum;
    [SerializeField]
    private UISprite[] _spriteBtnStageRead;
    [SerializeField]
    private GameObject[] _objClear;
    [SerializeField]
    private UISprite _spriteSelectStageBtn;

    public delegate void TouchStageButton(int index);
    public event TouchStageButton _evTouchStageButton;

    private int _index;

    private ThiefSeasonData _data;

    void Awake() {
        
    }

    /// <summary>
    /// Stages beyond the _objClear array are skipped, so only the first entries of a longer list
    /// are drawn. A played stage moves its number sprite to local x 17, and an unplayed one keeps
    /// it at 0.
    /// </summary>
    public void setBtn(int currentIndex) {
        for (int i = 0; i < _data.StageList.Count; i++) {
            if (i >= _objClear.Length) {
                continue;
            }

            ThiefStageData data = _data.StageList[i];

            bool isRead = data.PlayCount > 0;

            _objClear[i].SetActive(isRead);

            csAssistFunc.LocalTransformSetX(_spriteBtnStageNum[i].transform, (!isRead ? 0f : 17f));
        }

        refreshCurrentStage(currentIndex, true);
    }



    public void initData(ThiefSeasonData data) {
        _data = data;
    }

    void OnDestroy() {
        
    }

    /// <summary>
    /// With a negative index the marker hides and every button shows its off state. Otherwise any
    /// running tween on the marker is stopped first, so moves don't stack. The marker then jumps to
    /// the chosen button on the first call, or tweens there over 0.15 s on later calls.
    /// </summary>
    public void refreshCurrentStage(int currentIndex, bool isFirstTime = false) {
        if(currentIndex < 0) {
            _spriteSelectStageBtn.enabled = false;

            for(int i = 0; i < _spriteBtnStages.Length; i++) {
                _spriteBtnStages[i].spriteName = "btn_home_story_off";
                _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_n";
                _spriteBtnStageNum[i].MakePixelPerfect();
            }

            return;
        }
        
        // An index at or past the stage count changes nothing.
        if (currentIndex < _data.StageList.Count) {
            _spriteSelectStageBtn.enabled = true;

            Vector3 v = _spriteSelectStageBtn.transform.position;
            v.x = _spriteBtnStages[currentIndex].transform.position.x;

            iTween.Stop(_spriteSelectStageBtn.gameObject);

            if (isFirstTime){
                _spriteSelectStageBtn.transform.position = v;
            }
            else{
                iTweenManager.MoveTo(v, 0.15f, _spriteSelectStageBtn.gameObject);
            }

            // Buttons past the stage count keep their earlier sprites. The number sprite name
            // comes from the position: index 1 gives txt_home_story02, with _on when selected, _n
            // when locked or none, and no suffix otherwise.
            for (int i = 0; i < _spriteBtnStages.Length; i++) {
                if (i < _data.StageList.Count) {
                    ThiefStageData data = _data.StageList[i];

                    if (currentIndex == i) {
                        _spriteBtnStages[i].spriteName = "btn_home_story_on";
                        _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_on";
                        _spriteBtnStageNum[i].MakePixelPerfect();
                    }
                    else if(data.Status == ThiefStageData.StageStatus.locked || data.Status == ThiefStageData.StageStatus.none) {
                        _spriteBtnStages[i].spriteName = "btn_home_story_off";
                        _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_n";
                        _spriteBtnStageNum[i].MakePixelPerfect();
                    }
                    else {
                        _spriteBtnStages[i].spriteName = "btn_home_story_off";
                        _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString();
                        _spriteBtnStageNum[i].MakePixelPerfect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Button callbacks with fixed indices; nothing happens when no listener is attached.
    /// </summary>
    public void OnSelect01() {
        if (_evTouchStageButton != null) {
            _evTouchStageButton(0);
        }
    }

    public void OnSelect02() {
        if (_evTouchStageButton != null) {
            _evTouchStageButton(1);
        }
    }

    public void OnSelect03() {
        if (_evTouchStageButton != null) {
            _evTouchStageButton(2);
        }
    }
}
