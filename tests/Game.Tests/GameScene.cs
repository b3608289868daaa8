using UnityEngine;
using Xunit;

/// <summary>
/// The game as the example starts it: the first scene (game manager, loading screen, MainRoot), the
/// scenes the game manager moves to, and the first screen's part (strings, user status, push) up to
/// the move to the top page.
/// </summary>
public static class GameScene
{
    public static csGameManager Start()
    {
        Scenes.Register();
        Host.LoadScene(Scenes.First);
        Scenes.StartGame();
        return C.GM();
    }

    /// <summary>The game at its top page (a test of another variant's page builds Toppage with that page).</summary>
    public static csGameManager Top(System.Type page = null)
    {
        csGameManager gm = Start();
        if (page != null)
            Host.RegisterScene("Toppage", Scenes.Page(page, "TopPage"));
        Assert.True(Reach("Toppage"));
        return gm;
    }

    /// <summary>The message of the popup that comes, then a tap on its button (its close is over at the frame's end).</summary>
    public static string Answer(string button)
    {
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<csPopup>() != null));
        csPopup popup = Object.FindObjectOfType<csPopup>();
        string message = popup.transform.Find("_message").GetComponent<UILabel>().text;
        popup.SendMessage(button);
        Host.Step();
        return message;
    }

    /// <summary>Runs frames until the scene is loaded and the move is over.</summary>
    public static bool Reach(string scene)
    {
        return Host.RunUntil(() => Application.loadedLevelName == scene && !C.GM()._bSceneMoving, 10f);
    }
}
