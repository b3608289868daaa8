using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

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

    private HttpListener _refusing;
    private GameServer.Server _later;

    /// <summary>A later server on the same address and data folder, whose saved state has from replaced by to.</summary>
    protected void Restart(string from, string to)
    {
        Server.Stop();
        string state = Path.Combine(DataPath, "server.json");
        File.WriteAllText(state, File.ReadAllText(state).Replace(from, to));
        _later = new GameServer.Server(Server.Url, DataPath);
        _later.Start();
    }

    /// <summary>From now on the server refuses what it is asked: every reply's result is "F".</summary>
    protected void RefuseAll()
    {
        Server.Stop();
        HttpListener listener = _refusing = new HttpListener();
        listener.Prefixes.Add(Server.Url + "/");
        listener.Start();
        byte[] reply = Encoding.UTF8.GetBytes("{\"result\":\"F\",\"res_data\":{}}");
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        });
    }

    public override void Dispose()
    {
        Server.Stop();
        if (_refusing != null)
            _refusing.Close();
        if (_later != null)
            _later.Stop();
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
