using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;
using ZM.Services;

namespace GameTests
{
    /// <summary>Chat, friends, QQ friends' invites and vigor gifts, mail and another player's details, from the city
    /// through the host and the stand-in game server. The player's role takes over the stand-in's showcase of 月影
    /// (a private message from 青衣, 小雪's friend request, 青衣's vigor gift, two system and seven reward mails);
    /// 青衣 is a stand-in player who is online elsewhere, accepts friends at once and answers private messages.</summary>
    public class SocialTests
    {
        const ulong RoleId = 281474976710657, YueYing = 281474976710658, QingYi = 281474976710659, XiaoXue = 281474976710660;
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";
        const string Chat = Panels + "chat_private/";

        static string Logged(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }
        static string Label(Harness h, string path) { return h.Host.Find(path).GetComponent<UILabel>().text; }
        static bool Active(Harness h, string path) { GameObject go = h.Host.Find(path); return go != null && go.activeInHierarchy; }
        static GameSession Session(Harness h) { return h.GameServer.Sessions.Last(); }
        static int Sent(Harness h, ZM_CPID id) { return Session(h).Requests.Count(r => r == id); }
        static string Dynamic(DynamicTextType t, params string[] args) { return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(t, args); }
        static string Tips(TipsTextType t) { return Singleton<LanguageWrapper>.Instance.ChangeTipsText(t); }
        static bool Friend(string name) { return Game.PlayerData.GetFriendPanel().FriendIndex(name) >= 0; }
        static Transform Children(Harness h, string path) { return h.Host.Find(path).transform; }

        static void NoExceptions(Harness h)
        {
            lock (h.Log) Assert.DoesNotContain(h.Log, l => l.StartsWith("[Exception]"));
        }

        /// <summary>In the city with the showcase's social state (and the friend function open).</summary>
        static Harness InCity(Action<GameState, Role> more = null)
        {
            return CityTests.InCity((s, r) =>
            {
                r.Social = s.FindRole(YueYing).Social;
                r.City.MainTaskProgress = 1;
                if (more != null) more(s, r);
            });
        }

        /// <summary>The text of the chat box at the index of the private chat's list.</summary>
        static string Line(Harness h, int index, string part = "Content")
        {
            return Children(h, Chat + "ChatView/ListRoot").GetChild(index).Find(part).GetComponent<UILabel>().text;
        }

        /// <summary>The first chat box of the private chat's list.</summary>
        const string FirstLine = Chat + "ChatView/ListRoot/ChatBoxPrivate(Clone)/Content";

        /// <summary>1. The message waiting at login marks the chat button; the private chat lists it and its sender as
        /// a recent contact whose online state it asks for; an empty message is not sent; one sent shows with the
        /// answer it gets.</summary>
        [Fact]
        public void PrivateChatListsRecentContactsSendsAndReceives()
        {
            using (Harness h = InCity())
            {
                Assert.True(h.Host.Find(Hud + "BottomLeftH/BtnChat/NewPrivateChat").activeSelf);
                Assert.True(h.Host.Click(Hud + "BottomLeftH/BtnChat"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.ChatManager.RecentPrivatePlayers[0].m_u16CareerID == 1, 5), Logged(h));
                Assert.Equal(1, Sent(h, ZM_CPID.ZM_CID_CHECK_ROLE));
                Transform recent = Children(h, Chat + "RecentView/RecentListRoot").GetChild(0);
                Assert.Equal("青衣", recent.Find("Container/Name").GetComponent<UILabel>().text);
                Assert.Equal("module_createrole_head_2_b", recent.Find("Container/Avatar").GetComponent<UISprite>().spriteName);   // online
                Assert.Equal("青衣: 在吗? 一起去打食人魔首领吧", Line(h, 0));
                Assert.Equal(Dynamic(DynamicTextType.ChatDataManager_private_chat), Line(h, 0, "Channel"));
                Assert.Contains("小雪", Line(h, 1));     // the friend request's notice
                Assert.False(h.Host.Find(Chat + "InputBox/BtnPrompt").activeSelf);
                Assert.False(h.Host.Find(Hud + "BottomLeftH/BtnChat/NewPrivateChat").activeSelf);

                // nothing typed: a warning, nothing sent
                Assert.True(h.Host.Click(Chat + "InputBox/BtnSend"));
                Assert.Equal(Tips(TipsTextType.input_chat_content), Label(h, "PromptUIRoot/WarningPanel/Text"));
                Assert.Equal(0, Sent(h, ZM_CPID.ZM_CID_MESSAGE));

                // the game allows a line every 5 s from its start
                h.Host.RunUntil(() => Time.time > 5, 5);
                h.Host.Type(Chat + "InputBox/Input", "好的, 马上来");
                Assert.True(h.Host.Click(Chat + "InputBox/BtnSend"));
                Assert.True(h.Host.RunUntil(() => Children(h, Chat + "ChatView/ListRoot").childCount == 4, 5), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.ChatDataManager_you_talk_to, "青衣", "好的, 马上来"), Line(h, 2));
                Assert.Equal("青衣: 你好, 我在主城等你!", Line(h, 3));
                Assert.Equal("", h.Host.Find(Chat + "InputBox/Input").GetComponent<UIInput>().value);
                Assert.True(h.Host.Click(Chat + "BtnClose"));
                Assert.True(Active(h, Hud + "BottomLeftH/BtnChat"));
                NoExceptions(h);
            }
        }

        /// <summary>2. A chat line's menu: add the speaker as a friend, then delete him (after the confirmation), chat
        /// with him privately, view his details.</summary>
        [Fact]
        public void TheChatLineMenuAddsAndDeletesAFriendChatsAndShowsThePlayer()
        {
            using (Harness h = InCity())
            {
                Assert.True(h.Host.Click(Hud + "BottomLeftH/BtnChat"));
                string menu = FirstLine + "/Menu/";
                Assert.True(h.Host.Click(FirstLine));
                Assert.Equal(Dynamic(DynamicTextType.ChatPrivateChannelPanel_add_friend), Label(h, menu + "Item2"));
                Assert.True(h.Host.Click(menu + "Item2"));
                Assert.True(h.Host.RunUntil(() => Friend("青衣"), 5), Logged(h));
                Assert.False(Active(h, menu));

                Assert.True(h.Host.Click(FirstLine));
                Assert.Equal(Dynamic(DynamicTextType.ChatPrivateChannelPanel_delete_friend), Label(h, menu + "Item2"));
                Assert.True(h.Host.Click(menu + "Item2"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => !Friend("青衣"), 5), Logged(h));
                Assert.DoesNotContain(RoleId, h.GameServer.State.FindRole(QingYi).Social.Friends);

                Assert.True(h.Host.Click(FirstLine));
                Assert.True(h.Host.Click(menu + "Item1"));
                Assert.Equal("chat_private", PanelStack.Instance.GetCurrentNode().PanelName);
                Assert.Equal(Dynamic(DynamicTextType.ChatDataManager_you_talk_to, "【青衣】", ""), h.Host.Find(Chat + "InputBox/Input").GetComponent<UIInput>().defaultText);

                Assert.True(h.Host.Click(FirstLine));
                Assert.True(h.Host.Click(menu + "Item0"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "player_detail"), 5), Logged(h));
                Assert.Equal("青衣", Label(h, Panels + "player_detail/Info/Name"));
                NoExceptions(h);
            }
        }

        /// <summary>3. The guild's mini chat of the battle HUD, in its own view in the city (BattleUI creates it only in a
        /// guild fight, which the campaign's levels are not): it opens, sends to the guild and shows the line.</summary>
        [Fact]
        public void TheGuildMiniChatSendsToTheGuildAndShowsTheLine()
        {
            using (Harness h = InCity((s, r) => s.Guilds.Add(new GuildData { Name = "剑阁", Members = { new GuildMemberData { Name = r.Name, Position = 0 } } })))
            {
                // as BattleUI.CreateMiniChatPanel does
                GameObject mini = (GameObject)UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Chat/", "MiniChatPanel"));
                mini.transform.parent = h.Host.Find("UIRoot/UICamera").transform;
                mini.GetComponent<MiniChatPanel>().Init(ChatChannelType.Guild);
                string panel = "UIRoot/UICamera/MiniChatPanel(Clone)/";
                Assert.Equal("", Label(h, panel + "MainText"));
                Assert.False(Active(h, panel + "InputBox"));

                h.Host.RunUntil(() => Time.time > 5, 5);
                Assert.True(h.Host.Click(panel + "MainText"));
                h.Host.Type(panel + "InputBox/Input", "集合了");
                Assert.True(h.Host.Click(panel + "InputBox/BtnSend"));
                Assert.True(h.Host.RunUntil(() => Children(h, panel + "InputBox/ChatView/ListRoot").childCount == 1, 5), Logged(h));
                Assert.Equal("剑心: 集合了", Label(h, panel + "InputBox/ChatView/ListRoot/MiniChatBox(Clone)/Content"));
                Assert.Equal(Dynamic(DynamicTextType.ChatDataManager_guild), Label(h, panel + "InputBox/ChatView/ListRoot/MiniChatBox(Clone)/Channel"));
                Assert.Equal(Dynamic(DynamicTextType.ChatDataManager_guild) + "剑心: 集合了", Label(h, panel + "MainText"));
                mini.GetComponent<MiniChatPanel>().Remove();
                NoExceptions(h);
            }
        }

        /// <summary>4. Friend requests in the friend panel: accept one (a friend now), refuse one, switch auto-accept on.</summary>
        [Fact]
        public void FriendRequestsAreAcceptedRefusedAndAutoAcceptedWhenSwitchedOn()
        {
            using (Harness h = InCity((s, r) => r.Social.Requests.Add(QingYi)))
            {
                Assert.True(h.Host.Click(Hud + "BottomRightH/Buttons/FunctionButton3"));
                string list = Panels + "friend/List/ListRoot/";
                Assert.True(Active(h, list + "ItemFriendValidate1"));
                Assert.Equal("小雪", Label(h, list + "ItemFriendValidate0/Name"));
                Assert.Equal("青衣", Label(h, list + "ItemFriendValidate1/Name"));

                Assert.True(h.Host.Click(list + "ItemFriendValidate0/BtnAgree"));
                Assert.True(h.Host.RunUntil(() => Friend("小雪") && Children(h, list).childCount == 1, 5), Logged(h));
                Assert.Equal("好友数量:[ffff00]1/50", Label(h, Panels + "friend/FriendNum"));
                Assert.Contains(RoleId, h.GameServer.State.FindRole(XiaoXue).Social.Friends);

                Assert.True(h.Host.Click(list + "ItemFriendValidate0/BtnRefuse"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GetFriendRequestPanel().m_i32Num == 0 && Children(h, list).childCount == 0, 5), Logged(h));
                Assert.False(Friend("青衣"));
                Assert.Empty(h.GameServer.State.FindRole(RoleId).Social.Requests);

                Assert.False(Game.PlayerData.GetFriendPanel().m_blAutoAccept);
                Assert.True(h.Host.Click(Panels + "friend/AutoValidate"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GetFriendPanel().m_blAutoAccept, 5), Logged(h));
                Assert.True(h.GameServer.State.FindRole(RoleId).Social.AutoAccept);
                NoExceptions(h);
            }
        }

        /// <summary>5. Signed in with QQ: the platform friends who play (the MSDK's game friends, their roles asked of the
        /// server) get vigor; the invite goes out as an MSDK share and is counted by the server; a friend's gift is
        /// taken.</summary>
        [Fact]
        public void QQFriendsAreInvitedGivenVigorAndTheirGiftsTaken()
        {
            Harness h = new Harness(new Dictionary<string, string> { { "account", "zm-dev" } },
                c => c.Replace("\"channel\": \"develop\"", "\"channel\": \"msdk\""));
            using (h)
            {
                UI.Clear();
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/SdkLoginButtons/QQLogin"), 30), Logged(h));
                Assert.True(h.Host.Click("UIRoot/SdkLoginButtons/QQLogin"));
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/LoginPanel/LoginButton") && Label(h, "UIRoot/LoginPanel/ChooseServerButton/ServerLastChoose") != "", 10), Logged(h));
                Assert.True(h.Host.Click("UIRoot/LoginPanel/LoginButton"));
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/PanelRoleList/RoleList/ListRoot/0"), 10), Logged(h));
                h.GameServer.State.FindRole(RoleId).Social.GiftsFrom.Add(QingYi);
                h.GameServer.State.FindRole(RoleId).City.MainTaskProgress = 1;
                Assert.True(h.Host.Click("UIRoot/PanelRoleList/RoleOperate/EnterGame"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null, 15), Logged(h));

                // the friend form's QQ tab asks the MSDK for the platform friends who play, and the server for their roles
                Assert.True(h.Host.RunUntil(() => Active(h, Hud + "BottomRightH/Buttons/FunctionButton3"), 5), Logged(h));
                Assert.True(h.Host.Click(Hud + "BottomRightH/Buttons/FunctionButton3"));
                h.Host.RunFrames(1);
                Assert.True(h.Host.Click(Panels + "friend/Tabs/TabQQInvite"));
                string invite = Panels + "qq_invite_friend/";
                Assert.True(h.Host.RunUntil(() => Active(h, invite + "List/ListRoot/0"), 5), Logged(h));
                Assert.Equal("青衣", Label(h, invite + "List/ListRoot/0/PlayerName"));
                Assert.Equal("zm-friend", Label(h, invite + "List/ListRoot/0/QQ/NickName"));
                Assert.True(h.Host.Click(invite + "List/ListRoot/0/GiveBtn"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.Id2VigorDonation.ContainsKey(QingYi), 5), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.have_donation), Label(h, invite + "List/ListRoot/0/GiveBtn/Label"));
                Assert.Contains(RoleId, h.GameServer.State.FindRole(QingYi).Social.GiftsFrom);

                Assert.True(h.Host.Click(invite + "BtnInvite"));
                Assert.True(h.Host.RunUntil(() => h.GameServer.State.FindRole(RoleId).Social.Shares.Count == 1, 5), Logged(h));
                lock (Activity.Records) Assert.Contains(Activity.Records, r => r.StartsWith("QQThumbShare") && r.Contains("MSDKCallback.OnShareNotify"));

                string gifts = Panels + "vigor_gift/";
                Assert.True(h.Host.Click(invite + "Tabs/TabVigorGift"));
                Assert.Equal("10", Label(h, gifts + "GiftCount/Count"));
                Assert.Equal("青衣", Label(h, gifts + "List/ListRoot/0/PlayerName"));
                int vigor = Game.PlayerData.m_i32Vigor;
                Assert.True(h.Host.Click(gifts + "List/ListRoot/0/GetAwardBtn"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32Vigor == vigor + 6 && Label(h, gifts + "GiftCount/Count") == "9", 5), Logged(h));
                Assert.Equal(0, Children(h, gifts + "List/ListRoot").childCount);
                Assert.True(h.Host.Click(gifts + "Tabs/BtnClose"));
                Assert.True(Active(h, Hud + "BottomRightH"));
                NoExceptions(h);
            }
        }

        /// <summary>6. Mail: the system list, a mail read; the reward list pages in the rest at its end; reading a reward
        /// mail shows and hands over its attachments.</summary>
        [Fact]
        public void MailListsPageInAndReadingARewardMailHandsOverItsAttachments()
        {
            using (Harness h = InCity())
            {
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton8"));
                string list = Panels + "email/List/ListRoot";
                Assert.Equal(new[] { "系统公告", "维护通知" }, Children(h, list).Cast<Transform>().Select(t => t.Find("Title").GetComponent<UILabel>().text));
                Assert.True(h.Host.Click(list + "/EmailItem(Clone)"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null, 5), Logged(h));
                Assert.Equal("系统公告", Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.Equal(Dynamic(DynamicTextType.email_had_read), Label(h, list + "/EmailItem(Clone)/ReadState"));
                UnityEngine.Object.Destroy(h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)"));

                // the reward list, the form's other tab (it replaces the system list): the first page of 5, the rest
                // asked for once its last one is made
                Assert.True(h.Host.Click(Panels + "email/Tabs/TabReward"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.mEmailListReward.mEmailList.Count == 7, 5), Logged(h));
                Assert.Equal(1, Sent(h, ZM_CPID.ZM_CID_MAIL_GET));
                Assert.False(Game.PlayerData.mEmailListReward.mHasMoreMail);
                h.Host.RunFrames(2);
                list = Panels + "email_reward/List/ListRoot";
                Assert.Equal(6, Children(h, list).childCount);
                Assert.Equal("开服礼包", Label(h, list + "/EmailItem(Clone)/Title"));

                uint money = Game.PlayerData.m_u32Money;
                int rmb = Game.PlayerData.m_i32RMB;
                Assert.True(h.Host.Click(list + "/EmailItem(Clone)"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null, 5), Logged(h));
                Assert.Equal("开服礼包", Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.Equal(1, Children(h, "PromptUIRoot/RewardPopupPanel(Clone)/Container/ListRoot1").childCount);    // the ore
                Assert.Equal(money + 5000, Game.PlayerData.m_u32Money);
                Assert.Equal(rmb + 50, Game.PlayerData.m_i32RMB);
                Assert.Equal(2, Game.PlayerData.m_kEquipMaterialCounts[30005]);

                // read again: nothing more is given
                Assert.True(h.Host.Click(list + "/EmailItem(Clone)"));
                h.Host.RunFrames(5);
                Assert.Equal(money + 5000, h.GameServer.State.FindRole(RoleId).Money);
                Assert.True(h.Host.Click(list.Replace("List/ListRoot", "Tabs/BtnClose")));
                Assert.True(Active(h, Hud + "BottomRightV"));
                NoExceptions(h);
            }
        }

        /// <summary>7. Another player's details (as the friend and guild bars ask for them): name, level, guild; not a
        /// friend yet, so the add button, which makes him one and closes the panel. An unknown name opens nothing.</summary>
        [Fact]
        public void PlayerDetailShowsAnotherPlayerAndAddsHimAsFriend()
        {
            using (Harness h = InCity())
            {
                Game.NetworkRequest.RequestPlayerDetailInfo("无名氏");
                h.Host.RunFrames(10);
                Assert.Null(h.Host.Find(Panels + "player_detail"));

                Game.NetworkRequest.RequestPlayerDetailInfo("青衣");
                string detail = Panels + "player_detail/";
                Assert.True(h.Host.RunUntil(() => Active(h, detail), 5), Logged(h));
                Assert.Equal("青衣", Label(h, detail + "Info/Name"));
                Assert.Equal(Dynamic(DynamicTextType.level, "[ffff00]15"), Label(h, detail + "Info/Level"));
                Assert.Contains(h.GameServer.State.Guilds.First(g => g.Members.Any(m => m.Name == "青衣")).Name, Label(h, detail + "Info/Guild"));
                Assert.NotEqual(Dynamic(DynamicTextType.combat_power, "[ffff00]0"), Label(h, detail + "Info/CombatPower"));   // his battle attributes came
                Assert.False(Active(h, detail + "Detail/Container"));

                Assert.True(h.Host.Click(detail + "BtnAddFriend"));
                Assert.True(h.Host.RunUntil(() => Friend("青衣"), 5), Logged(h));
                Assert.False(Active(h, detail));
                NoExceptions(h);
            }
        }
    }
}
