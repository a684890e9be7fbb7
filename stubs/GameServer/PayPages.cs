// Plain stand-in for the game's servers: the pay page (config.url_pay_server + "/pay_callback.php") that each
// channel's SDK server reports a payment to (the recharge handlers pass it to the SDK, or the game registered it
// with the SDK's vendor). It hands the payment to the game server, which gives the role its ingots
// (GameTcpServer.DeliverRecharge) or the account its QQ membership. Query: channel, sid, role (its id), name (the
// role's name when the SDK knows no id), product, price (yuan), acer (the ingots asked for), open_id and service
// (MSDK's QQ membership: qq_vip or qq_svip). Answers "ok", or why not.
using System;
using System.Collections.Specialized;

namespace ZM.GameServer
{
    public class PayPages
    {
        /// <summary>The game server the payments go to.</summary>
        public GameTcpServer Game;
        public Action<string> Log = Console.WriteLine;

        /// <summary>The page's answer, or null when the path is not the pay page's.</summary>
        public string Answer(string path, NameValueCollection query)
        {
            if (path != "/pay_callback.php") return null;
            if (Game == null) return "no game server";
            string service = query["service"];
            if (!string.IsNullOrEmpty(service))
            {
                if (string.IsNullOrEmpty(query["open_id"]) || (service != "qq_vip" && service != "qq_svip")) return "bad service";
                Game.OpenQQMembership(query["open_id"], service == "qq_svip");
                Log("[server] pay: " + query["open_id"] + " is a QQ member (" + service + ")");
                return "ok";
            }
            int sid;
            ulong role;
            int.TryParse(query["sid"], out sid);
            ulong.TryParse(query["role"], out role);
            string refused = Game.DeliverRecharge(sid, role, query["name"], query["product"], query["price"], query["acer"]);
            Log("[server] pay: " + query["channel"] + " role " + role + " -> " + (refused == "" ? "delivered" : refused));
            return refused == "" ? "ok" : refused;
        }
    }
}
