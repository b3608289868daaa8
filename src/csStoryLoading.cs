/*
 * Shows one story loading screen at a time, tracked in the static instance, with a thumbnail
 * picked at random. Show replaces any earlier screen, puts the prefab under the object tagged
 * Loading and sets its depth above the popups. Each frame, Update moves it to the MainRoot layer
 * while a csPopup exists and back to the Loading layer once none is left. It destroys itself when
 * the game manager's scene state is no longer LOAD_STORY.
 */
using UnityEngine;


using System.Collections.Generic;

using Debug = UnityEngine.Debug;

public class csStoryLoading : MonoBehaviour {

    // MARK: - Static Properties
    private static csStoryLoading instance = null;

    // MARK: - Serialize Properties
    [SerializeField] private UITexture fileImageTexture = null;

    // MARK: - Properties
    bool _isShowLoading = false;

    public static csStoryLoading Show() {
        // Destroying first means instance only ever tracks one loading screen.
        Destroy ();

        instance = csAssistFunc.LoadProjectPrefab< csStoryLoading > (string.Empty, "StoryLoading");
        if( instance != null ) {
            // 取地要添加的目標 然後 Add好後 再作間距設定
            GameObject root = GameObject.FindGameObjectWithTag("Loading");
            instance.transform.parent = root.transform;
            instance.transform.localScale = Vector3.one;
            // 設定層
            UIPanel panel = instance.GetComponent<UIPanel>();
            // One above the foreground popup depth, so it draws over the popups that are currently
            // open.
            panel.depth = csPopup.getForegroundDepth() + 1;
            instance.UpdateImage ();
            instance._isShowLoading = true;
        }
        return instance;
    }

    public static void Destroy() {
        if (instance != null) {
            GameObject.Destroy(instance.gameObject);
            instance = null;
        }
    }

    /// <summary>
    /// _isShowLoading records which root the screen sits under (true for Loading), so changeLayer
    /// runs only when a popup appears or disappears, not on every frame.
    /// </summary>
    private void Update() {
        csPopup popup = GameObject.FindObjectOfType< csPopup >();
        if( popup != null && _isShowLoading ) {
            _isShowLoading = false;
            changeLayer (false);
        } else if( popup == null && !_isShowLoading ) {
            _isShowLoading = true;
            changeLayer (true);
        }

        // 離開時大多有 包含 BATTLE_MAP_READ 或不能顯示 的未知情況 - 又需要保證畫面顯示的相容性(轉換場景時先修改標記場景狀態)
        if( C.GM().eSceneState != csGameManager.SceneState.LOAD_STORY )
            GameObject.Destroy( this.gameObject );
    }

    public void UpdateImage() {
        List<string> LoadingList = C.GM().StrMgr.StoryLoadingImgParser.getVisibleLoadingImageList();
        
        // With no visible image names, the texture is left as it was.
        if (LoadingList != null && LoadingList.Count > 0) {
            // 亂數抽選圖片
            string fileImage = LoadingList[Random.Range(0, LoadingList.Count)];
            Texture2D tex2d = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + fileImage);
            fileImageTexture.mainTexture = tex2d;
            fileImageTexture.MakePixelPerfect();
        }
    }
    
    /// <summary>切換讀取畫面所在的圖層</summary>
    /// <param name="loadingLayer">是否放到讀取圖層</param>
    private void changeLayer(bool loadingLayer) {
        // Sets the layer of the object and every child, then reparents it, so the whole hierarchy
        // matches the chosen root.
        GameObject root = !loadingLayer ? GameObject.FindWithTag("MainRoot") : GameObject.FindWithTag("Loading");
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans) {
            t.gameObject.layer = root.layer;
        }
        this.gameObject.transform.parent = root.transform;
    }
}
