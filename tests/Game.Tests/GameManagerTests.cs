/*
 * Drives the game manager through the example's start path and checks what each stage leaves
 * behind: the loaded scene, saved prefs, lines sent to the test server, popups, scheduled pushes
 * and the debug GUI. Each test builds the game with GameScene.Start or Top, then advances frames
 * with Host.Run, RunUntil or Step before asserting, because scene loads, server requests and popup
 * closes only finish across frames. Server-side effects are read from Server.Logs and client-side
 * ones from Host.Logs, and most tests end by asserting that no exception was raised in any frame.
 */
using System.IO;
using System.Linq;
using com.lannelia.localpush;
using com.lannelia.remotepush;
using Six;
using UnityEngine;
using Xunit;
using State = csGameManager.SceneState;

public class GameManagerTests : ServerTest
{
    /// <summary>
    /// True only when an object with exactly this name exists and a label under it has exactly this
    /// text; a missing object gives false rather than throwing.
    /// </summary>
    private static bool Shows(string objectName, string text)
    {
        GameObject go = GameObject.Find(objectName);
        return go != null && go.GetComponentsInChildren<UILabel>().Any(l => l.text == text);
    }

    // Frames with real time between them: a request polled by isDone needs the server's time to answer.
    private bool ServerGot(string line)
    {
        // The line must match a whole server log entry, not a prefix, and false comes back after
        // ten seconds without it, so callers wrap this in Assert.True.
        return Host.RunUntil(() => Server.Logs.Contains(line), 10f);
    }

    [Fact]
    public void StartWakesTheManagerAndReachesTheTopPageAfterTheResourceCheck()
    {
        csGameManager gm = GameScene.Start();
        // Waiting for loading to start first means the later IsLoading false shows the load
        // finished rather than never began.
        Assert.True(Host.RunUntil(() => gm.IsLoading));
        Assert.True(GameScene.Reach("Toppage"));

        Assert.Same(gm, C.GM());
        Assert.NotNull(GameObject.FindWithTag("Loading"));
        Assert.False(gm.IsLoading);
        Assert.Equal(State.TOPPAGE, gm.eSceneState);
        // On a first start the resource check stores the server's resource id, "1" here.
        Assert.Equal("1", PlayerPrefs.GetString("kuserkeyresid"));
        Assert.Equal(0.5f, gm.GameInfo.Bgm);
        // The default BGM setting is saved at once, under the encrypted form of its key rather
        // than the plain key.
        Assert.True(PlayerPrefs.HasKey(csAssistFunc.EncriptString("kuserkeysettingbgm")));
        // Nobody has logged in yet, so the user id is empty.
        Assert.Equal(string.Empty, gm.GameInfo.UserInfo.UserID);
        Assert.Equal(GetUniqueID.getDeviceID(), gm.advertisersId);
        Assert.Contains("GA Init YOUR_GA_TRACKING_ID_SUMATORI", Host.Logs);
        Assert.NotNull(csLocalPushManager.Instance);
        Assert.NotNull(RemotePushManager.Instance);
        Assert.True(Directory.Exists(C.GetTempFolderPath()));
        // The string table is loaded by now: this key resolves to "Coins".
        Assert.Equal("Coins", csGameManager.GetString("CM000132"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AChangedResourceIdAsksToLogInAgainAndOkGoesToLogin()
    {
        // A stored id of "0" differs from the server's "1", so the check treats the resources as
        // changed.
        PlayerPrefs.SetString("kuserkeyresid", "0");
        csGameManager gm = GameScene.Start();

        Assert.True(Host.RunUntil(() => GameObject.Find("Popup") != null));
        Assert.True(Shows("Popup", csGameManager.GetString("CM000032")));
        // The popup comes with loading already off and the new id already stored, before the
        // player answers.
        Assert.False(gm.IsLoading);
        Assert.Equal("1", PlayerPrefs.GetString("kuserkeyresid"));

        GameObject.Find("Popup").SendMessage("OnOK");
        Assert.True(GameScene.Reach("Login"));
        // The login scene's back target is STORY_MAP, not the top page the game was heading to.
        Assert.Equal(State.STORY_MAP, gm.SwapData.PrevScene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AServerThatDoesNotAnswerOrRefusesTheCheckStillLetsTheSceneLoad()
    {
        // With no server, the top page is still reached, yet no resource id gets stored, so a
        // missing answer does not count as a change.
        Server.Stop();
        GameScene.Top();
        Assert.False(PlayerPrefs.HasKey("kuserkeyresid"));

        // A refused check does not stop a later scene move either.
        RefuseAll();
        C.GM().MoveScene(State.STORY_MAP, new csSceneSwapData(State.TOPPAGE));
        Assert.True(GameScene.Reach("StoryMap"));
    }

    /// <summary>
    /// Derives from csSceneSwapData only so CheckSwapData's type match can be tested against a
    /// subclass.
    /// </summary>
    private class MapSwapData : csSceneSwapData { }

    [Fact]
    public void MovesKeepABackStackAndASecondMoveWhileLoadingIsDropped()
    {
        csGameManager gm = GameScene.Top();

        // The first number becomes the Login scene's init type; the second is the init type the
        // top page gets when it is returned to.
        gm.MoveScene(State.LOGIN, new csSceneSwapData(State.TOPPAGE, 1, 2));
        Assert.True(GameScene.Reach("Login"));
        Assert.Equal(1, gm.SwapData.SceneInitType);

        gm.MovePrevScene();
        Assert.True(GameScene.Reach("Toppage"));
        Assert.Equal(2, gm.SwapData.SceneInitType);

        // This second back move goes to STORY_MAP and empties the stack, so the map's own back
        // target is NONE.
        gm.MovePrevScene();
        Assert.True(GameScene.Reach("StoryMap"));
        Assert.Equal(State.NONE, gm.SwapData.PrevScene);

        // The OPENING move is issued while Login is still loading and is dropped: a second later
        // the game is still on Login.
        gm.MoveSceneNoStack(State.LOGIN, new csSceneSwapData());
        gm.MoveSceneNoStack(State.OPENING, new csSceneSwapData());
        Assert.True(GameScene.Reach("Login"));
        Host.Run(1f);
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.Equal(State.LOGIN, gm.eSceneState);

        gm.SwapData = new MapSwapData();
        // CheckSwapData matches the exact runtime type: the subclass instance does not count as
        // its base type and gives null.
        Assert.Null(gm.CheckSwapData<csSceneSwapData>());
        Assert.Same(gm.SwapData, gm.CheckSwapData<MapSwapData>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SettingsAndLoginAreSavedUnderEncryptedKeysAndReadBackOnTheNextStart()
    {
        csGameManager gm = GameScene.Start();
        // The second value is the sound-effect volume, and it reaches NGUITools.soundVolume at
        // once.
        gm.SaveSettingData(0.2f, 0.7f);
        gm.SaveStorySettingData(false, true, false);
        gm.SaveUserData("u1", "nick", "pw");
        Assert.Equal(0.7f, NGUITools.soundVolume);
        Assert.False(PlayerPrefs.HasKey("kuserkeysettingbgm"));
        // The user id is not stored as plain text, even under its encrypted key.
        Assert.NotEqual("u1", PlayerPrefs.GetString(csAssistFunc.EncriptString("USERDATA_USERID")));

        // Resetting onto the same data folder keeps the saved prefs, so the next Start behaves as
        // a relaunch.
        Host.Reset(DataPath);
        gm = GameScene.Start();
        csGameInfo info = gm.GameInfo;
        // Expected order: BGM 0.2, SE 0.7, then Vibe false, PlaySpeed true, AutoPlay false and
        // SkipON false.
        Assert.Equal(new object[] { 0.2f, 0.7f, false, true, false, false }, new object[] { info.Bgm, info.Se, info.Vibe, info.PlaySpeed, info.AutoPlay, info.SkipON });
        Assert.Equal(new[] { "u1", "nick", "pw" }, new[] { info.UserInfo.UserID, info.UserInfo.NickName, info.UserInfo.LoginPW });

        info.StatusInfo.HP = 3;
        // Clearing resets the in-memory status as well (HP 3 goes to 0) and removes the saved
        // login, so the next start has no user id.
        gm.ClearUserData();
        Assert.Equal(0, gm.GameInfo.StatusInfo.HP);
        Host.Reset(DataPath);
        Assert.Equal(string.Empty, GameScene.Start().GameInfo.UserInfo.UserID);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheUserStatusReplyFillsStatusTutorialsAndItems()
    {
        csGameManager gm = GameScene.Start();
        // An item count set before the status reply arrives is replaced by the reply, which leaves
        // the package items empty.
        gm.GameInfo.ItemInfo.setPackageItemCnt("p1", 2);
        Assert.True(GameScene.Reach("Toppage"));

        StatusInfo status = gm.GameInfo.StatusInfo;
        // The status reply gives HP 5, paid coins 0, free coins 100 and level 1.
        Assert.Equal(new[] { 5, 0, 100, 1 }, new[] { status.HP, status.ChargeCoin, status.FreeCoin, status.Level });
        Assert.Equal(new[] { "1", "2" }, gm.StrMgr.TutorialMaster.TutorialMasterIds);
        Assert.Equal(3, gm.StrMgr.TutorialData.SceneDataList.Count);
        Assert.Empty(gm.GameInfo.ItemInfo.PackageItems);

        csGameManager.refreshUserItemDetect("1", 3);
        // Item id "9" creates no thief item info; only the detect item's hint count changes, to 3.
        csGameManager.refreshUserItemDetect("9", 5);
        Assert.Equal(3, gm.GameInfo.getItemInfo<ItemInfoDetect>().HintCount);
        Assert.Null(gm.GameInfo.getItemInfo<ItemInfoThief>());

        csGameManager.showPopupCoinDetail();
        // The coin popup is built from the status reply's paid and free coins.
        Assert.True(Shows("Popup", "Paid coins: 0\nFree coins: 100"));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Counts the coin refresh messages it receives, so delivery can be checked.
    /// </summary>
    private class Listener : MonoBehaviour
    {
        public int Count;

        void OnCoinRefresh() { Count++; }
    }

    [Fact]
    public void EventsReachTheRegisteredObjectUntilRemoved()
    {
        csGameManager gm = GameScene.Start();
        GameObject go = new GameObject("Listener");
        Listener listener = go.AddComponent<Listener>();
        gm.registEvent("kobcoinrefresh", go, "OnCoinRefresh");
        // The same object and method are registered twice, yet one event reaches the handler once.
        gm.registEvent("kobcoinrefresh", go, "OnCoinRefresh");

        // A reply whose result is "S" sets coin to 3 and HP to 2 and sends the coin refresh event.
        csGameManager.jsoParsingDirectItemCommonParameter(new JSONObject("{\"result\":\"S\",\"res_data\":{\"coin\":3,\"hp\":2}}"));
        // An event name with nothing registered reaches nobody.
        csGameManager.SendEvent("other");
        Assert.Equal(1, listener.Count);
        Assert.Equal(3, gm.GameInfo.StatusInfo.ChargeCoin);
        Assert.Equal(2, gm.GameInfo.StatusInfo.HP);

        // After removal the same event no longer reaches the object, so the count stays 1.
        gm.removeEvent("kobcoinrefresh", go, "OnCoinRefresh");
        csGameManager.SendEvent("kobcoinrefresh");
        Assert.Equal(1, listener.Count);
    }

    [Fact]
    public void PausingSchedulesTheRemindersAndResumingClearsThemAndLogsTheComeback()
    {
        csGameManager gm = GameScene.Top();

        Host.Pause(true);
        // Pausing schedules exactly one reminder, with id 1.
        LocalNotification.Push push = Assert.Single(LocalNotification.Scheduled);
        Assert.Equal(1, push.id);
        Assert.Equal("A new case is waiting for you.", push.message);
        // The date is the local-time form of that epoch second, formatted as yyyy/MM/dd HH:mm:ss.
        Assert.Equal(System.DateTimeOffset.FromUnixTimeSeconds(1924992000).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss"), push.date);
        // The ids of the scheduled reminders are kept under SET_PUSHES so they can be cancelled
        // later.
        Assert.Equal("1", PlayerPrefs.GetString("SET_PUSHES"));

        Host.Pause(false);
        Assert.Empty(LocalNotification.Scheduled);
        // Resuming cancels the reminders and tells the server the player came back.
        Assert.True(ServerGot("active COMEBACK"));

        // With push turned off, pausing schedules nothing.
        gm.GameInfo.Push = false;
        Host.Pause(true);
        Assert.Empty(LocalNotification.Scheduled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheStartSendsThePushStartupLogAndThePushTokenToTheServer()
    {
        // The open type is set before Start so the startup log records a remote open.
        RemoteNotification.openType = "news";
        csGameManager gm = GameScene.Start();
        // The startup log joins its fields with ",,,"; its end reads Start, Remote and the open
        // type.
        Assert.EndsWith(",,,Start,,,Remote,,,news", csPushStartupLog.Instance.getText());
        Assert.True(ServerGot("addUser token-" + C.kRemotePushSenderId_and));
        // The log counts as sent only once the server took it, so wait until nothing is pending.
        Assert.True(Host.RunUntil(() => !csPushStartupLog.Instance.isHaveLog(), 10f));
        Assert.Contains(Server.Logs, l => l.StartsWith("startUpType ") && l.EndsWith(",,,Start,,,Remote,,,news"));

        // A token the server does not take is sent again until it does.
        Server.Stop();
        // The registration starts while the server is down, so its "sender" object stays to retry.
        RemotePushManager.Instance.regist("SENDER");
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("sender"));
        Server.Start();
        Assert.True(Host.RunUntil(() => GameObject.Find("sender") == null, 10f));
        Assert.Contains("addUser token-SENDER", Server.Logs);

        // A token passed to this callback reaches the server as platform/version//token.
        gm._callbackPushAddUser("tok");
        Assert.True(ServerGot("addUser android/1.0.0//tok"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnalyticsAdjustAndTrackingLogsGoOut()
    {
        csGameManager gm = GameScene.Top();
        // Reaching the top page sends analytics events for the game start and for each scene move.
        Assert.Contains("GA Event GameSystem / StartGame / ", Host.Logs);
        Assert.Contains("GA Event GameSystem / MoveScene / TOPPAGE", Host.Logs);
        Assert.Contains("GA Screen MoveScene - TOPPAGE", Host.Logs);
        Assert.Contains("Adjust start YOUR_ADJUST_APP_TOKEN Production", Host.Logs);
        Assert.Contains("Adjust event YOUR_ADJUST_EVENT_TOKEN: screen=splash, event_action=display, adid=" + gm.advertisersId
            + ", app_ver=1.0.0, environment=production", Host.Logs);

        csAdjustManager.Instance.addEventPurchase("480", "c1", "Coins", "p1");
        // A purchase event carries its revenue in JPY together with the item and product ids.
        Assert.Contains(Host.Logs, l => l.StartsWith("Adjust event YOUR_ADJUST_COIN_TOKEN revenue 480 JPY: item_id=c1, item_name=Coins, product_id=p1"));

        gm.sendMyAnalyticsLog("PL_OPEN_01");
        gm.sendPurchargeLog("bought");
        Assert.True(ServerGot("doTrack PL_OPEN_01"));
        Assert.True(ServerGot("apiPurcharge bought"));

        gm.MoveSceneNoStack(State.LOGIN, new csSceneSwapData());
        Assert.True(GameScene.Reach("Login"));
        // Going back to the top tells the server the app is active again with the INITIAL type.
        gm.MoveSceneTop();
        Assert.True(ServerGot("active INITIAL"));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// One frame lets the GUI see the click and record the button, a second lets what it starts
    /// take effect.
    /// </summary>
    private static void Click(string button)
    {
        Host.Click(button);
        Host.Step();
        Assert.Equal(button, Host.ClickedButton);
        Host.Step();
    }

    [Fact]
    public void DebugOverlayButtonsDoTheirJobs()
    {
        csGameManager gm = GameScene.Top();
        // With debug mode off the overlay draws no buttons, so the click reaches none.
        Host.Click("STATUS");
        Host.Step();
        Assert.Null(Host.ClickedButton);

        gm.bDebugMode = true;
        Click("STATUS");
        Assert.Contains("SCENE = Toppage", Host.GuiLabels);
        Assert.Contains("Release server", Host.GuiLabels);
        // A second STATUS click hides the status lines it showed.
        Click("STATUS");
        Assert.Empty(Host.GuiLabels);

        Click("log");
        Assert.NotNull(GameObject.Find("DebugPopup"));
        Click("Rule");
        Assert.NotNull(GameObject.Find("RuleOfThirds"));
        // Rule toggles its overlay: a second click removes it.
        Click("Rule");
        Assert.Null(GameObject.Find("RuleOfThirds"));
        Click("Review");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", Host.Logs);
        Click("popup");
        Assert.NotNull(GameObject.Find("Popup"));
        Click("push");
        // The push button schedules the same single reminder as pausing does, with id 1.
        Assert.Equal(1, Assert.Single(LocalNotification.Scheduled).id);
        // Hide turns debug mode off.
        Click("hide");
        Assert.False(gm.bDebugMode);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UserValuesSyncWithTheServerAndAreKeptAcrossStarts()
    {
        GameScene.Start();
        var values = new UserValuesManager();
        values.setValue("name", "Sumi");
        values.setValue("bgm", "0.5");
        values.deleteKey("bgm");
        // Sync sends the queued set and delete; the pending data is cleared once the server
        // answers.
        values.Sync();
        Assert.True(Host.RunUntil(() => values.getSendData() == null, 10f));

        // A new instance reads the locally kept values: name stays and the deleted bgm is absent.
        var next = new UserValuesManager();
        Assert.Equal("Sumi", next.getValue("name"));
        Assert.Null(next.getValue("bgm"));

        // With the local file gone, Sync fetches the values from the server and writes the file
        // again.
        File.Delete(Path.Combine(Application.persistentDataPath, "uv.bytes"));
        var fresh = new UserValuesManager();
        fresh.Sync();
        Assert.True(Host.RunUntil(() => File.Exists(Path.Combine(Application.persistentDataPath, "uv.bytes"))));
        Assert.Equal("Sumi", fresh.getValue("name"));

        bool deleted = false;
        fresh.evDeleteAll = () => deleted = true;
        // The callback fires only after the delete is done; a later Sync leaves no name for a new
        // instance to read.
        fresh.deleteAll();
        Assert.True(Host.RunUntil(() => deleted));
        fresh.Sync();
        Host.Run(0.5f);
        Assert.Null(new UserValuesManager().getValue("name"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WebPagesOpenInTheWebViewAndClose()
    {
        csGameManager gm = GameScene.Start();
        // The terms button opens the web view with the terms page, and a "close" callback from the
        // popup hides it.
        csCheckTermPopup.createFromFrefab().SendMessage("OnTerms");
        Assert.Contains("WebView LoadURL https://www.gamesite.example/webView/sns_link/eternal_terms.html", Host.Logs);
        Assert.True(csWebView.isShowWebview());
        GameObject.FindObjectOfType<csWebviewPopup>().callback("close");
        Assert.False(csWebView.isShowWebview());

        csWebView.loadurl("https://www.gamesite.example/news.html");
        Assert.True(csWebView.isShowWebview());
        // The game manager's web view event closes a directly loaded page too.
        gm.WebviewEvent("close");
        Assert.False(csWebView.isShowWebview());

        csWebInquiry.createInstanceFromPrefab();
        Assert.Contains("WebView LoadURL https://www.gamesite.example/webView/inquiry.html", Host.Logs);

        // A debug build reads the pages' dev addresses.
        C.isDEBUGMODE = true;
        csWebView.ShowDefaultNoticePage();
        csWebInquiry.createInstanceFromPrefab();
        Assert.Contains("WebView LoadURL http://dev.gamesite.example/webView/notice.html", Host.Logs);
        Assert.Contains("WebView LoadURL http://dev.gamesite.example/webView/inquiry.html", Host.Logs);
    }

    [Fact]
    public void SampleWebViewFitsThePanelAndLoadsACopyOfItsPage()
    {
        // The web view's margins are worked out from these two rects; the expected values hold for
        // a 800x1600 panel in a 1000x2000 canvas.
        new GameObject("Canvas").AddComponent<RectTransform>().rect = new Rect(0, 0, 1000, 2000);
        new GameObject("Panel_WebRect").AddComponent<RectTransform>().rect = new Rect(0, 0, 800, 1600);
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "sample.html"), "<p>hi</p>");
        SampleWebView sample = new GameObject("Sample").AddComponent<SampleWebView>();
        sample.Url = "sample.html";
        Host.Run(0.2f);

        // The page is copied from the streaming assets into the persistent data folder before
        // loading.
        string copy = Path.Combine(Application.persistentDataPath, "sample.html");
        Assert.Contains("WebView margins 64,113,64,113", Host.Logs);
        Assert.Equal("<p>hi</p>", File.ReadAllText(copy));
        // The file URL has its spaces percent-encoded.
        Assert.Contains("WebView LoadURL file://" + copy.Replace(" ", "%20"), Host.Logs);

        sample.OnCloseBtn();
        // Closing hides the web view.
        Assert.Contains("WebView visible False", Host.Logs);
        Assert.Empty(Host.Exceptions);
    }
}
