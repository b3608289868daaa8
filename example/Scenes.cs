// The scenes the game loads, as the host builds them: each registered name holds the root objects a
// scene of that name has (scenes themselves are not written; see ../shared/DESIGN.md).
using UnityEngine;

public static class Scenes
{
    public const string First = "Start";

    // The other scenes the game moves to, whose screens are not among these scripts: a tagged MainRoot each.
    private static readonly string[] Others = { "Login", "Opening", "Shop", "ReadyStory", "StoryResult", "Help" };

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
        Host.RegisterScene("StoryMap", StoryMap);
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

    /// <summary>The story map: its page (a widget) with the scroll view and the centring grid in it.</summary>
    private static void StoryMap()
    {
        var root = new GameObject("MainRoot", typeof(UIWidget)) { tag = "MainRoot" };
        var page = new GameObject("MapPage", typeof(UIWidget), typeof(csSumatoriMapPage));
        page.transform.parent = root.transform;
        var scroll = new GameObject("_scrollView", typeof(UIScrollView), typeof(UIPanel));
        scroll.transform.parent = page.transform;
        new GameObject("_grid", typeof(UIGrid), typeof(csCenterOnChild)).transform.parent = scroll.transform;
    }

    /// <summary>
    /// What the first screen does once the game manager is up: the strings, the user status, push
    /// registration and the startup log, then the top page (also when the server does not answer).
    /// </summary>
    public static void StartGame()
    {
        csGameManager gm = C.GM();
        gm.loadStrings();
        PlayerPrefs.DeleteKey("kuserdetect2firstshowstorymap");
        gm.NetMgr.SendPacket(new string[0], csNetManager.Url_Type.MyGetUserState, gm.gameObject, (type, json) =>
        {
            JSONObject jso = new JSONObject(json);
            if (jsoUtil.jsoResultCheck(jso))
                csGameManager.jsoParsingUserStatus(jso);
            return ToTop(gm);
        }, (type, error) => ToTop(gm));
    }

    private static bool ToTop(csGameManager gm)
    {
        RemotePushManager.Instance.regist(C.kRemotePushSenderId_and);
        csPushStartupLogSender.send();
        gm.MoveSceneTop();
        return true;
    }
}
