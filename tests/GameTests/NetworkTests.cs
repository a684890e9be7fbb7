using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The client's network code (cs_start, cs_network, NetworkRequest, the handlers, the reconnect
    /// handler, the "reconnect" scene) against the stand-in game server over loopback, the host loop running.</summary>
    public class NetworkTests
    {
        /// <summary>An account the stand-in holds (stubs/GameServer/data/game.json) and its first role.</summary>
        const string Account = "zm-dev";
        const ulong RoleId = 281474976710657;

        /// <summary>The program at the Login scene with a player session and the prompt layer, as the login
        /// procedures leave it before connecting; short network timeouts in the shipped config.</summary>
        static Harness AtLogin(string device = "pc", int requestTimeoutMs = 15000)
        {
            Harness h = new Harness(editConfig: c =>
            {
                c = Regex.Replace(c, "\"request_timeout_ms\": \\d+", "\"request_timeout_ms\": " + requestTimeoutMs);
                c = Regex.Replace(c, "\"network_retry_interval_ms\": \\d+", "\"network_retry_interval_ms\": 0");
                c = Regex.Replace(c, "\"connect_timeout_ms\": \\d+", "\"connect_timeout_ms\": 2000");
                return c.Replace("\"device\": \"pc\"", "\"device\": \"" + device + "\"");
            });
            h.Host.Start();
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 30), Logged(h));
            Game.CSStart.InitPlayer();
            Game.CSStart.m_uid = Account;
            UI.CreatePromptUIRoot();
            return h;
        }

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        /// <summary>Chooses the stand-in's zone (address as the server list gives it) and connects.</summary>
        static void Connect(Harness h)
        {
            Game.CSStart.m_serverId = 1;
            Game.CSStart.m_serverIp = config.server_ip;
            Game.CSStart.m_serverPort = h.GameServer.Port;
            cs_network.ConnectResult? result = null;
            Game.CSStart.Connect2GameServer(r => result = r);
            Assert.True(h.Host.RunUntil(() => result != null, 10));
            Assert.Equal(cs_network.ConnectResult.Success, result);
        }

        /// <summary>The server side of the newest connection.</summary>
        static GameSession Session(Harness h)
        {
            Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Length > 0, 5));
            return h.GameServer.Sessions.Last();
        }

        /// <summary>Account login as the develop channel does it (and the reconnect scene).</summary>
        static void LogIn(Harness h)
        {
            int succ = 0;
            EventWrapper.Register(GameEvent.AuthSessionSucc, () => succ++);
            Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
            Assert.True(h.Host.RunUntil(() => succ == 1, 10), Logged(h));
        }

        static GameObject Popup(Harness h)
        {
            return h.Host.Find("PromptUIRoot/PopupPanel");
        }

        static PacketWriter RoleList(params string[] names)
        {
            return new PacketWriter(ZM_SPID.ZM_SID_MY_ROLES).U8((uint)names.Length).U32(0)
                .Each(names, (w, n) => w.Str(n).U16(0).U16(1).U64(1).Str("").Str("").Str(""));
        }

        [Fact]
        public void ConnectReachesTheStandInAndAnUnreachablePortEndsInTheRetryPopup()
        {
            using (Harness h = AtLogin())
            {
                Connect(h);
                Assert.Single(h.GameServer.Sessions);

                // the role list's handler: on a drop it reconnects first (3 tries), then offers to retry
                int reconnected = 0;
                Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(() => true, () => reconnected++, () => { },
                    "retry", "back", "lost", "connection lost", "timeout", "no answer", 3, cs_reconnect_handler.Modes.ConnectFirst);
                int port = h.GameServer.Port;
                h.GameServer.Stop();
                Assert.True(h.Host.RunUntil(() => Popup(h) != null, 20), Logged(h));
                // shown by the connect callback's failure path, after its tries
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3),
                    h.Host.Find("PromptUIRoot/PopupPanel/Title").GetComponent<UILabel>().text);
                Assert.Equal(0, reconnected);

                // the server is back: the popup's retry button connects
                h.GameServer.Start(port);
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => reconnected == 1, 10), Logged(h));
                Assert.Single(h.GameServer.Sessions);
            }
        }

        [Fact]
        public void SessionAuthenticationSucceedsWithAnswerZeroAndAnswerThreeReloadsStart()
        {
            using (Harness h = AtLogin("android"))
            {
                Connect(h);
                int succ = 0;
                EventWrapper.Register(GameEvent.AuthSessionSucc, () => succ++);
                Game.CSStart.m_authSessionUTC = 1420070400;
                // a session no auth page handed out is refused; the auth page's sign is taken
                Game.CSStart.m_authSessionSign = "c0ffee";
                Game.NetworkRequest.RequestLogin2();
                Assert.True(h.Host.RunUntil(() => h.Logged("<- ZM_SID_AUTH_SESSION2"), 10), Logged(h));
                h.Host.RunFrames(5);
                Assert.Equal(0, succ);
                Assert.Null(Session(h).Account);
                Game.CSStart.m_authSessionSign = h.Server.Login.Sign(Account, 1420070400, 1);
                Game.NetworkRequest.RequestLogin2();
                Assert.True(h.Host.RunUntil(() => succ == 1, 10), Logged(h));
                GameSession s = Session(h);
                Assert.Equal(Account, s.Account.Uid);
                Assert.Equal(config.version, s.Version);
                Assert.Equal("1420070400", s.SessionUtc);
                Assert.Equal(Game.CSStart.m_authSessionSign, s.Sign);
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, s.DeviceId);
                Assert.Equal(1, s.ServerId);
                Assert.Equal(1, s.Platform);  // Android

                // a server that wants a newer client: the alert's update button starts over
                h.GameServer.State.MinVersion = "9.0";
                Game.NetworkRequest.RequestLogin2();
                Assert.True(h.Host.RunUntil(() => ZM.Services.Device.Alert != null, 10), Logged(h));
                Assert.Equal(1, succ);
                Assert.True(ZM.Services.Device.AnswerAlert(true));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Start", 10), Logged(h));
            }
        }

        [Fact]
        public void TheRoleListHoldsTheAccountsRoles()
        {
            using (Harness h = AtLogin())
            {
                Connect(h);
                LogIn(h);
                int updates = 0;
                EventWrapper.Register(GameEvent.RoleListUpdate, () => updates++);
                Game.NetworkRequest.RequestRoleList();
                Assert.True(h.Host.RunUntil(() => updates == 1, 10), Logged(h));
                cs_packet_role_list list = Game.PlayerData.m_RoleList;
                Assert.Equal(new[] { "剑心", "月影" }, list.m_pRoleList.Select(r => r.m_pszName));
                Assert.Equal(RoleId, list.m_pRoleList[0].m_u64RoleID);
                Assert.Equal(12, list.m_pRoleList[0].m_i32RoleLevel);
                Assert.Equal(1u, list.m_pRoleList[1].m_u32Career);
                Assert.Equal(1420070400, Game.CSStart.roleEnumTime);
            }
        }

        [Fact]
        public void AnUnansweredRequestTimesOutIntoTheReconnectHandlersPopup()
        {
            using (Harness h = AtLogin(requestTimeoutMs: 500))
            {
                Connect(h);
                LogIn(h);
                Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);
                h.GameServer.Unanswered.Add(ZM_CPID.ZM_CID_REQUEST_ROLES);
                Game.NetworkRequest.RequestRoleList();
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/WaitServerData(Clone)") != null, 5));
                float sent = Time.time;
                Assert.True(h.Host.RunUntil(() => Popup(h) != null, 10), Logged(h));
                Assert.InRange(Time.time - sent, 0.5f, 0.7f);
                // the default handler gives the connection up and offers to reconnect
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5),
                    h.Host.Find("PromptUIRoot/PopupPanel/Title").GetComponent<UILabel>().text);
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Length == 0, 5));
            }
        }

        [Fact]
        public void AKickReachesConnectKickedAndTheReconnectHandler()
        {
            using (Harness h = AtLogin())
            {
                Connect(h);
                LogIn(h);
                Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);
                cs_disconnet kicked = null;
                EventWrapper.Register<cs_disconnet>(GameEvent.ConnectKicked, d => kicked = d);
                Session(h).Kick(2, 7);
                Assert.True(h.Host.RunUntil(() => kicked != null, 10), Logged(h));
                Assert.Equal(2, kicked.m_i32Code);
                Assert.Equal(7, kicked.m_i32Param);
                Assert.True(h.Host.RunUntil(() => Popup(h) != null, 10), Logged(h));
            }
        }

        [Fact]
        public void TheReconnectSceneLogsInAgainEntersTheGameAndReturns()
        {
            using (Harness h = AtLogin())
            {
                Connect(h);
                LogIn(h);
                Game.CSStart.m_currentRoleId = RoleId;
                Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);
                Session(h).Close();
                Assert.True(h.Host.RunUntil(() => Popup(h) != null, 10), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "reconnect", 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 10), Logged(h));
                GameSession s = Session(h);
                Assert.Equal(new[] { ZM_CPID.ZM_CID_AUTH_SESSION, ZM_CPID.ZM_CID_LOGIN2 }, s.Requests);
                Assert.Equal("剑心", Game.PlayerData.m_szRoleName);
                Assert.Equal(12, Game.PlayerData.m_MainChar.m_i32Level);
            }
        }

        [Fact]
        public void TheAntiCheatReportIsRelayedEvery90Frames()
        {
            using (Harness h = AtLogin())
            {
                // TSS runs in the msdk channel once a QQ or WeChat player has entered the world
                Assert.True(h.Host.RunUntil(() => h.Host.Find("UIRoot/DevelopLoginPanel") != null && h.Host.Find("UIRoot/DevelopLoginPanel").activeInHierarchy, 10));
                config.channel = CHANNEL_TYPES.msdk;
                Game.CSStart.m_msdkUserInfo.loginInfo = new MsdkLoginInfo { open_id = "qq-open-id" };
                Connect(h);
                Game.CSStart.m_authSessionSign = h.Server.Login.Sign(Account, Game.CSStart.m_authSessionUTC, 1);
                int entered = 0, succ = 0;
                EventWrapper.Register(GameEvent.AuthSessionSucc, () => succ++);
                EventWrapper.Register(GameEvent.ENTER_MAIN_UI, () => entered++);
                Game.NetworkRequest.RequestLogin2();
                Assert.True(h.Host.RunUntil(() => succ == 1, 10), Logged(h));
                Game.NetworkRequest.RequestEnterGame(RoleId);
                Assert.True(h.Host.RunUntil(() => entered == 1, 10), Logged(h));
                Assert.Equal(RoleId.ToString(), TssSdk.RoleId);

                GameSession s = Session(h);
                Assert.True(h.Host.RunUntil(() => TssSdk.ReportsGiven == 1, 10), Logged(h));
                int first = Time.frameCount;
                Assert.True(h.Host.RunUntil(() => s.TssReports.Count == 1, 10), Logged(h));
                Assert.Equal("tss report 1 qq-open-id " + RoleId, Encoding.UTF8.GetString(s.TssReports[0]));
                Assert.True(h.Host.RunUntil(() => TssSdk.LastAntiData != null, 10), Logged(h));
                Assert.Equal("tss ack 1 " + s.TssReports[0].Length, Encoding.UTF8.GetString(TssSdk.LastAntiData));
                Assert.True(h.Host.RunUntil(() => TssSdk.ReportsGiven == 2, 10));
                Assert.InRange(Time.frameCount - first, 90, 92);
                Assert.True(h.Host.RunUntil(() => s.TssReports.Count == 2, 10));
            }
        }

        [Fact]
        public void FramesSharingAReadAndAFrameSplitAcrossReadsAreEachDecoded()
        {
            using (Harness h = AtLogin())
            {
                Connect(h);
                GameSession s = Session(h);
                int updates = 0;
                EventWrapper.Register(GameEvent.RoleListUpdate, () => updates++);

                byte[] two = RoleList("A").ToArray().Concat(RoleList("B", "C").ToArray()).ToArray();
                s.SendRaw(two);
                Assert.True(h.Host.RunUntil(() => updates == 2, 5));
                Assert.Equal(2, Game.PlayerData.m_RoleList.m_i32RoleCount);

                // a frame in three reads: part of the header, part of the body, the rest
                byte[] one = RoleList("D").ToArray();
                s.SendRaw(one.Take(3).ToArray());
                h.Host.RunFrames(10);
                s.SendRaw(one.Skip(3).Take(6).ToArray());
                h.Host.RunFrames(10);
                Assert.Equal(2, updates);
                s.SendRaw(one.Skip(9).ToArray());
                Assert.True(h.Host.RunUntil(() => updates == 3, 5));
                Assert.Equal("D", Game.PlayerData.m_RoleList.m_pRoleList[0].m_pszName);

                // a frame of only its header, last in its read
                cs_packet_char_equip_set before = Game.PlayerData.m_MainChar.m_EquipSet;
                s.Send(new PacketWriter(ZM_SPID.ZM_SID_PACKET_CHAR_EQUIP_SET));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_EquipSet != before, 5));
            }
        }

        [Fact]
        public void ADecoderReadingPastItsFramesSizeDropsTheConnection()
        {
            using (Harness h = AtLogin())
            {
                Connect(h);
                Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);
                GameSession s = Session(h);
                byte[] frame = RoleList("A").ToArray();
                frame[0] -= 3;  // the size leaves out the last three bytes the decoder reads
                s.SendRaw(frame);
                Assert.True(h.Host.RunUntil(() => Popup(h) != null, 10), Logged(h));
                Assert.True(h.Logged("DecodePacket failed, i32Pos != m_i32Pos, packet id:" + (int)ZM_SPID.ZM_SID_MY_ROLES));
                Assert.True(h.Host.RunUntil(() => !s.Connected, 5));
            }
        }
    }
}
