/*
 * Starts the story scene: when no object is tagged GameManager it hands off to the game manager's
 * creation scene, and otherwise it loads the story contents prefab and adds it under the main
 * root.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

public class csStoryInitilize : MonoBehaviour {

    /// <summary>
    /// Awake this instance. 資料初始化 - Root
    /// </summary>
    void Awake() {
        GameObject root = GameObject.FindGameObjectWithTag("GameManager");
        if (root == null) {
            csGameManager.MoveToGameManagerCreateScene();
        } else {
            GameObject storyContents = Resources.Load(C.STR_PATH_PREFABS_STORY_CONTENTS) as GameObject;
            NGUITools.AddChild(C.MAINROOT(), storyContents);
        }
    }

}
