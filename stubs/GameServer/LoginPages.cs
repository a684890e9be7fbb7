// Plain stand-in for the game's login servers, part of StandInServer: the server-list pages
// (list_server.php, list_all.php?user_id=) answer from the stand-in's servers (the "servers" of
// data/server.json, all on 127.0.0.1 at GamePort) and the history of the accounts signed in here; the
// channels' auth pages (auth_<channel>.php) check the token the channel's SDK handed out (the sign-in
// stand-in in stubs/Services gives "tk-<channel>-<account>") and answer {result, utc, sign[, uid, ouid]}.
// The sign is MD5(uid|utc|sid|secret) in hex, which the game server checks with CheckSession.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace ZM.GameServer
{
    public class LoginPages
    {
        /// <summary>Where the game servers of the list listen (the TCP stand-in's port).</summary>
        public int GamePort { get; set; }
        readonly Action<string> Log;
        readonly JsonArray mServers;
        readonly string mSecret;
        // account → the servers it signed in on, the last one first
        readonly Dictionary<string, List<int>> mHistory = new Dictionary<string, List<int>>();

        // auth page → the channel, the query parameters of the account and of the token ("" = the token
        // names the account), and whether the page also answers the account (uid, ouid)
        static readonly Dictionary<string, string[]> Auth = new Dictionary<string, string[]>
        {
            { "/auth_qq.php", new[] { "msdk", "open_id", "token_access", "" } },
            { "/auth_wx.php", new[] { "msdk", "open_id", "token_access", "" } },
            { "/auth_guest.php", new[] { "msdk", "open_id", "token_access", "" } },
            { "/auth_baidu.php", new[] { "baidu", "uid", "token", "" } },
            { "/auth_downjoy.php", new[] { "downjoy", "uid", "token", "" } },
            { "/auth_wandoujia.php", new[] { "wandoujia", "uid", "token", "" } },
            { "/auth_xiaomi.php", new[] { "xiaomi", "uid", "session", "" } },
            { "/auth_Joy.php", new[] { "joy", "uid", "token", "" } },
            { "/auth_ngame.php", new[] { "ngame", "uid", "service_token", "" } },
            { "/auth_zalmevia.php", new[] { "zalmevia", "uid", "token", "" } },
            { "/auth_oppo.php", new[] { "oppo", "uid", "token", "" } },
            { "/auth_qihoo.php", new[] { "qihoo", "", "token", "uid,ouid" } },
            { "/auth_taiwan.php", new[] { "taiwan", "uid", "token", "" } },
            { "/auth_uc.php", new[] { "uc", "", "token", "uid" } },
            { "/auth_vietnamese.php", new[] { "vietnamese", "uid", "klsso", "" } },
            { "/auth_vivo.php", new[] { "vivo", "uid", "token", "" } },
        };

        public LoginPages(JsonObject data, Action<string> log)
        {
            Log = log;
            mServers = data["servers"].AsArray();
            mSecret = (string)data["auth_secret"];
        }

        /// <summary>The page's answer, or null when the path is not a login page.</summary>
        public string Answer(string path, NameValueCollection query)
        {
            switch (path)
            {
                case "/list_server.php":
                    return ServerList(query["user_id"], false);
                case "/list_all.php":
                    return ServerList(query["user_id"], true);
            }
            string[] auth;
            return Auth.TryGetValue(path, out auth) ? AuthPage(path, auth, query) : null;
        }

        /// <summary>The sign of an account's session on a server at a time (seconds since 1970).</summary>
        public string Sign(string uid, ulong utc, int sid)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(uid + "|" + utc + "|" + sid + "|" + mSecret));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>Whether an auth page handed out this session (what AUTH_SESSION_2 carries).</summary>
        public bool CheckSession(string uid, string utc, string sign, int sid)
        {
            ulong time;
            return ulong.TryParse(utc, out time) && Sign(uid ?? "", time, sid) == sign;
        }

        /// <summary>Notes that an account entered a server (the auth pages do; the game server may too).</summary>
        public void RecordLogin(string uid, int sid)
        {
            lock (mHistory)
            {
                List<int> list;
                if (!mHistory.TryGetValue(uid, out list)) mHistory[uid] = list = new List<int>();
                list.Remove(sid);
                list.Insert(0, sid);
            }
        }

        JsonObject Server(int sid)
        {
            return mServers.Select(s => s.AsObject()).FirstOrDefault(s => (int)s["sid"] == sid);
        }

        // state: 0 maintenance, 1 new, 2 free, 3 full, 4 hidden (listed by list_all.php only)
        string ServerList(string uid, bool withHidden)
        {
            List<JsonObject> shown = mServers.Select(s => s.AsObject()).Where(s => withHidden || (int)s["state"] != 4).ToList();
            List<int> history;
            lock (mHistory)
                history = uid != null && mHistory.ContainsKey(uid) ? mHistory[uid].ToList() : new List<int>();
            JsonArray login = new JsonArray();
            foreach (int sid in history)
            {
                JsonObject s = shown.FirstOrDefault(x => (int)x["sid"] == sid);
                if (s != null) login.Add(Entry(s));
            }
            JsonArray recommend = new JsonArray();
            foreach (JsonObject s in shown.Where(x => x["recommend"] != null && (bool)x["recommend"])) recommend.Add(Entry(s));
            JsonArray all = new JsonArray();
            foreach (JsonObject s in shown) all.Add(Entry(s));
            return new JsonObject { ["login_history"] = login, ["recommend_list"] = recommend, ["server_list"] = all }.ToJsonString();
        }

        JsonObject Entry(JsonObject s)
        {
            return new JsonObject
            {
                ["sid"] = (int)s["sid"], ["name"] = (string)s["name"], ["ip"] = "127.0.0.1", ["port"] = GamePort,
                ["state"] = (int)s["state"], ["desc"] = (string)s["desc"] ?? "",
            };
        }

        string AuthPage(string path, string[] auth, NameValueCollection query)
        {
            string channel = auth[0];
            string token = query[auth[2]] ?? "";
            string prefix = "tk-" + channel + "-";
            string uid = auth[1] == "" ? (token.StartsWith(prefix) ? token.Substring(prefix.Length) : "") : query[auth[1]] ?? "";
            int sid;
            int.TryParse(query["sid"], out sid);
            JsonObject server = Server(sid);
            string refused = null;
            if (uid == "" || token != prefix + uid) refused = "the token is not the channel's for this account";
            else if (server == null) refused = "no server " + sid;
            else if ((int)server["state"] == 0) refused = "server " + sid + " is in maintenance";
            ulong utc = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            JsonObject answer = new JsonObject { ["result"] = refused == null ? 1 : 0 };
            // MSDK's auth pages give the time as a string
            if (channel == "msdk") answer["utc"] = refused == null ? utc.ToString() : "0";
            else answer["utc"] = refused == null ? (long)utc : 0;
            answer["sign"] = refused == null ? Sign(uid, utc, sid) : "";
            if (auth[3].Contains("uid")) answer["uid"] = uid;
            if (auth[3].Contains("ouid")) answer["ouid"] = uid;
            if (refused == null) RecordLogin(uid, sid);
            Log("[server] " + path.TrimStart('/') + " " + uid + "@" + sid + ": " + (refused ?? "signed in"));
            return answer.ToJsonString();
        }
    }
}
