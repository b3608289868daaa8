/*
 * Shows one side-story entry in the season card's grid, using data that setData must supply before
 * Start. Start gives the entry either a locked look or an unlocked look with a new or unread
 * badge, fills both titles and loads the thumbnail from the THUMB folder. A tap reaches
 * evTouchSideItem only when the entry isn't locked.
 */
using UnityEngine;

public class csStoryMapThiefMainSideItem : MonoBehaviour {
    [SerializeField]
    private UILabel _labelSubTitle;
    [SerializeField]
    private UILabel _labelTitle;
    [SerializeField]
    private UISprite _spriteStatus;
    [SerializeField]
    private UISprite _spriteBG;
    [SerializeField]
    private GameObject _objLock;
    [SerializeField]
    private UITexture _texThumbnail;

    private ThiefSideMasterData _data;

    public delegate void TouchSideItem(ThiefSideMasterData data);
    public event TouchSideItem evTouchSideItem;

    void Start() {
        // Without data the entry keeps its prefab defaults.
        if(_data != null) {
            // A locked entry hides the badge, uses the second background and off label colours,
            // and disables the csButtonSound component on this object.
            if(_data.IsLocked) {
                _objLock.SetActive(true);
                _spriteStatus.gameObject.SetActive(false);
                _spriteBG.spriteName = "btn_home_ss2";
                _labelTitle.color = C.kCOLOR_LABEL_BUTTON_OFF;
                _labelSubTitle.color = C.kCOLOR_LABEL_BUTTON_OFF;
                GetComponent<csButtonSound>().enabled = false;
            }
            else {
                _objLock.SetActive(false);
                _spriteBG.spriteName = "btn_home_ss1";
                _labelTitle.color = C.kCOLOR_LABEL_BUTTON_NORMAL;
                _labelSubTitle.color = C.kCOLOR_LABEL_BUTTON_NORMAL;

                // New takes precedence over unread; when neither flag is set, the badge is hidden.
                if(_data.IsNew) {
                    _spriteStatus.spriteName = "img_home_ssbadge_new";
                    _spriteStatus.gameObject.SetActive(true);
                }
                else if(_data.IsUnRead) {
                    _spriteStatus.spriteName = "img_home_ssbadge_non";
                    _spriteStatus.gameObject.SetActive(true);
                }
                else {
                    _spriteStatus.gameObject.SetActive(false);
                    
                }
            }

            _labelSubTitle.text = _data.StageSubTitle;
            _labelTitle.text = _data.StageTitle;
            
            string filename = "THUMB/" + _data.ThumbnailForSeasonMap;
            _texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(filename);

            // A missing thumbnail is only logged and its object is left as it is. A loaded one is
            // shown, using the monotone shader at half alpha when the entry is locked.
            if(_texThumbnail.mainTexture == null) {
                MyDebug.Log("NO SIDE THUMBNAIL .... id = " + _data.StageId + ", filename = " + filename);
            }
            else {
                _texThumbnail.gameObject.SetActive(true);

                if(_data.IsLocked) {
                    _texThumbnail.shader = Shader.Find("SixDoubts/Story/Monotone");
                    _texThumbnail.alpha = 0.5f;
                }
                else {
                    _texThumbnail.shader = Shader.Find("Unlit/Transparent Colored");
                    _texThumbnail.alpha = 1f;
                }
            }
        }
    }

    public void setData(ThiefSideMasterData data) {
        _data = data;
    }

    /// <summary>
    /// Returns early for locked entries, so the season card never receives their taps; _data must
    /// already be set.
    /// </summary>
    public void OnTapItem() {
        if(_data.IsLocked) {
            return;
        }

        if(evTouchSideItem != null) {
            evTouchSideItem(_data);
        }
    }
}
