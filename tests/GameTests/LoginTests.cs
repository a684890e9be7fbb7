using System.Linq;
using UnityEngine;
using Xunit;
using TcpProto;
using ZM.Services;

namespace GameTests
{
    /// <summary>The "Login" scene as a player goes through it, with the shipped config's channel set to each
    /// channel in turn: the channel's SDK (stand-in native side), the server list and auth pages of the
    /// stand-in server, the TCP game server; it ends where the game asks for the "Role" scene.</summary>
    public class LoginTests
    {
        const string Account = "zm_player";     // the shipped config's sign-in account

        static Harness AtLogin(string channel, string listMode = "normal")
        {
            Harness h = new Harness(editConfig: c => c
                .Replace("\"channel\": \"develop\"", "\"channel\": \"" + channel + "\"")
                .Replace("\"list_server_mode\": \"normal\"", "\"list_server_mode\": \"" + listMode + "\""));
            // a new process has no server list yet (the tests' process keeps the first UI.Data)
            UI.Clear();
            h.Host.Start();
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login" && h.Host.Find("UIRoot") != null, 20), Dump(h));
            return h;
        }

        static string Dump(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }

        static bool Active(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            return go != null && go.activeInHierarchy;
        }

        static string Text(Harness h, string path) { return h.Host.Find(path).GetComponent<UILabel>().text; }

        // the game asks for the "Role" scene (GlobalScene.StartLoad)
        static bool RoleRequested() { return Game.NextLevelName == "Role"; }

        static int Logs(Harness h, string part) { lock (h.Log) return h.Log.Count(l => l.Contains(part)); }

        static string[] Children(Harness h, string path)
        {
            return h.Host.Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();
        }

        static bool Native(string line) { lock (Activity.Records) return Activity.Records.Any(r => r.StartsWith(line)); }

        // the login panel of LoginProcedureSelectServer, a server chosen from the list page
        static bool ChoosingServer(Harness h)
        {
            return Active(h, "UIRoot/LoginPanel/LoginButton") && Text(h, "UIRoot/LoginPanel/ChooseServerButton/ServerLastChoose") != "";
        }

        [Fact]
        public void DeveloperLoginKeepsTheAccountAndOffersItAtTheNextStart()
        {
            using (Harness h = AtLogin("develop"))
            {
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/DevelopLoginPanel"), 5), Dump(h));
                Assert.Equal("请输入帐号", Text(h, "UIRoot/DevelopLoginPanel/AccountInput/Label"));
                h.Host.Type("UIRoot/DevelopLoginPanel/AccountInput", "tester");
                h.Host.Click("UIRoot/DevelopLoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                Assert.Equal("tester", Game.CSStart.m_uid);
                Assert.Equal("tester", PlayerPrefs.GetString("develop_login_account"));

                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/DevelopLoginPanel"), 20), Dump(h));
                Assert.Equal("tester", h.Host.Find("UIRoot/DevelopLoginPanel/AccountInput").GetComponent<UIInput>().value);
            }
        }

        [Fact]
        public void DeveloperLoginRefusesBlankBarredAndUnprintableAccounts()
        {
            using (Harness h = AtLogin("develop"))
            {
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/DevelopLoginPanel"), 5), Dump(h));
                foreach (string[] c in new[]
                {
                    new[] { "", "帐号不能为空" },
                    new[] { "a|b", "帐号含非法字符" },
                    new[] { "a b", "帐号含非法字符" },
                    new[] { "a\U0001F600", "帐号含非法字符" },      // an emoji: the font has no such character
                })
                {
                    h.Host.Type("UIRoot/DevelopLoginPanel/AccountInput", c[0]);
                    h.Host.Click("UIRoot/DevelopLoginPanel/LoginButton");
                    h.Host.RunFrames(2);
                    GameObject warning = h.Host.Find("PromptUIRoot/WarningPanel");
                    Assert.Equal(c[1], warning.GetComponent<PanelWarning>().WarningText);
                    Assert.NotEqual(10000f, warning.transform.localPosition.x);
                    Assert.True(Active(h, "UIRoot/DevelopLoginPanel"));
                    h.Host.RunFrames(90);   // the warning goes away
                }
                Assert.False(PlayerPrefs.HasKey("develop_login_account"));
            }
        }

        /// <summary>Each channel: its login task, proxy, the SDK's native side and callback sign in; the
        /// server list; the channel's auth page; the game server authenticates the session and the game
        /// asks for "Role". Then the Role scene's logout (Return2LoginTypes.SdkLogin) signs in again the
        /// way the code does it for that channel.</summary>
        [Theory]
        [InlineData("baidu", "login", "Logout")]
        [InlineData("downjoy", "downjoyLogin", "downjoyLogout")]
        [InlineData("wandoujia", "doSdkLogin", "doSdkLogin")]
        [InlineData("xiaomi", "xiaomiSDKLogin", "xiaomiSDKLogin")]
        [InlineData("joy", "JoyLogin", "ChangeService")]
        [InlineData("ngame", "NGameLogin", "NGameLogin")]
        [InlineData("zalmevia", "ZalmeviaLogin", "ChangeService")]
        [InlineData("oppo", "oppoSDKLogin", "oppoSDKLogin")]
        [InlineData("qihoo", "qihooSDKLogin", "qihooSDKLogin")]
        [InlineData("taiwan", "taiwanSDKLogin", "taiwanSDKLogin")]
        [InlineData("uc", "ucSDKLogin", "ucSDKLogin")]
        [InlineData("vietnamese", "login", "relogin")]
        [InlineData("vivo", "vivoSDKLogin", "vivoSDKSwitchAccountLogin")]
        public void SdkLoginThroughTheChannelAuthenticatesWithTheGameServer(string channel, string login, string relogin)
        {
            using (Harness h = AtLogin(channel))
            {
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                Assert.True(Native(login + " -> "), Dump(h));
                h.Host.Click("UIRoot/LoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(RoleRequested, 10), Dump(h));
                // qihoo and uc learn the account from their auth page
                Assert.Equal(Account, Game.CSStart.m_uid);
                Assert.Equal(3, Game.CSStart.m_serverId);   // the recommended server
                Assert.True(h.Server.Login.CheckSession(Account, Game.CSStart.m_authSessionUTC.ToString(), Game.CSStart.m_authSessionSign, 3));

                Game.CSStart.m_return2LoginType = Return2LoginTypes.SdkLogin;
                Game.CSStart.m_network.Close();
                GlobalScene.StartLoad("Login");
                lock (Activity.Records) Activity.Records.Clear();
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                Assert.True(Native(relogin), Dump(h));
            }
        }

        /// <summary>MSDK: the QQ and WeChat buttons (Android has no guest login); the first time the phone
        /// holds no ticket, so the token check fails and the SDK signs in anew, then the nickname is asked.
        /// At the next start the history's platform logs in at once by the ticket, and the same account
        /// goes through LoginProcedureQueryServerInfo straight to its last server.</summary>
        [Theory]
        [InlineData("QQLogin", "qq", "QQLogin")]
        [InlineData("WeChatLogin", "wx", "WXLogin")]
        public void MsdkSignsInByButtonAndNextTimeByTheTicketToTheLastServer(string button, string platform, string login)
        {
            using (Harness h = AtLogin("msdk"))
            {
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/SdkLoginButtons/QQLogin"), 5), Dump(h));
                Assert.True(Active(h, "UIRoot/SdkLoginButtons/WeChatLogin"));
                Assert.False(Active(h, "UIRoot/SdkLoginButtons/VisitorLogin"));
                h.Host.Click("UIRoot/SdkLoginButtons/" + button);
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                Assert.True(Native("CheckToken " + platform + " -> MSDKCallback.OnLoginFailed"));
                Assert.True(Native(login + " -> MSDKCallback.OnLogin"));
                Assert.Equal(Account, Game.CSStart.m_msdkUserInfo.nick_name);
                h.Host.Click("UIRoot/LoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(RoleRequested, 10), Dump(h));
                // what the Role scene keeps when the player enters the city
                LoginHistoryAccessor.SaveLoginHistroy(new LoginHistroy
                {
                    AccountName = Game.CSStart.m_uid, ServerId = Game.CSStart.m_serverId, ServerName = Game.CSStart.m_serverName,
                    Platform = config.device, Channel = config.channel, ExtData = Game.CSStart.m_loginHistoryExtData,
                });

                lock (Activity.Records) Activity.Records.Clear();
                h.Host.Start();
                string signedIn = "auth_" + platform + ".php " + Account + "@3: signed in";
                Assert.True(h.Host.RunUntil(() => Logs(h, signedIn) == 2 && Logs(h, "ZM_CID_AUTH_SESSION_2") == 2, 20), Dump(h));
                Assert.True(Native("CheckToken " + platform + " -> MSDKCallback.OnLogin"));
                Assert.False(Native(login));
            }
        }

        /// <summary>The list page's history (the account played on server 2 before), recommended and all
        /// servers; a server in maintenance answers with the code's popup; the chosen one is entered with
        /// the account (AUTH_SESSION).</summary>
        [Fact]
        public void ChoosingAServerOffersHistoryRecommendedAndAllAndRefusesOneInMaintenance()
        {
            using (Harness h = AtLogin("develop"))
            {
                h.Server.Login.RecordLogin(Account, 2);
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/DevelopLoginPanel"), 5), Dump(h));
                h.Host.Type("UIRoot/DevelopLoginPanel/AccountInput", Account);
                h.Host.Click("UIRoot/DevelopLoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                Assert.StartsWith("二区 白虎", Text(h, "UIRoot/LoginPanel/ChooseServerButton/ServerLastChoose"));
                const string list = "UIRoot/LoginPanel/ServerListPanel/ScrollView/";
                Assert.Equal(new[] { "2" }, Children(h, list + "LoginHistory/Grid"));
                // the recommended, then all but the hidden one, newest first
                Assert.Equal(new[] { "3", "4", "3", "2", "1" }, Children(h, list + "ServerList/Grid"));

                h.Host.Click("UIRoot/LoginPanel/ChooseServerButton");
                Assert.True(h.Host.RunUntil(() => Active(h, list + "ServerList/Grid/4"), 5), Dump(h));
                h.Host.Click(list + "ServerList/Grid/4");
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel"), 5), Dump(h));
                Assert.Equal("服务器维护中", Text(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.Equal("停机维护中, 预计12:00开服", Text(h, "PromptUIRoot/PopupPanel/Content"));
                h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft");
                h.Host.RunFrames(2);
                Assert.Null(h.Host.Find("PromptUIRoot/PopupPanel"));

                h.Host.Click(list + "ServerList/Grid/1");
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/LoginPanel/ChooseServerButton"), 5), Dump(h));
                Assert.StartsWith("一区 青龙", Text(h, "UIRoot/LoginPanel/ChooseServerButton/ServerLastChoose"));
                h.Host.Click("UIRoot/LoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(RoleRequested, 10), Dump(h));
                Assert.Equal(1, Game.CSStart.m_serverId);
                Assert.Equal(h.GameServer.Port, Game.CSStart.m_serverPort);
                Assert.True(h.Logged("ZM_CID_AUTH_SESSION"));
            }
        }

        [Fact]
        public void RegisterModeTakesTheConfiguredServerWithoutTheList()
        {
            using (Harness h = AtLogin("develop", "register"))
            {
                // the code's own default port is 7777; the stand-in game server listens elsewhere
                config.server_port = h.GameServer.Port;
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/DevelopLoginPanel"), 5), Dump(h));
                h.Host.Type("UIRoot/DevelopLoginPanel/AccountInput", Account);
                h.Host.Click("UIRoot/DevelopLoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(RoleRequested, 10), Dump(h));
                Assert.Equal(config.server_ip, Game.CSStart.m_serverIp);
                Assert.False(h.Logged("list_server.php"));
            }
        }

        [Fact]
        public void AnAuthErrorAnswerOffersRetryOrQuit()
        {
            using (Harness h = AtLogin("baidu"))
            {
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                lock (h.Server.Broken) h.Server.Broken["/auth_baidu.php"] = "{\"result\":0,\"utc\":0,\"sign\":\"\"}";
                h.Host.Click("UIRoot/LoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel"), 5), Dump(h));
                Assert.Equal("鉴权失败", Text(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.StartsWith("重 试", Text(h, "PromptUIRoot/PopupPanel/BtnLeft/Label"));
                Assert.Equal("退出游戏", Text(h, "PromptUIRoot/PopupPanel/BtnRight/Label"));
                Assert.Equal(LOGIN_STEP.NONE, Game.CSStart.loginStep);

                lock (h.Server.Broken) h.Server.Broken.Clear();
                h.Host.RunFrames(160);      // the retry button waits network_retry_interval_ms
                h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft");
                Assert.True(h.Host.RunUntil(RoleRequested, 10), Dump(h));
            }
        }

        [Fact]
        public void AnAccountSwitchInTheSdkClosesTheNetworkAndSignsInAgainAtLogin()
        {
            using (Harness h = AtLogin("baidu"))
            {
                Assert.True(h.Host.RunUntil(() => ChoosingServer(h), 5), Dump(h));
                h.Host.Click("UIRoot/LoginPanel/LoginButton");
                Assert.True(h.Host.RunUntil(() => RoleRequested() && h.GameServer.Sessions.Length == 1, 10), Dump(h));

                lock (Activity.Records) Activity.Records.Clear();
                int wait = 0;
                ZM.Host.Program.Execute(h.Host, "account zm_player2", ref wait);     // the SDK's own menu
                Assert.True(h.Host.RunUntil(() => Game.CSStart.m_uid == "zm_player2" && ChoosingServer(h), 10), Dump(h));
                Assert.Equal(Return2LoginTypes.SdkLogin, Game.CSStart.m_return2LoginType);
                Assert.True(Native("Logout"));
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Length == 0, 5));
            }
        }
    }
}
