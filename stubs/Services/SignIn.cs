// Plain stand-in for the phone SDKs' sign-in side (MSDK, Baidu, Downjoy, Wandoujia, XiaoMi, Joy, NGame,
// Zalmevia, Oppo, Qihoo, Taiwan, UC, Vietnamese, Vivo): the native methods that the game's *SDKAndriod
// classes call on the current activity. An APK carries the SDK of one channel: the one the shipped
// config names ("channel" of its "default" node). Signing in shows no SDK screen: the SDK answers at the
// next frame through the game's callback object of that SDK ("BaiduCallback", "MSDKCallback", ...), as
// UnitySendMessage does, signed in as the "account" setting (ZM_ACCOUNT). The token it hands out is
// "tk-<channel>-<account>", which the stand-in auth pages (stubs/GameServer/LoginPages.cs) check. MSDK
// keeps its ticket on the device (a file in the persistent data folder) until Logout, for CheckToken.
// An account switch from the SDK's own menu is SwitchAccount.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace ZM.Services
{
    public static class SignIn
    {
        /// <summary>The channel whose SDK the activity carries; "" when none (developer builds).</summary>
        public static string Channel { get; private set; }
        /// <summary>The account the SDK is signed in as.</summary>
        public static string Account { get; private set; }

        internal static void Register()
        {
            Channel = ShippedChannel();
            Account = Activity.Setting("account", "player");
            switch (Channel)
            {
                case "msdk":
                    Activity.Register("IsPlatformInstalled", a => true);
                    Activity.Register("QQLogin", a => MsdkLogin("qq"));
                    Activity.Register("WXLogin", a => MsdkLogin("wx"));
                    Activity.Register("CheckToken", a => MsdkCheckToken((string)a[0]));
                    Activity.Register("Logout", a => { Told("Logout"); File.Delete(MsdkTicket); return null; });
                    Activity.Register("QQGetMyInfo", a => MsdkMyInfo());
                    Activity.Register("WXGetMyInfo", a => MsdkMyInfo());
                    Activity.Register("QQGetFriendsInfo", a => MsdkFriends("QQGetFriendsInfo"));
                    Activity.Register("WXGetFriendsInfo", a => MsdkFriends("WXGetFriendsInfo"));
                    Activity.Register("QQThumbShare", a => MsdkShare("QQThumbShare", a));
                    Activity.Register("WXThumbShare", a => MsdkShare("WXThumbShare", a));
                    break;
                case "baidu":
                    Login("login", "BaiduCallback", "user_id", "original_uid", "token");
                    Activity.Register("Logout", a => Told("Logout"));
                    break;
                case "downjoy":
                    Login("downjoyLogin", "DownjoyCallback", "user_id", "original_uid", "token");
                    // logging out brings the SDK's sign-in back
                    Login("downjoyLogout", "DownjoyCallback", "user_id", "original_uid", "token");
                    break;
                case "wandoujia":
                    Login("doSdkLogin", "WandoujiaCallback", "user_id", "originaluserid", "token");
                    break;
                case "xiaomi":
                    Activity.Register("xiaomiSDKInit", a => Told("xiaomiSDKInit"));
                    Login("xiaomiSDKLogin", "XiaoMiCallback", "user_id", "original_uid", "session");
                    break;
                case "joy":
                    Login("JoyLogin", "JoyCallback", "login_id", null, "user_vlaue");
                    Login("ChangeService", "JoyCallback", "login_id", null, "user_vlaue");
                    break;
                case "ngame":
                    Activity.Register("NGameInit", a => Told("NGameInit"));
                    Login("NGameLogin", "NGameCallback", "user_id", null, "user_token");
                    break;
                case "zalmevia":
                    Login("ZalmeviaLogin", "ZalmeviaCallback", "login_id", null, "user_vlaue");
                    Login("ChangeService", "ZalmeviaCallback", "login_id", null, "user_vlaue");
                    break;
                case "oppo":
                    Activity.Register("oppoSDKInit", a => Told("oppoSDKInit"));
                    Activity.Register("oppoSDKLogin", a => Answer("oppoSDKLogin", "OppoCallback", "OnLogin", new Dictionary<string, object>
                        { { "user_id", Account }, { "token", Token() }, { "tokensecret", "ts-" + Account } }));
                    break;
                case "qihoo":
                    Activity.Register("qihooSDKInit", a => Told("qihooSDKInit"));
                    Login("qihooSDKLogin", "QihooCallback", null, null, "token");
                    break;
                case "taiwan":
                    Activity.Register("taiwanSDKInit", a => Told("taiwanSDKInit"));
                    Login("taiwanSDKLogin", "TaiwanCallback", "user_id", null, "token");
                    break;
                case "uc":
                    Activity.Register("ucSDKInit", a => Told("ucSDKInit"));
                    Login("ucSDKLogin", "UCCallback", null, null, "token");
                    break;
                case "vietnamese":
                    Login("login", "VietnameseCallback", "user_id", null, "klsso");
                    Login("relogin", "VietnameseCallback", "user_id", null, "klsso");
                    break;
                case "vivo":
                    Login("vivoSDKLogin", "VivoCallback", "user_id", "ouid", "token");
                    Login("vivoSDKSwitchAccountLogin", "VivoCallback", "user_id", "ouid", "token");
                    break;
            }
        }

        /// <summary>The player switches account in the SDK's own menu (Baidu's floating menu): the SDK
        /// signs in as the new account and tells the game (BaiduCallback.OnChangeAccount). False when the
        /// channel's SDK has no such menu.</summary>
        public static bool SwitchAccount(string account)
        {
            if (Channel != "baidu") return false;
            Account = account;
            Activity.Record("SDK account switched to " + account);
            Activity.SendMessage("BaiduCallback", "OnChangeAccount", "true");
            return true;
        }

        public static string Token() { return "tk-" + Channel + "-" + Account; }

        // the channel of the APK: what the shipped config (the game's Resources/config) names
        static string ShippedChannel()
        {
            TextAsset config = Resources.Load("config", typeof(TextAsset)) as TextAsset;
            if (config == null) return "";
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(config.text))
                {
                    JsonElement node, channel;
                    if (doc.RootElement.TryGetProperty("default", out node) && node.TryGetProperty("channel", out channel))
                        return channel.GetString() ?? "";
                }
            }
            catch (JsonException) { }
            return "";
        }

        // a sign-in method answering OnLogin with the account (idKey, originalKey) and the token (tokenKey)
        static void Login(string method, string callback, string idKey, string originalKey, string tokenKey)
        {
            Activity.Register(method, a =>
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                if (idKey != null) info[idKey] = Account;
                if (originalKey != null) info[originalKey] = Account;
                info[tokenKey] = Token();
                return Answer(method, callback, "OnLogin", info);
            });
        }

        static object Answer(string method, string callback, string answer, object value)
        {
            string json = JsonSerializer.Serialize(value);
            Activity.Record(method + " -> " + callback + "." + answer + " " + json);
            Activity.SendMessage(callback, answer, json);
            return null;
        }

        static object Told(string method)
        {
            Activity.Record(method);
            return null;
        }

        static string MsdkTicket { get { return Path.Combine(Application.persistentDataPath, "msdk_ticket"); } }

        static object MsdkLogin(string platform)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(MsdkTicket));
            File.WriteAllText(MsdkTicket, platform);
            return Answer(platform == "wx" ? "WXLogin" : "QQLogin", "MSDKCallback", "OnLogin", MsdkLoginInfo(platform));
        }

        static object MsdkCheckToken(string platform)
        {
            if (File.Exists(MsdkTicket) && File.ReadAllText(MsdkTicket) == platform)
                return Answer("CheckToken " + platform, "MSDKCallback", "OnLogin", MsdkLoginInfo(platform));
            Activity.Record("CheckToken " + platform + " -> MSDKCallback.OnLoginFailed (no ticket)");
            Activity.SendMessage("MSDKCallback", "OnLoginFailed", "");
            return null;
        }

        static Dictionary<string, object> MsdkLoginInfo(string platform)
        {
            return new Dictionary<string, object>
            {
                { "open_id", Account }, { "token_access", Token() }, { "token_pay", Token() },
                { "pf", platform == "wx" ? "wechat_wx-2001-android" : "desktop_m_qq-2001-android" }, { "pf_key", "pfkey-" + Account },
                { "register_channel", "0" }, { "install_channel", "0" },
            };
        }

        static object MsdkMyInfo()
        {
            return Answer("GetMyInfo", "MSDKCallback", "OnQueryRelation", new[]
            {
                new Dictionary<string, string> { { "open_id", Account }, { "nick_name", Account }, { "gender", "1" } },
            });
        }

        /// <summary>The signed-in account's platform friends who play the game: the accounts of the "msdk_friends"
        /// setting (comma-separated), each its own nickname.</summary>
        static object MsdkFriends(string method)
        {
            string[] friends = Activity.Setting("msdk_friends", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            foreach (string friend in friends)
                list.Add(new Dictionary<string, string> { { "open_id", friend.Trim() }, { "nick_name", friend.Trim() }, { "gender", "1" } });
            return Answer(method, "MSDKCallback", "OnQueryRelation", list);
        }

        /// <summary>A share with a thumbnail (title, description, url, ...): the player sends it at once; the SDK
        /// tells the game it went out.</summary>
        static object MsdkShare(string method, object[] args)
        {
            int title = args.Length > 0 && args[0] is bool ? 1 : 0;
            return Answer(method + " " + args[title], "MSDKCallback", "OnShareNotify", new Dictionary<string, object> { { "result", true } });
        }
    }
}
