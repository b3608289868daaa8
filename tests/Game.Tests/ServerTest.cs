using System;
using System.Net;
using System.Net.Sockets;

/// <summary>A test that starts the server stand-in on a free loopback port and points the game at it.</summary>
public abstract class ServerTest : HostTest
{
    protected readonly GameServer.Server Server;

    protected ServerTest()
    {
        Server = new GameServer.Server(FreeUrl(), DataPath);
        Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
    }

    public override void Dispose()
    {
        Server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        base.Dispose();
    }

    protected static string FreeUrl()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://" + IPAddress.Loopback + ":" + port;
    }
}
