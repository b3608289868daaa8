// Stand-in for the game's server: answers the client's requests on loopback with JSON made from the request, data/ files and memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// Serves one path per handler: a method of this class marked [Route("/apiArea/action")], written
    /// in the partial file of its area. Path segments after the route come as the request's Segments.
    /// A path with no handler answers 404, which the client reads as a transport error.
    /// </summary>
    public partial class Server
    {
        private static readonly string DataPath = Path.Combine(AppContext.BaseDirectory, "GameServer", "data");
        private readonly Dictionary<string, Func<Request, string>> _handlers = new Dictionary<string, Func<Request, string>>();
        private HttpListener _listener;
        private readonly string _stateFile;

        /// <summary>The base address, e.g. http://127.0.0.1:8760 (what GAME_SERVER_URL holds).</summary>
        public string Url { get; private set; }

        /// <summary>The player's state is kept in dataFolder (server.json), so a later run there knows the player.</summary>
        public Server(string url, string dataFolder)
        {
            Url = url.TrimEnd('/');
            _stateFile = Path.Combine(dataFolder, "server.json");
            Load();
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                RouteAttribute route = m.GetCustomAttribute<RouteAttribute>();
                if (route != null)
                    _handlers[route.Path] = (Func<Request, string>)m.CreateDelegate(typeof(Func<Request, string>), this);
            }
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _listener = null;
        }

        // Requests are answered one at a time, so handlers share their state without locks.
        private async Task Serve()
        {
            HttpListener listener = _listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    // The exchange broke (the client went, or the listener refused the request
                    // itself): only that one is lost.
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string[] segments = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string route = "/" + string.Join("/", segments.Take(2));
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var request = new Request(HttpUtility.ParseQueryString(body), segments.Skip(2).ToArray());

            Func<Request, string> handler;
            string reply;
            if (!_handlers.TryGetValue(route, out handler))
            {
                context.Response.StatusCode = 404;
                reply = "{}";
            }
            else
            {
                try
                {
                    reply = handler(request);
                    Save();
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer " + route + ": " + e);
                    context.Response.StatusCode = 500;
                    reply = "{}";
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>A success reply: {"result":"S","res_data":{...}}.</summary>
        private static string Ok(object resData)
        {
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "result", "S" }, { "res_data", resData } });
        }

        private static string ReadData(string fileName)
        {
            return File.ReadAllText(Path.Combine(DataPath, fileName)).Trim();
        }

        // A new player: 5 HP, 100 free coins, no name, the file list as data/files.json has it.
        private void Load()
        {
            _files = JsonNode.Parse(ReadData("files.json")).AsObject();
            if (!File.Exists(_stateFile))
                return;
            JsonObject state = JsonNode.Parse(File.ReadAllText(_stateFile)).AsObject();
            _firstName = (string)state["first_name"];
            _lastName = (string)state["last_name"];
            _hp = (int)state["hp"];
            _coin = (int)state["coin"];
            _freeCoin = (int)state["free_coin"];
            _tutorialsDone = (bool)state["tutorials_done"];
            _files = state["files"].AsObject();
        }

        private void Save()
        {
            var state = new JsonObject
            {
                ["first_name"] = _firstName, ["last_name"] = _lastName, ["hp"] = _hp, ["coin"] = _coin,
                ["free_coin"] = _freeCoin, ["tutorials_done"] = _tutorialsDone, ["files"] = _files.DeepClone(),
            };
            Directory.CreateDirectory(Path.GetDirectoryName(_stateFile));
            File.WriteAllText(_stateFile, state.ToJsonString());
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class RouteAttribute : Attribute
    {
        public readonly string Path;

        public RouteAttribute(string path) { Path = path; }
    }

    /// <summary>What the client sent: its form (or query) fields, and the path segments after the route.</summary>
    internal sealed class Request
    {
        private readonly System.Collections.Specialized.NameValueCollection _fields;

        public readonly string[] Segments;

        public Request(System.Collections.Specialized.NameValueCollection fields, string[] segments)
        {
            _fields = fields;
            Segments = segments;
        }

        /// <summary>The field's value; "" when the client did not send it.</summary>
        public string Field(string key) { return _fields[key] ?? string.Empty; }
    }
}
