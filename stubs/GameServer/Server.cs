// Stand-in of the game's servers, on 127.0.0.1: the time, the winning deals that players upload
// and are served back with their solutions, the daily challenge deals, the server config and the
// theme bundles. The deals players upload are kept as files in its store folder; the daily deals,
// config and theme contents are data of its own, in Data/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string store, data;
        readonly object gate = new object();
        public string Address { get; }

        /// <param name="port">The port on 127.0.0.1 (0 picks a free one).</param>
        /// <param name="storeFolder">Where uploaded deals are kept.</param>
        /// <param name="dataFolder">The server's own data; Data/ beside the program without one.</param>
        public Server(int port, string storeFolder, string dataFolder = null)
        {
            store = storeFolder;
            data = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "Data");
            Directory.CreateDirectory(store);
            if (port == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Address = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
            }
        }

        void Answer(HttpListenerContext c)
        {
            var path = c.Request.Url.AbsolutePath.TrimEnd('/');
            var query = c.Request.QueryString;
            string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
            lock (gate)
            {
                if (path == "/time")
                    Text(c, 200, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
                else if (path == "/get-game")
                    GetGame(c, query["type"]);
                else if (path == "/save" && c.Request.HttpMethod == "POST")
                    Save(c, JsonNode.Parse(body));
                else if (path == "/update" && c.Request.HttpMethod == "POST")
                    Update(c, JsonNode.Parse(body));
                else if (path == "/get-everyday")
                    Everyday(c, query["date"], query["type"]);
                else if (path.EndsWith("/config/android/config") && File.Exists(Path.Combine(data, "config.xml")))
                    Reply(c, 200, "text/xml", File.ReadAllBytes(Path.Combine(data, "config.xml")));
                else if (path.Contains("/themeitem"))
                    Theme(c, path.Substring(path.LastIndexOf("/themeitem") + "/themeitem".Length));
                else
                    Text(c, 404, "not found");
            }
        }

        IEnumerable<string> Deals(string type) =>
            Directory.GetFiles(store, "*.json").Where(f => JsonNode.Parse(File.ReadAllText(f))["type"]?.GetValue<int>().ToString() == type).OrderBy(f => f);

        void GetGame(HttpListenerContext c, string type)
        {
            var deals = Deals(type).ToList();
            if (deals.Count == 0) { Text(c, 404, "no deal of type " + type); return; }
            var deal = JsonNode.Parse(File.ReadAllText(deals[new Random().Next(deals.Count)]));
            var reply = new JsonObject
            {
                ["name"] = deal["name"]?.GetValue<string>(),
                ["game"] = deal["game"]?.GetValue<string>(),
                ["step"] = deal["step"]?.GetValue<int>() ?? 0,
                ["time"] = deal["time"]?.GetValue<int>() ?? 0,
                ["solution"] = deal["solution"]?.GetValue<string>() ?? "",
            };
            Text(c, 200, reply.ToJsonString(), "application/json");
        }

        /// <summary>A new winning deal, stored under the next deal number from 1000 on.</summary>
        void Save(HttpListenerContext c, JsonNode deal)
        {
            if (string.IsNullOrEmpty(deal?["game"]?.GetValue<string>()) || deal["game"].GetValue<string>().Split('_').Length != 52)
            {
                Text(c, 400, "a deal needs 52 cards");
                return;
            }
            int number = Directory.GetFiles(store, "*.json").Select(f => int.Parse(Path.GetFileNameWithoutExtension(f))).DefaultIfEmpty(999).Max() + 1;
            deal["name"] = number.ToString("D10");
            File.WriteAllText(Path.Combine(store, number + ".json"), deal.ToJsonString());
            Text(c, 200, deal["name"].GetValue<string>());
        }

        /// <summary>A solution for a deal that was served: kept when the deal has none or it is shorter.</summary>
        void Update(HttpListenerContext c, JsonNode solution)
        {
            var name = solution?["name"]?.GetValue<string>();
            var file = int.TryParse(name, out var number) ? Path.Combine(store, number + ".json") : null;
            if (file == null || !File.Exists(file)) { Text(c, 404, "no deal " + name); return; }
            var deal = JsonNode.Parse(File.ReadAllText(file));
            int oldStep = deal["step"]?.GetValue<int>() ?? 0, newStep = solution["step"]?.GetValue<int>() ?? 0;
            if (string.IsNullOrEmpty(deal["solution"]?.GetValue<string>()) || newStep < oldStep)
            {
                deal["solution"] = solution["solution"]?.GetValue<string>();
                deal["step"] = newStep;
                deal["time"] = solution["time"]?.GetValue<int>() ?? 0;
                File.WriteAllText(file, deal.ToJsonString());
            }
            Text(c, 200, "ok");
        }

        /// <summary>The day's deal: the same one for the same date, from the server's own deals.</summary>
        void Everyday(HttpListenerContext c, string date, string type)
        {
            var dir = Path.Combine(data, "everyday", type == "3" ? "3" : "1");
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).ToList() : new List<string>();
            if (files.Count == 0 || !DateTime.TryParseExact(date, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out var day))
            {
                Text(c, 404, "no deal for " + date);
                return;
            }
            var file = files[(int)(day - DateTime.MinValue).TotalDays % files.Count];
            var reply = new JsonObject { ["name"] = date, ["content"] = File.ReadAllText(file).Trim() };
            Text(c, 200, reply.ToJsonString(), "application/json");
        }

        /// <summary>Theme bundle N: a zip of the named assets in Data/themes/N.</summary>
        void Theme(HttpListenerContext c, string id)
        {
            var dir = Path.Combine(data, "themes", id);
            if (!Directory.Exists(dir)) { Text(c, 404, "no theme " + id); return; }
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (var f in Directory.GetFiles(dir))
                    archive.CreateEntryFromFile(f, Path.GetFileName(f));
            Reply(c, 200, "application/octet-stream", zip.ToArray());
        }

        static void Text(HttpListenerContext c, int status, string text, string type = "text/plain") =>
            Reply(c, status, type, Encoding.UTF8.GetBytes(text));

        static void Reply(HttpListenerContext c, int status, string type, byte[] bytes)
        {
            c.Response.StatusCode = status;
            c.Response.ContentType = type;
            c.Response.ContentLength64 = bytes.Length;
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }

    public static class Program
    {
        /// <summary>dotnet run --project stubs/GameServer [port] [store folder]</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            var folder = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".solitaire-server");
            using var server = new Server(port, folder);
            Console.WriteLine("game server on " + server.Address + ", deals in " + folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
