// Plain stand-in for the game's servers, on 127.0.0.1: the HTTP pages the client reads (config,
// version, asset lists and files, bug reports; server lists and auth: LoginPages.cs) answer from the
// request and from the data they serve.
// Not the game's server: a small replacement so that the client's own code can run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace ZM.GameServer
{
    public class StandInServer : IDisposable
    {
        HttpListener mListener;

        public int HttpPort { get; private set; }
        /// <summary>Folder of the assets the version pages serve (asset_version.json, categories of files).</summary>
        public string AssetsPath { get; set; }
        /// <summary>The program version the version page announces (a newer one makes clients update).</summary>
        public string ProgramVersion { get; set; }
        /// <summary>Listening at all (false: the server is down and connections are refused).</summary>
        public bool Reachable
        {
            get { return mListener != null && mListener.IsListening; }
            set
            {
                if (value == Reachable) return;
                if (value) Listen();
                else { mListener.Close(); mListener = null; }
            }
        }
        /// <summary>Pages that answer this text instead of their own (a misbehaving server, for tests).</summary>
        public readonly Dictionary<string, string> Broken = new Dictionary<string, string>();
        /// <summary>Bug reports received, each the query's parameters.</summary>
        public readonly List<Dictionary<string, string>> BugReports = new List<Dictionary<string, string>>();
        public Action<string> Log = Console.WriteLine;
        /// <summary>The server-list and auth pages (LoginPages.cs).</summary>
        public readonly LoginPages Login;
        /// <summary>The pay page the SDKs' servers report payments to (PayPages.cs).</summary>
        public readonly PayPages Pay = new PayPages();

        readonly JsonObject mData;

        public StandInServer(string dataFile, string assetsPath)
        {
            mData = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            Login = new LoginPages(mData, s => Log(s));
            Pay.Log = s => Log(s);
            ProgramVersion = (string)mData["program_version"];
            AssetsPath = assetsPath;
        }

        public void Start(int httpPort)
        {
            HttpPort = httpPort;
            Listen();
            Log("[server] http on 127.0.0.1:" + httpPort);
        }

        void Listen()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            listener.Start();
            mListener = listener;
            new Thread(() => Serve(listener)) { IsBackground = true, Name = "stand-in http" }.Start();
        }

        public void Dispose()
        {
            Reachable = false;
        }

        void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] body;
            int status = 200;
            try
            {
                body = Page(path, ctx.Request, ref status);
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            Log("[server] " + ctx.Request.HttpMethod + " " + path + " -> " + status);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

        byte[] Page(string path, HttpListenerRequest req, ref int status)
        {
            string self = "http://127.0.0.1:" + HttpPort;
            string broken;
            lock (Broken)
                if (Broken.TryGetValue(path, out broken)) return Text(broken);
            string login = Login.Answer(path, req.QueryString);
            if (login != null) return Text(login);
            string pay = Pay.Answer(path, req.QueryString);
            if (pay != null) return Text(pay);
            switch (path)
            {
                case "/get_config.php":
                    return Text(ConfigPage(req.QueryString["ver"], req.QueryString["dev"], self));
                case "/version/version.json":
                    return Text(new JsonObject
                    {
                        ["program_version"] = ProgramVersion,
                        ["program_name"] = (string)mData["program_name"],
                        ["asset_version"] = AssetVersion(),
                        ["asset_url"] = self + "/assets",
                        ["gonggao_url"] = self + "/notice.html",
                    }.ToJsonString());
                case "/assets/asset_list.json":
                    return Text(AssetList());
                case "/exception_report.php":
                    Dictionary<string, string> report = req.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => req.QueryString[k]);
                    lock (BugReports) BugReports.Add(report);
                    Log("[server] bug report: " + (report.ContainsKey("category") ? report["category"] : "") + " " + (report.ContainsKey("desc") ? report["desc"] : ""));
                    return Text("ok");
            }
            if (path == "/assets/" + (string)mData["program_name"])
                return Text("the game's program, version " + ProgramVersion);
            if (path.StartsWith("/assets/"))
            {
                string file = AssetFile(path.Substring("/assets/".Length));
                if (file != null) return File.ReadAllBytes(file);
            }
            status = 404;
            return Text("not found");
        }

        /// <summary>The server config for a client version and device: ret 1 with the config (its URLs
        /// pointing at this server), ret 0 for a device the server keeps no config for.</summary>
        string ConfigPage(string version, string device, string self)
        {
            JsonObject configs = mData["configs"].AsObject();
            if (string.IsNullOrEmpty(device) || !configs.ContainsKey(device))
                return new JsonObject { ["ret"] = 0 }.ToJsonString();
            string data = configs[device].ToJsonString().Replace("{server}", self);
            return new JsonObject { ["ret"] = 1, ["data"] = data }.ToJsonString();
        }

        string AssetVersion()
        {
            string file = Path.Combine(AssetsPath, "asset_version.json");
            return File.Exists(file) ? (string)JsonNode.Parse(File.ReadAllText(file))["version"] : "0.0.0";
        }

        /// <summary>Every file of every category folder, with its real MD5 and size.</summary>
        string AssetList()
        {
            JsonObject list = new JsonObject();
            foreach (string dir in Directory.GetDirectories(AssetsPath).OrderBy(d => d))
            {
                JsonArray files = new JsonArray();
                foreach (string f in Directory.GetFiles(dir).OrderBy(f => f))
                {
                    byte[] bytes = File.ReadAllBytes(f);
                    files.Add(new JsonObject
                    {
                        ["name"] = Path.GetFileName(f),
                        ["md5"] = Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant(),
                        ["size"] = bytes.Length,
                    });
                }
                list[Path.GetFileName(dir)] = files;
            }
            return list.ToJsonString();
        }

        string AssetFile(string relative)
        {
            string full = Path.GetFullPath(Path.Combine(AssetsPath, relative));
            string root = Path.GetFullPath(AssetsPath) + Path.DirectorySeparatorChar;
            return full.StartsWith(root) && File.Exists(full) ? full : null;
        }
    }
}
