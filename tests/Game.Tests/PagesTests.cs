/*
 * Drives the game's pages through the host. GameScene.Top opens the top page against the server
 * from ServerTest, a tap is simulated by sending a button's handler name as a Unity message, and
 * GameScene.Reach waits for a scene by its name. After each move the tests read
 * csGameManager.SwapData to check what the page handed to the next scene. Every test ends by
 * asserting that the host recorded no exceptions. The Detect tests pass a different top-page class
 * to GameScene.Top.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = csGameManager.SceneState;

public class PagesTests : ServerTest
{
    // What a tapped button does: its message to the page.
    private static void Tap(string objectName, string method)
    {
        // GameObject.Find returns null when no active object has that name, so a missing page
        // throws here instead of silently skipping the tap.
        GameObject.Find(objectName).SendMessage(method);
    }

    private static T Find<T>(string path) where T : Component
    {
        // A slash path such as "MainRoot/TopPage/_labelAppVersion" finds a child under its
        // parents; GetComponent returns null when T is absent, so the caller's next read fails.
        return GameObject.Find(path).GetComponent<T>();
    }

    private static bool Shown<T>() where T : UnityEngine.Object
    {
        // True while an active object of type T exists; used to tell whether a popup, a transition
        // animation or a scene root is on screen.
        return UnityEngine.Object.FindObjectOfType<T>() != null;
    }

    private static void Click(string text)
    {
        // Unlike Tap, this goes through the host's labelled buttons, steps one frame so the click
        // is handled, and then checks that the click landed on that exact label.
        Host.Click(text);
        Host.Step();
        Assert.Equal(text, Host.ClickedButton);
    }

    [Fact]
    public void TitleShopAndStoryButtonsMoveWithTheirSwapData()
    {
        csGameManager gm = GameScene.Top();
        // This scene master id is what the story button must pass on; it is read back from the
        // story swap data below.
        gm.GameInfo.CurrentStoryInfo.setSceneMasterId("101");
        gm.MoveSceneNoStack(State.TITLE, new csSceneSwapData());
        Assert.True(GameScene.Reach("Title"));

        Tap("TitlePage", "OnMoveShop");
        Assert.True(GameScene.Reach("Shop"));
        Assert.Equal(State.TITLE, gm.SwapData.PrevScene);
        gm.MovePrevScene();
        Assert.True(GameScene.Reach("Title"));

        Tap("TitlePage", "OnMoveStory");
        Assert.True(GameScene.Reach("LoadStory"));
        csLoadStorySwapData data = Assert.IsType<csLoadStorySwapData>(gm.SwapData);
        Assert.Equal("101", data.SceMasterId);
        // The title's story button gives SceneInitType 1, while the debug story button in a later
        // test gives 5.
        Assert.Equal(1, data.SceneInitType);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TopPageShowsTheVersionAndTheFirstReleasedBannerForThisPhone()
    {
        GameScene.Top();
        Assert.Equal("v1.0.0", Find<UILabel>("MainRoot/TopPage/_labelAppVersion").text);
        // The table's first banner is for iOS and the second is not released.
        Assert.Equal("BANNER/banner_news", Find<UITexture>("MainRoot/TopPage/_banner/_texBanner").mainTexture.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TapWithoutANameOpensTheNameSceneWhichRegistersBothNamesThenGoesToTheStoryMapAndALaterRunKnowsThem()
    {
        csGameManager gm = GameScene.Top();
        Tap("TopPage", "OnTapToStart");
        // The move-device widget is faded to zero alpha as soon as the tap is handled, while the
        // transition is still running.
        Assert.Equal(0f, Find<UIWidget>("MainRoot/TopPage/_widgetMoveDevice").alpha);
        Assert.True(Shown<csMoveSceneAnimation>());
        // Waits until the name scene is shown and the transition animation is gone, so the label
        // read next belongs to the settled scene.
        Assert.True(Host.RunUntil(() => Shown<csName>() && !Shown<csMoveSceneAnimation>()));
        Assert.Equal("Please enter your name.", Find<UILabel>("MainRoot/RegistNameScene(Clone)/_labelMessage").text);

        Find<UIInput>("MainRoot/RegistNameScene(Clone)/_inputFirstName").value = "Taro";
        Tap("RegistNameScene(Clone)", "OnDecide");
        Host.Run(0.5f);
        // A decide with only the first name filled leaves RegistName at "N" and keeps the name
        // scene open for the last name.
        Assert.Equal("N", gm.GameInfo.UserInfo.RegistName);

        // The stored LastName is compared without the surrounding spaces, so the input must be
        // trimmed before it is saved.
        Find<UIInput>("MainRoot/RegistNameScene(Clone)/_inputLastName").value = " Yamada ";
        Tap("RegistNameScene(Clone)", "OnDecide");
        Assert.True(GameScene.Reach("StoryMap"));
        UserInfo user = gm.GameInfo.UserInfo;
        Assert.Equal(new[] { "Y", "Taro", "Yamada" }, new[] { user.RegistName, user.FirstName, user.LastName });
        // The map reached after registration gets SceneInitType 11, unlike the 5 that a returning
        // Detect player gets.
        Assert.Equal(11, Assert.IsType<csStoryMapDetectSwapData>(gm.SwapData).SceneInitType);
        // A new player's first map shows the map's tutorial.
        Assert.True(Host.RunUntil(() => Shown<csTutorial>()));
        Assert.Equal("Tap a file on the map to read its case.", Find<UILabel>("MainRoot/Tutorial(Clone)/_labelText").text);

        // A later run with the data folder kept knows the player: the tap goes to the map.
        Server.Stop();
        // A new server on the same URL and data folder, together with Host.Reset on that folder,
        // acts as a fresh launch; reaching StoryMap straight away shows that the registration was
        // saved.
        var later = new GameServer.Server(Server.Url, DataPath);
        later.Start();
        Host.Reset(DataPath);
        GameScene.Top();
        Tap("TopPage", "OnTapToStart");
        Assert.True(GameScene.Reach("StoryMap"));
        later.Stop();
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MoveDeviceButtonOpensItsPopupOverThePageAndInquiryFadesToTheInquiryPage()
    {
        csGameManager gm = GameScene.Top();
        // The user id is set before the tap because the popup's label must show it when the popup
        // opens.
        gm.GameInfo.UserInfo.UserID = "u7";
        Tap("TopPage", "OnMoveDevice");
        csMoveDevicePopup popup = UnityEngine.Object.FindObjectOfType<csMoveDevicePopup>();
        Assert.Equal("u7", popup.transform.Find("_labelUserId").GetComponent<UILabel>().text);
        // In NGUI a panel with a higher depth draws above panels with a lower depth, so depth 100
        // keeps the popup over the page.
        Assert.Equal(100, popup.GetComponent<UIPanel>().depth);
        popup.SendMessage("OnClose");
        // Unity destroys objects at the end of the frame, so one step must pass before the popup
        // is gone.
        Host.Step();
        Assert.False(Shown<csMoveDevicePopup>());

        Tap("TopPage", "OnInquiry");
        Assert.True(Host.RunUntil(() => Shown<csWebInquiry>() && !Shown<csMoveSceneAnimation>()));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DebugButtonsUpdateTheDataShowTheBannerSkipTheTutorialAndStartTheTestStory()
    {
        csGameManager gm = GameScene.Top();
        C.isDEBUGMODE = true;
        csStringManager strings = gm.StrMgr;
        Click("XML");
        Assert.True(Host.RunUntil(() => GameObject.Find("Popup") != null));
        Assert.Equal("SUCCESS", Find<UILabel>("MainRoot/Popup/_title").text);
        // The XML button must replace the string manager, so the instance captured before the
        // click has to differ afterwards.
        Assert.NotSame(strings, gm.StrMgr);

        GameObject banner = GameObject.Find("MainRoot/TopPage/_banner");
        // The banner is hidden first so that the banner button's effect, making it active again,
        // can be seen.
        banner.SetActive(false);
        Click("banner");
        Assert.True(banner.activeSelf);

        Click("Skip Tutorial");
        Assert.False(gm.GameInfo.UserInfo.IsFirstTimePlay);
        Assert.True(Shown<csMoveSceneAnimation>());

        Click("X_IKE");
        Assert.True(GameScene.Reach("LoadStory"));
        csLoadStorySwapData data = Assert.IsType<csLoadStorySwapData>(gm.SwapData);
        // Boxed values are compared with Equals, so SceneInitType must be the byte 5 and the debug
        // play index must be the string "0"; an int 5 would not match.
        Assert.Equal(new object[] { "0", (byte)5, "0" }, new object[] { data.SceMasterId, data.SceneInitType, gm.GameInfo._debugLastPlayIdx });
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DetectFirstPlayAgreesToTheTermsThenReadiesTheStoryAndLaterPlaysGoToTheMap()
    {
        // kPROJECT is static, so DETECT stays set for everything that reads it during this test.
        C.kPROJECT = C.PROJECT.DETECT;
        csGameManager gm = GameScene.Top(typeof(csTopDetectTopPage));
        gm.GameInfo.CurrentStoryInfo.setSceneMasterId("7");
        gm.GameInfo.CurrentStoryInfo.NeedHPTicket = 2;
        Tap("TopPage", "OnTapToStart");
        // IsFirstTimePlay is cleared by the tap itself, yet a second later the scene is still
        // Toppage while the terms popup waits.
        Assert.False(gm.GameInfo.UserInfo.IsFirstTimePlay);
        Host.Run(1f);
        Assert.Equal("Toppage", Application.loadedLevelName);

        csCheckTermPopup terms = UnityEngine.Object.FindObjectOfType<csCheckTermPopup>();
        terms.SendMessage("OnTerms");
        Assert.Contains("WebView LoadURL https://www.gamesite.example/webView/terms.html", Host.Logs);
        // The web view's callback gets "close" as it would when the user closes the page, and only
        // then is the terms popup itself closed.
        UnityEngine.Object.FindObjectOfType<csWebviewPopup>().callback("close");
        terms.SendMessage("OnClose");
        Assert.True(GameScene.Reach("ReadyStory"));
        csReadyStorySwapData ready = Assert.IsType<csReadyStorySwapData>(gm.SwapData);
        // The ready data carries the scene id and the HP ticket count set before the tap, with
        // IsReadyType true; NeedHPTicket is compared as an int.
        Assert.Equal(new object[] { "7", 2, true }, new object[] { ready.MoneyData.SceMasterId, ready.MoneyData.NeedHPTicket, ready.MoneyData.IsReadyType });

        // Now that the first play is recorded, a second tap from the top page skips the terms and
        // goes to the map with SceneInitType 5.
        gm.MoveSceneTop();
        Assert.True(GameScene.Reach("Toppage"));
        Tap("TopPage", "OnTapToStart");
        Assert.True(GameScene.Reach("StoryMap"));
        Assert.Equal(5, Assert.IsType<csStoryMapDetectSwapData>(gm.SwapData).SceneInitType);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DetectLiarsAndReinvestigationButtonsMoveToTheirStoryResultAndTheNewTopPagesButtonShowsTheOld()
    {
        csGameManager gm = GameScene.Top(typeof(csTopDetectTopPage));
        // Each pair is a button handler and the result type its scene must receive; MoveSceneTop
        // after each round returns to Toppage so the next tap finds the page.
        foreach (var (button, type) in new[] { ("OnMoveResultLiars", csStoryResult.StoryResultType.DetectLiars), ("OnMoveResultReinvestigation", csStoryResult.StoryResultType.DetectReinvestigation) })
        {
            Tap("TopPage", button);
            Assert.True(GameScene.Reach("StoryResult"));
            Assert.Equal(type, Assert.IsType<csStoryResultSwapData>(gm.SwapData).ResultType);
            gm.MoveSceneTop();
            Assert.True(GameScene.Reach("Toppage"));
        }
        Tap("TopPage", "OnMoveNewTopPage");
        Host.Step();
        // After one step the new page's object must be gone and the old top page must be shown as
        // a clone.
        Assert.Null(GameObject.Find("MainRoot/TopPage"));
        Assert.Equal("v1.0.0", Find<UILabel>("MainRoot/TopPageOld(Clone)/_labelAppVersion").text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Detect2CategoryPopupListsTheTableAndATappedItemOrTheJumpOpensItsLink()
    {
        GameScene.Top(typeof(csTopDetect2TopPage));
        Tap("TopPage", "OnCategoryPopup");
        csCategoryPopup popup = UnityEngine.Object.FindObjectOfType<csCategoryPopup>();
        csCategoryItem[] items = popup.GetComponentsInChildren<csCategoryItem>();
        // The category table gives exactly two items.
        Assert.Equal(2, items.Length);
        // The thumbnail texture is set after a frame, so one step comes before its name is read.
        Host.Step();
        Assert.Equal("THUMB/category_btn_02", items[1].transform.Find("_texBtn").GetComponent<UITexture>().mainTexture.name);

        items[1].SendMessage("OnTouchItem");
        Assert.Equal("OpenURL: https://www.gamesite.example/category/2", Host.Logs.Last());
        // The jump opens the item the grid is centred on.
        popup.SendMessage("OnJumpLink");
        // The grid has not been moved, so it is still centred on the first item, and the jump
        // opens category 1 even though item two was just tapped.
        Assert.Equal("OpenURL: https://www.gamesite.example/category/1", Host.Logs.Last());
        Assert.Empty(Host.Exceptions);
    }
}
