/*
 * Checks the phone-side helpers through the host's logs and saved data, with no server. It covers
 * the device id fallback and its encrypted storage, the analytics manager and samples, local push
 * scheduling, the push startup log and the remote push sample. Most assertions read the ordered
 * lines in Host.Logs or LocalNotification's schedule. PlayerPrefs and the persistent data path
 * hold the saved state.
 */
using System;
using System.Linq;
using com.lannelia.localpush;
using UnityEngine;
using Xunit;

public class PhoneTests : HostTest
{
    private static bool Logged(string line) { return Host.Logs.Contains(line); }

    [Fact]
    public void AnEmptyAdvertisingIdBecomesAGuidKeptEncrypted()
    {
        // With null arguments the result must still be a well-formed GUID, and getDeviceID must
        // return that same value afterwards.
        string id = GetUniqueID.GetAdvertisersID(null, null);

        Assert.True(Guid.TryParse(id, out _));
        Assert.Equal(id, GetUniqueID.getDeviceID());
        // Both the key and the value are stored encrypted: the plain key is absent, the saved text
        // differs from the id, and decrypting it gives the id back.
        string key = csAssistFunc.EncriptString("user_dbwjdkdlel");
        string saved = PlayerPrefs.GetString(key);
        Assert.NotEqual(id, saved);
        Assert.Equal(id, csAssistFunc.DecriptString(saved));
        Assert.False(PlayerPrefs.HasKey("user_dbwjdkdlel"));
    }

    [Fact]
    public void GAManagerStartsWithTheProjectIdAndSendsScreensUsersAndEvents()
    {
        GAManager.startApp();
        GAManager.sendScreen("Toppage");
        GAManager.SendUserId("u1");
        GAManager.SendEvent("GameSystem", "StartGame", null);

        // The order matters: the init line and an automatic event come before the screen, user and
        // event lines, and a null label leaves the text after the last slash empty.
        Assert.Equal(new[]
        {
            "GA Init YOUR_GA_TRACKING_ID_SUMATORI",
            "GA Event Google Analytics / Auto Instrumentation / ",
            "GA Screen Toppage",
            "GA UserId u1",
            "GA Event GameSystem / StartGame / ",
        }, Host.Logs);
    }

    [Fact]
    public void TheAnalyticsSamplesRunAgainstTheStandIns()
    {
        var go = new GameObject("GA");
        // The key is set before the first step because Unity calls Start on that frame, and the
        // init log must show this key.
        go.AddComponent<GoogleAnalyticsAndroidSample>().androidKey = "KEY";
        go.AddComponent<gasamplesource>();
        Host.Step();
        Assert.True(Logged("GA Init KEY"));

        // A step follows each click so the sample handles it before the next click.
        Host.Click("vvv");
        Host.Step();
        Host.Click("SC");
        Host.Step();

        Assert.True(Logged("GAv4 Screen teset screen"));
        Assert.Contains(Host.Logs, l => l.StartsWith("GA Screen  TEST ANDROID "));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LocalPushManagerLogsTheStartTypeAndALaterReturn()
    {
        LocalNotification.openType = "daily";
        csLocalPushManager.InitManager();
        csLocalPushManager first = csLocalPushManager.Instance;
        // A second InitManager must reuse the first instance, so exactly one manager object exists
        // afterwards.
        csLocalPushManager.InitManager();
        Host.Step();

        Assert.Same(first, csLocalPushManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(csLocalPushManager)));
        // Fields in an entry are joined by ",,,", and the openType set before init becomes the
        // last field of the Start entry.
        Assert.EndsWith(",,,Start,,,Local,,,daily", csPushStartupLog.Instance.getText());

        // A later open adds a Return entry after ";;;" and updates StrOpenType.
        LocalNotification.Open("event");
        Host.Step();

        Assert.Equal("event", first.StrOpenType);
        string[] entries = csPushStartupLog.Instance.getText().Split(new[] { ";;;" }, StringSplitOptions.None);
        Assert.Equal(2, entries.Length);
        Assert.EndsWith(",,,Return,,,Local,,,event", entries[1]);
        // The entry must begin with a date as yyyy/MM/dd HH:mm:ss followed by the field separator.
        Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d,,,", entries[1]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LocalPushesAreSetAndClearedAllOrById()
    {
        csLocalPushManager.SetLocalPush("t", "m", "2030/01/02 03:04:05");
        csLocalPushManager.SetLocalPush("t", "m", "2030/01/02 03:04:05", 7);
        csLocalPushManager.SetLocalPush("t", "m", "2030/01/02 03:04:05", 8, "ud");

        // A push set without an id is scheduled with id 0, and pushes keep the order in which they
        // were set.
        Assert.Equal(new[] { 0, 7, 8 }, LocalNotification.Scheduled.Select(p => p.id));
        Assert.Equal("ud", LocalNotification.Scheduled[2].ud);

        // Clearing by id removes only that push; clearing with no id removes every scheduled push.
        csLocalPushManager.ClearLocalPush(7);
        Assert.Equal(new[] { 0, 8 }, LocalNotification.Scheduled.Select(p => p.id));

        csLocalPushManager.ClearLocalPush();
        Assert.Empty(LocalNotification.Scheduled);
    }

    [Fact]
    public void StartupLogAppendsReadsAndClears()
    {
        csPushStartupLog log = csPushStartupLog.Instance;
        Assert.False(log.isHaveLog());
        // An empty log reads as null, not as an empty string.
        Assert.Null(log.getText());

        log.saveLog("d1", csPushStartupLog.StartType.Start, csPushStartupLog.PushType.Remote, "a");
        log.saveLog("d2", csPushStartupLog.StartType.Return, csPushStartupLog.PushType.Local, "b");

        Assert.True(log.isHaveLog());
        Assert.Equal("d1,,,Start,,,Remote,,,a;;;d2,,,Return,,,Local,,,b", log.getText());
        // The log is kept in startup.log under the persistent data path.
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "startup.log")));

        // removeLogs gets the whole current text, which empties the log.
        log.removeLogs(log.getText());
        Assert.False(log.isHaveLog());
    }

    [Fact]
    public void PushSampleGetsTheTokenThePhoneSendsBack()
    {
        Host.RegisterScene("Push", () => new GameObject("Sample").AddComponent<PushNotiSample>());
        Host.LoadScene("Push");

        // A fifth of a second of host time is enough for the sample to register and receive its
        // token.
        Host.Run(0.2f);

        Assert.True(Logged("RemotePush regist YOUR_PUSH_SENDER_ID"));
        Assert.True(Logged("token-YOUR_PUSH_SENDER_ID"));
        Assert.Empty(Host.Exceptions);
    }
}
