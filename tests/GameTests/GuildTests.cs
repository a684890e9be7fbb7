using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The guild panels (GuildList, GuildSearch, GuildInfo, GuildJoin, GuildMember, GuildSpellPanel,
    /// GuildLevelGiftPanel and their list items) from the city's guild button, against the stand-in's guilds
    /// (ZM_CID_UNION_OPERATE, the level gift through GET_REWARD).</summary>
    public class GuildTests
    {
        const ulong RoleId = 281474976710657;
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";
        const string GuildButton = Hud + "BottomRightH/Buttons/FunctionButton15";
        const string Popup = "PromptUIRoot/PopupPanel";

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        static void NoExceptions(Harness h)
        {
            lock (h.Log)
            {
                string[] bad = h.Log.Where(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")).ToArray();
                Assert.True(bad.Length == 0, string.Join("\n", bad));
            }
        }

        static string Label(Harness h, string path)
        {
            return h.Host.Find(path).GetComponent<UILabel>().text;
        }

        static bool Active(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            return go != null && go.activeInHierarchy;
        }

        static string Popups(PopupPanelTextType text)
        {
            return Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(text);
        }

        /// <summary>The city with 剑心 where the guild button shows (main task progress 8), the server prepared first.</summary>
        static Harness InCity(Action<GameState, Role> prepare)
        {
            return CityTests.InCity((s, r) => { r.City.MainTaskProgress = 8; prepare(s, r); });
        }

        /// <summary>A guild 剑阁 with 剑心 at that position and the others given.</summary>
        static GuildData Guild(GameState s, int position, int level, params string[] others)
        {
            GuildData g = new GuildData { Name = "剑阁", Level = level };
            g.Members.Add(new GuildMemberData { Name = "剑心", Position = position });
            foreach (string o in others) g.Members.Add(new GuildMemberData { Name = o, Level = 10, Power = 1000 });
            s.Guilds.Add(g);
            return g;
        }

        static GuildData StateGuild(Harness h, string name)
        {
            return h.GameServer.State.Guilds.FirstOrDefault(g => g.Name == name);
        }

        /// <summary>What the server tells when the role's VIP level or guild changes (ROLE_BASEATTR).</summary>
        static void BaseAttr(Harness h, int vip, string guild)
        {
            GameSession s = h.GameServer.Sessions.Last();
            s.Send(new PacketWriter(ZM_SPID.ZM_SID_ROLE_BASEATTR).Str("剑心").U64(RoleId).U16(0).U32(0).I32(vip).U32(0)
                .U32(s.Id).I32(0).Str(guild).U16(3).I32(0));
            Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32VipLevel == vip && (Game.PlayerData.m_csUnionName ?? "") == guild, 5));
        }

        /// <summary>Sends a click to the object, as the host's click does.</summary>
        static void Click(GameObject go)
        {
            Assert.True(go.activeInHierarchy);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Presses the left (confirm) button of the popup, then lets it go.</summary>
        static void Confirm(Harness h, string button = "BtnLeft")
        {
            Assert.True(h.Host.Click(Popup + "/" + button));
            h.Host.RunFrames(1);
        }

        /// <summary>Opens the guild from the city and a tab of its tab bar.</summary>
        static void OpenTab(Harness h, string tab, string panel)
        {
            Assert.True(h.Host.Click(GuildButton));
            Assert.True(h.Host.RunUntil(() => Active(h, Panels + "guild_info/Info/Name") && Label(h, Panels + "guild_info/Info/Name") != "", 5), Logged(h));
            Assert.True(h.Host.Click(Panels + "guild_info/Tabs/" + tab));
            h.Host.RunFrames(2);
            Assert.True(Active(h, Panels + panel), Logged(h));
        }

        [Fact]
        public void TheListPagesInAsItScrollsAndCreatingNeedsTheVipLevelTheIngotsAndAName()
        {
            using (Harness h = InCity((s, r) => r.City.ChargeBackRmb = 200))     // VIP 0, 30 ingots
            {
                string list = Panels + "guild_list/";
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.RunUntil(() => Active(h, list + "List/ListRoot/UnionListBar7"), 5), Logged(h));
                Assert.Equal("龙腾四海", Label(h, list + "List/ListRoot/UnionListBar0/Name"));
                Assert.Equal(8, h.Host.Find(list + "List/ListRoot").transform.childCount);   // the cells of two views
                Assert.Equal(20, Game.PlayerData.m_UnionList.m_kGuildList.Count);

                // scrolling to the end of the first page asks for the next one
                Assert.True(h.Host.Drag(list + "List", 0, 1500));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_UnionList.m_kGuildList.Count == 23, 5), Logged(h));
                Assert.True(h.Host.Drag(list + "List", 0, 500));
                Assert.True(h.Host.RunUntil(() => Active(h, list + "List/ListRoot/UnionListBar22"), 5));
                Assert.Equal("朱雀门", Label(h, list + "List/ListRoot/UnionListBar22/Name"));

                // creating: first VIP 2, then the 200 ingots
                Assert.True(h.Host.Click(list + "BtnCreate"));
                Assert.Equal(Popups(PopupPanelTextType.string_38), Label(h, Popup + "/Title"));
                Confirm(h, "BtnClose");
                h.GameServer.State.FindRole(RoleId).VipLevel = 2;
                BaseAttr(h, 2, "");
                Assert.True(h.Host.Click(list + "BtnCreate"));
                Assert.Equal(Popups(PopupPanelTextType.gold_ingot_lack), Label(h, Popup + "/Title"));
                Confirm(h, "BtnClose");
                Assert.False(Active(h, list + "CreateUnion"));

                // the rebate's 200 ingots, then the create dialog
                Assert.True(h.Host.Click(list + "Tabs/BtnClose"));
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton111"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 230, 5), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1"));
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.Click(list + "BtnCreate"));
                Assert.True(Active(h, list + "CreateUnion"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.create_guild_cost, "200"), Label(h, list + "CreateUnion/Cost"));

                // an empty name is refused without asking the server
                Assert.True(h.Host.Click(list + "CreateUnion/BtnOk"));
                Assert.Equal(30, Game.PlayerData.m_UnionOperate.m_u32CommandId);
                Assert.True(h.Host.Type(list + "CreateUnion/Input", "剑阁"));
                Assert.True(h.Host.Click(list + "CreateUnion/BtnOk"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "guild/Info/Name") && Label(h, Panels + "guild/Info/Name") == "剑阁", 5), Logged(h));
                Assert.Equal(30, Game.PlayerData.m_i32RMB);
                Assert.Equal(0, Game.PlayerData.m_i16UnionPosition);
                Assert.Equal("剑心", StateGuild(h, "剑阁").Members.Single().Name);
                Assert.Equal(24, h.GameServer.State.Guilds.Count);
                NoExceptions(h);
            }

            // every guild recruits: the filter's first page is as long as the whole list's, and it still shows
            using (Harness h = InCity((s, r) => s.Guilds.ForEach(g => g.AutoAdd = true)))
            {
                string list = Panels + "guild_list/";
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.RunUntil(() => Active(h, list + "List/ListRoot/UnionListBar7"), 5), Logged(h));
                Assert.True(h.Host.Click(list + "BtnFilter"));
                Assert.True(h.Host.RunUntil(() => Active(h, list + "BtnFilter/Mask") && Active(h, list + "List/ListRoot/UnionListBar7"), 5), Logged(h));
                NoExceptions(h);
            }
        }

        [Fact]
        public void ASearchFindsAGuildToApplyToAndTheApplicationIsTakenBackOrAnOpenGuildJoinedAtOnce()
        {
            using (Harness h = InCity((s, r) => { }))
            {
                string search = Panels + "guild_search/", bar = search + "Result/ListRoot/UnionListBar0/";
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "guild_list/List/ListRoot/UnionListBar0"), 5), Logged(h));
                Assert.True(h.Host.Click(Panels + "guild_list/Tabs/TabSearch"));
                h.Host.RunFrames(2);
                Assert.True(Active(h, search + "BtnFind"));
                Assert.Null(h.Host.Find(Panels + "guild_list"));    // the tab it left is gone

                Assert.True(h.Host.Type(search + "Find/Input", "星辰"));
                Assert.True(h.Host.Click(search + "BtnFind"));
                Assert.True(h.Host.RunUntil(() => Active(h, bar + "Name") && Label(h, bar + "Name") == "星辰阁", 5), Logged(h));
                Assert.Equal("星河", Label(h, bar + "Leader"));
                Assert.True(Active(h, bar + "BtnApply"));

                // 星辰阁 lets its officers choose: the application waits, and can be taken back
                Assert.True(h.Host.Click(bar + "BtnApply"));
                Assert.True(h.Host.RunUntil(() => Active(h, bar + "BtnRevoke"), 5), Logged(h));
                Assert.Contains(StateGuild(h, "星辰阁").Applicants, a => a.Name == "剑心");
                Assert.True(h.Host.Click(bar + "BtnRevoke"));
                Assert.True(h.Host.RunUntil(() => Active(h, bar + "BtnApply"), 5), Logged(h));
                Assert.DoesNotContain(StateGuild(h, "星辰阁").Applicants, a => a.Name == "剑心");

                // 龙腾四海 takes whoever asks
                Assert.True(h.Host.Type(search + "Find/Input", "龙腾"));
                Assert.True(h.Host.Click(search + "BtnFind"));
                Assert.True(h.Host.RunUntil(() => Active(h, bar + "Name") && Label(h, bar + "Name") == "龙腾四海", 5), Logged(h));
                Assert.True(h.Host.Click(bar + "BtnAdd"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "guild/Info/Name") && Label(h, Panels + "guild/Info/Name") == "龙腾四海", 5), Logged(h));
                Assert.Equal("龙腾四海", Game.PlayerData.m_csUnionName);
                Assert.Equal(3, StateGuild(h, "龙腾四海").Members.Single(m => m.Name == "剑心").Position);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheInfoPanelEditsTheNoticeDonatesMedalsOrIngotsFromItsVipLevelDissolvesAndLeaves()
        {
            using (Harness h = InCity((s, r) => { Guild(s, 0, 1, "铁柱"); r.Guild.Medals = 5; r.Rmb = 100; }))
            {
                string info = Panels + "guild_info/";
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.RunUntil(() => Active(h, info + "Info/Name") && Label(h, info + "Info/Name") == "剑阁", 5), Logged(h));
                Assert.True(Active(h, info + "Buttons/BtnDissolve"));
                Assert.False(Active(h, info + "Buttons/BtnLeave"));

                Assert.True(h.Host.Type(info + "Notice/Input", "明晚攻城"));
                Assert.True(h.Host.Click(info + "Notice/BtnChange"));
                Assert.True(h.Host.RunUntil(() => StateGuild(h, "剑阁").Notice == "明晚攻城", 5), Logged(h));

                // medals first: 5 medals, 10 guild experience and 5 spell points each
                Assert.True(h.Host.Click(info + "Buttons/BtnDonate"));
                Assert.Equal(Popups(PopupPanelTextType.guild_donate), Label(h, Popup + "/Title"));
                Confirm(h);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32GuildMedal == 0 && Game.PlayerData.m_i32GuildSpellPoint == 25, 5), Logged(h));
                Assert.True(h.Host.RunUntil(() => Label(h, info + "Info/Progress").Contains("50/1000"), 5));

                // then ingots, from VIP 3
                Assert.True(h.Host.Click(info + "Buttons/BtnDonate"));
                Assert.Equal(Popups(PopupPanelTextType.Popup_Guild_Medal_Lack_Title), Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/BtnClose"));
                h.GameServer.State.FindRole(RoleId).VipLevel = 3;
                BaseAttr(h, 3, "剑阁");
                Assert.True(h.Host.Click(info + "Buttons/BtnDonate"));
                Confirm(h);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 80 && Game.PlayerData.m_i32GuildSpellPoint == 75, 5), Logged(h));
                Assert.Equal(150, StateGuild(h, "剑阁").Exp);

                // the president dissolves the guild after the popup
                Assert.True(h.Host.Click(info + "Buttons/BtnDissolve"));
                Confirm(h);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_csUnionName == null && !Active(h, info + "Info"), 5), Logged(h));
                Assert.Null(StateGuild(h, "剑阁"));

                // a member leaves after the popup
                StateGuild(h, "星辰阁").Members.Add(new GuildMemberData { Name = "剑心" });
                BaseAttr(h, 3, "星辰阁");
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.RunUntil(() => Active(h, info + "Info/Name") && Label(h, info + "Info/Name") == "星辰阁", 5), Logged(h));
                Assert.False(Active(h, info + "Buttons/BtnDissolve"));
                Assert.False(Active(h, info + "Notice/BtnChange"));
                Assert.True(h.Host.Click(info + "Buttons/BtnLeave"));
                Confirm(h);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_csUnionName == null && !Active(h, info + "Info"), 5), Logged(h));
                Assert.DoesNotContain(StateGuild(h, "星辰阁").Members, m => m.Name == "剑心");
                // the finger was on the popups' buttons, not on the city's ground they uncover
                Assert.DoesNotContain(ZM_CPID.ZM_CID_ROLE_MOVE, h.GameServer.Sessions.Last().Requests);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheApplicantsAreAcceptedAutomaticallyApprovedRefusedOrAllRefused()
        {
            using (Harness h = InCity((s, r) =>
            {
                GuildData g = Guild(s, 0, 1);
                foreach (string n in new[] { "冷锋", "小昭", "阿飞" }) g.Applicants.Add(new GuildMemberData { Name = n, Level = 20, Power = 3000 });
            }))
            {
                string validate = Panels + "guild_validate/", bars = validate + "List/ListRoot/";
                Assert.True(h.Host.Click(GuildButton));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "guild_info/Buttons/BtnValidate"), 5), Logged(h));
                Assert.True(h.Host.Click(Panels + "guild_info/Buttons/BtnValidate"));
                Assert.True(h.Host.RunUntil(() => Active(h, bars + "2/Name"), 5), Logged(h));
                Assert.Equal("冷锋", Label(h, bars + "0/Name"));

                Assert.True(h.Host.Click(validate + "AutoValidate"));
                Assert.True(h.Host.RunUntil(() => StateGuild(h, "剑阁").AutoAdd, 5), Logged(h));

                Assert.True(h.Host.Click(bars + "0/BtnAgree"));
                Assert.True(h.Host.RunUntil(() => StateGuild(h, "剑阁").Members.Any(m => m.Name == "冷锋") && !Active(h, bars + "2"), 5), Logged(h));
                Assert.Equal("小昭", Label(h, bars + "0/Name"));
                Assert.True(h.Host.Click(bars + "0/BtnRefusal"));
                Assert.True(h.Host.RunUntil(() => StateGuild(h, "剑阁").Applicants.Select(a => a.Name).SequenceEqual(new[] { "阿飞" }) && !Active(h, bars + "1"), 5), Logged(h));
                Assert.True(h.Host.Click(validate + "BtnRefuseAll"));
                Assert.True(h.Host.RunUntil(() => StateGuild(h, "剑阁").Applicants.Count == 0 && !Active(h, bars + "0"), 5), Logged(h));
                Assert.Equal(2, StateGuild(h, "剑阁").Members.Count);
                NoExceptions(h);
            }
        }

        [Fact]
        public void ThePresidentPromotesDemotesExpelsAndHandsOverAndAMemberIsViewedChattedWithAndBefriended()
        {
            using (Harness h = InCity((s, r) => Guild(s, 0, 1, "铁柱", "阿紫", "青衣").Members[3].Position = 1))
            {
                string members = Panels + "guild_member/", bars = members + "List/ListRoot/";
                OpenTab(h, "TabMember", "guild_member");
                Assert.True(h.Host.RunUntil(() => Active(h, bars + "3/Name"), 5), Logged(h));
                // the guild's info is answered: the wait ends, no time-out
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/WaitServerData(Clone)") == null, 5), Logged(h));
                Assert.Equal("铁柱", Label(h, bars + "1/Name"));
                Assert.True(Active(h, bars + "3/BtnDemotion"));     // 青衣, the vice president
                Assert.True(Active(h, bars + "1/BtnPromoted"));

                Assert.True(h.Host.Click(bars + "1/BtnPromoted"));
                Assert.True(h.Host.RunUntil(() => Active(h, bars + "1/BtnTransfer"), 5), Logged(h));
                Assert.True(h.Host.Click(bars + "3/BtnDemotion"));
                Assert.True(h.Host.RunUntil(() => Active(h, bars + "3/BtnExcluding"), 5), Logged(h));
                Assert.True(h.Host.Click(bars + "2/BtnExcluding"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_UnionInfo.i32MemberNum == 3 && h.Host.Find(bars.TrimEnd('/')).transform.childCount == 3, 5), Logged(h));
                Assert.Equal(new[] { 0, 1, 3 }, StateGuild(h, "剑阁").Members.Select(m => m.Position));

                // the leadership goes to the vice president after the popup
                Assert.True(h.Host.Click(bars + "1/BtnTransfer"));
                Assert.Equal(Popups(PopupPanelTextType.guild_president_transfer), Label(h, Popup + "/Title"));
                Confirm(h);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i16UnionPosition == 1, 5), Logged(h));
                Assert.Equal("铁柱", StateGuild(h, "剑阁").Members.Single(m => m.Position == 0).Name);

                // another member: add as a friend, chat with, view
                GameSession session = h.GameServer.Sessions.Last();
                Assert.True(h.Host.Click(bars + "1"));
                Assert.True(Active(h, members + "Buttons/BtnAddFriend"));
                Assert.True(h.Host.Click(members + "Buttons/BtnAddFriend"));
                Assert.True(h.Host.RunUntil(() => session.Requests.Contains(ZM_CPID.ZM_CID_CHAT_OPERATE), 5), Logged(h));
                Assert.True(h.Host.Click(members + "Buttons/BtnPrivateChat"));
                Assert.False(Active(h, members + "List"));              // the guild's panels close for the chat
                GameUI.CloseAll();                                      // the chat closed
                OpenTab(h, "TabMember", "guild_member");
                Assert.True(h.Host.RunUntil(() => Active(h, bars + "1/Head"), 5), Logged(h));
                Assert.True(h.Host.Click(bars + "1/Head"));
                Assert.True(h.Host.RunUntil(() => session.Requests.Contains(ZM_CPID.ZM_CID_OTHER_ROLE_INFO), 5), Logged(h));
                NoExceptions(h);
            }
        }

        [Fact]
        public void ASpellRisesForItsContributionOnceTheGuildsLevelOpensIt()
        {
            using (Harness h = InCity((s, r) => { Guild(s, 3, 1); r.Guild.SpellPoints = 150; }))
            {
                OpenTab(h, "TabSpell", "guild_spell");
                Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "guild_spell/List/ListRoot").transform.childCount == 3, 5), Logged(h));
                // spell 2 opens at guild level 2
                Assert.False(h.Host.Find(Panels + "guild_spell/List/ListRoot").transform.GetChild(2).GetComponentInChildren<UIButton>().isEnabled);

                GuildSpellItem first = h.Host.Find(Panels + "guild_spell/List/ListRoot").transform.GetChild(0).GetComponent<GuildSpellItem>();
                Click(first.m_kButton.gameObject);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GuildSpellLevels[0] == 1 && Game.PlayerData.m_i32GuildSpellPoint == 50, 5), Logged(h));
                Assert.Equal(1, h.GameServer.State.FindRole(RoleId).Guild.SpellLevel(0));

                // the next level's 200 points are more than 50: the popup, no request
                Click(first.m_kButton.gameObject);
                Assert.Equal(Popups(PopupPanelTextType.consortia_contribute_notenough), Label(h, Popup + "/Title"));
                Assert.Equal(1, Game.PlayerData.GuildSpellLevels[0]);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheHostsClickReachesTheSecondOfTheSameNamedSpells()
        {
            using (Harness h = InCity((s, r) => { Guild(s, 3, 1); r.Guild.SpellPoints = 150; }))
            {
                OpenTab(h, "TabSpell", "guild_spell");
                string spells = Panels + "guild_spell/List/ListRoot/";
                Assert.True(h.Host.RunUntil(() => h.Host.Find(spells + "GuildSpellItem(Clone)[2]") != null, 5), Logged(h));
                Assert.True(h.Host.Click(spells + "GuildSpellItem(Clone)[1]/BtnUpgrade"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GuildSpellLevels[1] == 1, 5), Logged(h));
                Assert.Equal(0, Game.PlayerData.GuildSpellLevels[0]);
            }
        }

        [Fact]
        public void TheDailyGiftOfTheGuildsLevelIsClaimedOnce()
        {
            using (Harness h = InCity((s, r) => Guild(s, 3, 2)))
            {
                OpenTab(h, "TabGift", "guild_level_gift");
                Transform list = h.Host.Find(Panels + "guild_level_gift/List/ListRoot").transform;
                Assert.Equal(4, list.childCount);                  // the gifts of levels 2 to 5
                GuildLevelGiftItem gift = list.GetChild(0).GetComponent<GuildLevelGiftItem>();
                Assert.True(gift.BtnReceive.activeSelf);
                Assert.False(list.GetChild(1).GetComponent<GuildLevelGiftItem>().BtnReceive.activeSelf);

                uint money = Game.PlayerData.m_u32Money;
                Click(gift.BtnReceive);
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null, 5), Logged(h));
                Assert.Equal(Popups(PopupPanelTextType.Popup_Guild_Gift_Reward_Title), Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.Equal(money + 2000, Game.PlayerData.m_u32Money);
                Assert.Equal(20, Game.PlayerData.m_i32GuildMedal);
                Assert.True(gift.ReceiveMark.activeSelf);
                Assert.False(gift.BtnReceive.activeSelf);

                // a second claim the same day is refused
                Game.NetworkRequest.RequestGetReward(ZM_GET_REWARD_COMMAND.DAILY_GUILD_PACKAGE);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_ResultAnswer.m_i32ErrorCode == 5, 5), Logged(h));
                Assert.Equal(20, h.GameServer.State.FindRole(RoleId).Guild.Medals);
                NoExceptions(h);
            }
        }

        /// <summary>小雪's client at the protocol, on the partner connection, joins the guild war.</summary>
        static Role XiaoxueJoinsTheWar(Harness h, TcpClient partner)
        {
            Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Any(s => s.Role == null), 5));
            Role xiaoxue = h.GameServer.State.FindRole(281474976710660);
            lock (h.GameServer.Lock) h.GameServer.Sessions.First(s => s.Role == null).Role = xiaoxue;
            ArenaTests.Send(partner, 1, ZM_CPID.ZM_CID_GUILD_FIGHT_OPERATE, new byte[] { 0 });
            Assert.True(h.Host.RunUntil(() => h.GameServer.FramesOf(xiaoxue) != null, 5), Logged(h));
            return xiaoxue;
        }

        /// <summary>The guild war: one fight for all who join it. 小雪 (a knight of 剑阁, her client at the protocol, a connection
        /// of her own) joins first and turns her auto fight on; 剑心 joining later replays the war so far behind the loading
        /// panel, then plays the same war: her role fights by itself in his copy, and his command reaches her frames.</summary>
        [Fact]
        public void ThePresidentsEntryToTheRunningGuildWarStartsItsFightWithTheGuildsMiniChat()
        {
            // the war started a minute ago; 剑阁 (剑心 its president) is matched with the guild ranked next to it
            using (Harness h = InCity((s, r) => { Guild(s, 0, 2, "阿强", "小雪").Members[2].Position = 2; s.GuildWar.Start = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + s.Config.TimeZoneOffset) % 86400 - 60; }))
            {
                using TcpClient partner = new TcpClient("127.0.0.1", h.GameServer.Port);
                Role xiaoxue = XiaoxueJoinsTheWar(h, partner);
                ArenaTests.Send(partner, 2, ZM_CPID.ZM_CID_CONTROL_COMMAND, new byte[] { (byte)ZM_CONTROL_COMMAND.AUTO_FIGHT }.Concat(new byte[12]));
                Assert.True(h.Host.RunUntil(() => h.GameServer.FramesOf(xiaoxue).Frame > 30, 5), Logged(h));

                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton19"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/GVGLoadingPanel(Clone)") != null, 10), Logged(h));
                Assert.EndsWith("%", Label(h, "PromptUIRoot/GVGLoadingPanel(Clone)/Progress"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/GVGLoadingPanel(Clone)") == null, 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_guild" && csCommon.m_jsSceneControl != null && csCommon.m_jsSceneControl.m_jsRoleAI != null, 10), Logged(h));
                Assert.Same(h.GameServer.FightOf(xiaoxue), h.GameServer.FightOf(h.GameServer.State.FindRole(RoleId)));
                js_ai_role[] roles = csCommon.m_jsSceneControl.m_pMonsterArray.Cast<object>().OfType<js_ai_role>().ToArray();
                Assert.Equal(1, roles.Single(r => r.m_vTransform.name == "小雪").m_blAutoFight);
                Assert.Equal(0, csCommon.m_jsSceneControl.m_jsRoleAI.m_blAutoFight);
                Assert.True(h.Host.Click("UIRoot/Camera/BtnAutoFight"), Logged(h));
                List<byte> received = new List<byte>();
                int me = Game.PlayerData.m_csFightData.m_pcsFightRole.Length + Array.FindIndex(Game.PlayerData.m_csFightData.m_pcsEnemyFightRole, r => r.m_szName == "剑心");
                Assert.True(h.Host.RunUntil(() => ArenaTests.Commands(partner, received).Any(c => c[0] == me && c[1] == (int)ZM_CONTROL_COMMAND.AUTO_FIGHT), 5), Logged(h));
                Assert.Equal(ZM_FIGHT_DATA_TYPE.GUILDFIGHT, Game.Battle.type);
                // the guild's mini chat and the war's HUD: 剑阁 attacks the statue the other guild holds
                Assert.True(Active(h, "UIRoot/Camera/ScreenZeroPoint/MiniChatPanel(Clone)"), h.Host.Show());
                Assert.Equal("已击杀敌人:[ffff00]0", Label(h, "UIRoot/Camera/GVGKill/Num"));
                Assert.True(h.Host.RunUntil(() => Label(h, "UIRoot/Camera/GVGOccupied/CD").StartsWith("离敌方胜利还有:"), 5), h.Host.Show());
                NoExceptions(h);
            }
        }

        /// <summary>A war nobody joins, 剑心 in the city: at its start the city shows the war's entry, at the end of its time
        /// it drops the entry and shows the reward's button: the statue stayed with the defender, so 剑阁 (the attacker)
        /// holds the rank below the one fought for, and its money comes once.</summary>
        [Fact]
        public void AWarNobodyJoinsReachesTheOpenCityAndEndsAtItsTimeWithTheRewardForTheRankTheGuildHolds()
        {
            using (Harness h = InCity((s, r) => { Guild(s, 0, 2, "小雪"); s.GuildWar.Start = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + s.Config.TimeZoneOffset + 3600) % 86400; }))
            {
                Assert.False(Active(h, Hud + "TopRightH/Buttons/FunctionButton19"));
                lock (h.GameServer.Lock)
                {
                    GameState s = h.GameServer.State;
                    s.GuildWar.Start = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + s.Config.TimeZoneOffset + 2) % 86400;
                    s.GuildWar.Time = 2;
                }
                Assert.True(h.Host.RunUntil(() => Active(h, Hud + "TopRightH/Buttons/FunctionButton19"), 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Hud + "TopRightH/Buttons/FunctionButton107"), 10), Logged(h));
                Assert.False(Active(h, Hud + "TopRightH/Buttons/FunctionButton19"));
                int rank = Game.PlayerData.m_kGVGInfo.m_u16VieRank + 1;
                Assert.Equal(rank, Game.PlayerData.m_kGVGInfo.m_u16SelfRank);
                uint money = Game.PlayerData.m_u32Money;
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton107"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null, 5), Logged(h));
                Assert.Contains("第" + rank + "名", Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Container/TopDesc"));
                Assert.Equal(money + 1000, Game.PlayerData.m_u32Money);
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1"));
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton107"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_ResultAnswer.m_i32ErrorCode == 5, 5), Logged(h));
                Assert.Equal(money + 1000, Game.PlayerData.m_u32Money);
                NoExceptions(h);
            }
        }

        /// <summary>剑心 (剑阁 attacks) joins the war, robs the statue by taps on it and leaves by the pause menu; when the war's
        /// time ends, 剑阁 holds the rank fought for. The war's near end (here its whole time) is warned of once, its time
        /// label blinking on, and the click on the pause button, which hides it, doesn't walk the role.</summary>
        [Fact]
        public void AStatueRobbedAndLeftGivesTheRobbersGuildTheRankFoughtFor()
        {
            using (Harness h = InCity((s, r) => { Guild(s, 0, 2, "小雪"); s.GuildWar.Start = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + s.Config.TimeZoneOffset) % 86400 - 60; s.GuildWar.NearEnd = s.GuildWar.Time; }))
            {
                h.GameServer.FrameMs = 4;
                Role me = h.GameServer.State.FindRole(RoleId);
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton19"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_guild" && csCommon.m_jsSceneControl != null && csCommon.m_jsSceneControl.m_jsRoleAI != null, 10), Logged(h));
                GameTcpServer.FrameClock war = h.GameServer.FramesOf(me);
                csGuildFight statue = csCommon.m_jsSceneControl.m_cGuildFight;
                int frames = 0;
                HashSet<GameObject> warnings = new HashSet<GameObject>();
                Assert.True(h.Host.RunUntil(() =>
                {
                    if (statue.m_AiRoleRob == null && frames++ % 20 == 0) Input.Tap(0, Camera.main.WorldToScreenPoint(statue.m_FlagObject.transform.position + Vector3.up));
                    foreach (Transform t in h.Host.Find("PromptUIRoot").transform)
                        if (t.name == "TextWarningPanel(Clone)" && t.GetComponentInChildren<UILabel>().text.Contains("战斗即将结束")) warnings.Add(t.gameObject);
                    return statue.m_i32Onwer == 1;
                }, 20), Logged(h));
                Assert.True(h.Host.RunUntil(() => war.Fight.Owner == 1, 5), Logged(h));
                Assert.True(frames > 60 && warnings.Count == 1, frames + " frames, " + warnings.Count + " warnings");
                Assert.True(h.Host.Find("UIRoot/Camera/GVGLeftTime/Value").GetComponent<TweenColor>().enabled);
                // the last command the client sent: the rob's, and no walk to the pause button's point after its click
                Assert.NotEqual(ZM_CONTROL_COMMAND.SET_POS, Game.PlayerData.m_ControlOperate.m_u32CommandId);
                Assert.True(h.Host.Click("UIRoot/Camera/BtnPause"));
                h.Host.RunFrames(30);
                Assert.NotEqual(ZM_CONTROL_COMMAND.SET_POS, Game.PlayerData.m_ControlOperate.m_u32CommandId);
                Assert.True(h.Host.Click("UIRoot/Camera/PausePanel/BtnExitFight"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null, 15), Logged(h));
                lock (h.GameServer.Lock) war.Until = 0;     // the war's time is over

                Assert.True(h.Host.RunUntil(() => Active(h, Hud + "TopRightH/Buttons/FunctionButton107"), 10), Logged(h));
                Assert.Equal(Game.PlayerData.m_kGVGInfo.m_u16VieRank, Game.PlayerData.m_kGVGInfo.m_u16SelfRank);
                NoExceptions(h);
            }
        }
    }
}
