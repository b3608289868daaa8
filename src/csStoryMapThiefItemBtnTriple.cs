/*
 * Draws a strip of three stage buttons for one season, with a lock icon, a number label and a
 * collider on each button; initData must supply the data before setBtn runs. setBtn marks played
 * stages, shifts their number sprite and label, and turns taps on only for readable stages.
 * refreshCurrentStage then moves the selection marker and gives each button one of three looks:
 * selected, locked or open. The OnSelect handlers raise _evTouchStageButton with a fixed index
 * from 0 to 2 for the season card to handle.
 */
using UnityEngine;

public class csStoryMapThiefItemBtnTriple : MonoBehaviour {
    [SerializeField]
    private UISprite[] _spriteBtnStages;
    [SerializeField]
    private UISprite[] _spriteBtnStageNum;
    [SerializeField]
    private UISprite[] _spriteBtnStageLock;
    [SerializeField]
    private UILabel[] _labelBtnStageNum;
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
    /// Stages beyond the _objClear array are skipped. A played stage shifts its number sprite and
    /// label to local x 12.
    /// </summary>
    public void setBtn(int currentIndex) {
        for (int i = 0; i < _data.StageList.Count; i++) {
            if (i >= _objClear.Length) {
                continue;
            }

            ThiefStageData data = _data.StageList[i];

            bool isRead = data.PlayCount > 0;

            _objClear[i].SetActive(isRead);

            csAssistFunc.LocalTransformSetX(_spriteBtnStageNum[i].transform, (!isRead ? 0f : 12f));
            csAssistFunc.LocalTransformSetX(_labelBtnStageNum[i].transform, (!isRead ? 0f : 12f));

            // Each stage button needs a BoxCollider. It is enabled only when the stage can be
            // read, so taps on unreadable stages never reach the event.
            BoxCollider boxColl = _spriteBtnStages[i].GetComponent<BoxCollider>();
            boxColl.enabled = data.IsCanRead;
        }

        refreshCurrentStage(currentIndex, true);
    }



    public void initData(ThiefSeasonData data) {
        _data = data;
    }

    void OnDestroy() {
        
    }

    

    /// <summary>
    /// With a negative index the marker hides, and every button gets the disabled sprite, the off
    /// label colour and a visible lock.
    /// </summary>
    public void refreshCurrentStage(int currentIndex, bool isFirstTime = false) {
        if(currentIndex < 0) {
            _spriteSelectStageBtn.enabled = false;

            for(int i = 0; i < _spriteBtnStages.Length; i++) {
                _spriteBtnStages[i].spriteName = "btn_home_story_disable";
                _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_n";
                _spriteBtnStageNum[i].MakePixelPerfect();

                _labelBtnStageNum[i].color = C.kCOLOR_LABEL_BUTTON_OFF;
                _spriteBtnStageLock[i].alpha = 1f;
            }

            return;
        }
        
        // An index at or past the stage count changes nothing. Any running marker tween is stopped
        // before the new move, so moves don't stack. The first call jumps the marker into place,
        // and later calls tween it over 0.15 s.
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

            // The selected button gets on sprites, the highlighted label colour and a hidden lock.
            // A locked or none stage gets the disabled sprite, the off colour and a shown lock.
            // Any other stage gets the off sprite, the normal colour and a hidden lock. Buttons
            // past the stage count keep their earlier state.
            for (int i = 0; i < _spriteBtnStages.Length; i++) {
                if (i < _data.StageList.Count) {
                    ThiefStageData data = _data.StageList[i];

                    if (currentIndex == i) {
                        _spriteBtnStages[i].spriteName = "btn_home_story_on";
                        _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_on";
                        _spriteBtnStageNum[i].MakePixelPerfect();

                        _labelBtnStageNum[i].color = C.kCOLOR_LABEL_BUTTON_HIGHLIGHTED;
                        _spriteBtnStageLock[i].alpha = 0f;
                    }
                    else if(data.Status == ThiefStageData.StageStatus.locked || data.Status == ThiefStageData.StageStatus.none) {
                        _spriteBtnStages[i].spriteName = "btn_home_story_disable";
                        _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_n";
                        _spriteBtnStageNum[i].MakePixelPerfect();

                        _labelBtnStageNum[i].color = C.kCOLOR_LABEL_BUTTON_OFF;
                        _spriteBtnStageLock[i].alpha = 1f;
                    }
                    else {
                        _spriteBtnStages[i].spriteName = "btn_home_story_off";
                        _spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString();
                        _spriteBtnStageNum[i].MakePixelPerfect();

                        _labelBtnStageNum[i].color = C.kCOLOR_LABEL_BUTTON_NORMAL;
                        _spriteBtnStageLock[i].alpha = 0f;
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
