// The scenes the game loads, as the host builds them: each registered name holds the root objects a
// scene of that name has (scenes themselves are not written; see ../shared/DESIGN.md).
using UnityEngine;

public static class Scenes
{
    public const string First = "Start";

    // The other scenes the game moves to, each with its MainRoot (their screens join with their issues).
    private static readonly string[] Others = { "Login", "Opening", "StoryMap", "Shop", "ReadyStory", "StoryResult" };

    public static void Register()
    {
        Host.RegisterScene(First, () =>
        {
            new GameObject("GameManager", typeof(csGameManager), typeof(csGameInfo), typeof(csNetManager),
                typeof(csSoundManager), typeof(csAdjustManager)) { tag = "GameManager" };
            new GameObject("Loading", typeof(csLoading)) { tag = "Loading" };
            new GameObject("MainRoot") { tag = "MainRoot" };
        });
        Host.RegisterScene("Title", Page(typeof(csTitlePage), "TitlePage"));
        Host.RegisterScene("Toppage", Page(typeof(csSumatoriTopPage), "TopPage"));
        Host.RegisterScene("LoadStory", () =>
        {
            new GameObject("MainRoot") { tag = "MainRoot" };
            new GameObject("LoadStory", typeof(csLoadStoryManager), typeof(csReloadStoryManager));
        });
        // The story's screen (csStory) comes in as the story contents csStoryInitilize adds.
        Host.RegisterScene("Story", () => new GameObject("MainRoot", typeof(csStoryInitilize)) { tag = "MainRoot" });
        foreach (string name in Others)
            Host.RegisterScene(name, () => new GameObject("MainRoot") { tag = "MainRoot" });
    }

    /// <summary>A screen's scene: the tagged MainRoot with the screen's page under it.</summary>
    public static System.Action Page(System.Type page, string name)
    {
        return () =>
        {
            var root = new GameObject("MainRoot", typeof(UIWidget)) { tag = "MainRoot" };
            new GameObject(name, page).transform.parent = root.transform;
        };
    }

    /// <summary>What the first screen does once the game manager is up: the strings, then the top page.</summary>
    public static void StartGame()
    {
        csGameManager gm = C.GM();
        gm.loadStrings();
        gm.MoveSceneTop();
    }
}
