/*
 * Sends requests through csNetManager.SendPacket to the server that ServerTest starts, then runs
 * the host loop with Host.RunUntil or Host.Run until a callback fires or the time is up. OnData
 * and OnError record each callback as the request type, a space and the payload, so Reply can
 * rebuild the JSON by cutting at the first space. The tests check that isConnect is up while a
 * request is in flight and down afterwards, and that a destroyed caller gets neither callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NetworkTests : ServerTest
{
    private readonly csNetManager _net;
    private readonly GameObject _caller;
    /// <summary>
    /// Only the callbacks below fill these lists, and xUnit builds a new instance for each test, so
    /// each test starts with empty lists.
    /// </summary>
    private readonly List<string> _replies = new List<string>();
    private readonly List<string> _errors = new List<string>();

    public NetworkTests()
    {
        _net = new GameObject("GameManager").AddComponent<csNetManager>();
        _caller = new GameObject("Caller");
    }

    private bool OnData(csNetManager.Url_Type type, string json) { _replies.Add(type + " " + json); return true; }

    private bool OnError(csNetManager.Url_Type type, string error) { _errors.Add(type + " " + error); return true; }

    /// <summary>
    /// For "ResourceLastResId {...}", IndexOf(' ') finds the space after the type name, so
    /// Substring starts at the opening brace; this works only while type names hold no space.
    /// </summary>
    private JSONObject Reply(int i) { return new JSONObject(_replies[i].Substring(_replies[i].IndexOf(' ') + 1)); }

    [Fact]
    public void ForegroundRequestReachesTheServerAndHandsTheReplyToTheCaller()
    {
        _net.SendPacket(new string[0], csNetManager.Url_Type.ResourceLastResId, _caller, OnData);
        // The flag is read straight after SendPacket, before the host loop has run, so it must be
        // set when the request starts.
        Assert.True(_net.isConnect);

        Assert.True(Host.RunUntil(() => _replies.Count == 1, 5f));
        Assert.False(_net.isConnect);
        Assert.StartsWith("ResourceLastResId ", _replies[0]);
        Assert.True(jsoUtil.jsoResultCheck(Reply(0)));
        Assert.Equal("1", jsoUtil.jsoStringRead(Reply(0), "res_data", "last_resource_res_id"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ServerDownCallsTheErrorHandlerOnly()
    {
        Server.Stop();
        _net.SendPacket(new[] { "token_id", "abc" }, csNetManager.Url_Type.PushAddUser, _caller, OnData, OnError);

        Assert.True(Host.RunUntil(() => _errors.Count == 1, 5f));
        Assert.StartsWith("PushAddUser ", _errors[0]);
        Assert.Empty(_replies);
        Assert.False(_net.isConnect);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CallerDestroyedBeforeTheReplyGetsNothing()
    {
        _net.SendPacket(new[] { "data", "log" }, csNetManager.Url_Type.PushStartUpType, _caller, OnData, OnError);
        Object.Destroy(_caller);

        Host.Run(0.5f);
        Assert.Empty(_replies);
        Assert.Empty(_errors);
        Assert.False(_net.isConnect);
    }

    [Fact]
    public void ResultCheckFailsOnAFailedOrBrokenReply()
    {
        Assert.False(jsoUtil.jsoResultCheck(new JSONObject("{\"result\":\"F\",\"res_data\":{\"result\":\"S\"}}")));
        Assert.False(jsoUtil.jsoResultCheck(new JSONObject("{\"res_data\":{}}")));
        Assert.False(jsoUtil.jsoResultCheck(new JSONObject("<html>502</html>")));
    }
}
