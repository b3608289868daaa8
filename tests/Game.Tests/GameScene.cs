using UnityEngine;

/// <summary>
/// The game as the example starts it: the first scene (game manager, loading screen, MainRoot), the
/// scenes the game manager moves to, the strings and the move to the top page.
/// </summary>
public static class GameScene
{
    public static csGameManager Start()
    {
        Host.RegisterScene("Start", () =>
        {
            new GameObject("GameManager", typeof(csGameManager), typeof(csGameInfo), typeof(csNetManager),
                typeof(csSoundManager), typeof(csAdjustManager)) { tag = "GameManager" };
            new GameObject("Loading", typeof(csLoading)) { tag = "Loading" };
            new GameObject("MainRoot") { tag = "MainRoot" };
        });
        foreach (string name in new[] { "Toppage", "Login", "Opening", "StoryMap" })
            Host.RegisterScene(name, () => new GameObject("MainRoot", typeof(UIWidget)) { tag = "MainRoot" });
        Host.LoadScene("Start");
        csGameManager gm = C.GM();
        gm.loadStrings();
        gm.MoveSceneTop();
        return gm;
    }

    /// <summary>Runs frames until the scene is loaded and the move is over.</summary>
    public static bool Reach(string scene)
    {
        return Host.RunUntil(() => Application.loadedLevelName == scene && !C.GM()._bSceneMoving, 10f);
    }
}
