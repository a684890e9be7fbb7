using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The rankings, the arena, the area search, the daily adventures and the party instances, from the city
    /// through the host and the stand-in game server. 剑心 (the player) is fourth in the arena under 星河, 青衣 and
    /// 小雪; 青衣 is a stand-in player who takes friends at once.</summary>
    public class ArenaTests
    {
        const ulong RoleId = 281474976710657;
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";

        static string Logged(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }
        static string Label(Harness h, string path) { return h.Host.Find(path).GetComponent<UILabel>().text; }
        static bool Active(Harness h, string path) { GameObject go = h.Host.Find(path); return go != null && go.activeInHierarchy; }
        static GameSession Session(Harness h) { return h.GameServer.Sessions.Last(); }
        static Role Me(Harness h) { return h.GameServer.State.FindRole(RoleId); }
        static string Dynamic(DynamicTextType t, params string[] args) { return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(t, args); }
        static string Tips(TipsTextType t, params string[] args) { return Singleton<LanguageWrapper>.Instance.ChangeTipsText(t, args); }

        static void NoExceptions(Harness h)
        {
            string log = Logged(h);
            Assert.False(log.Contains("[Exception]"), log);
        }

        /// <summary>A click on an object of a list whose items share one name (as Host.Click sends it).</summary>
        static void Click(GameObject go)
        {
            Assert.True(go.activeInHierarchy, go.name);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The rows of a list, in order.</summary>
        static Transform[] Rows(Harness h, string list)
        {
            Transform root = h.Host.Find(list).transform;
            return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i)).ToArray();
        }

        /// <summary>1. The rank button opens the combat power list (GET_RANKING): the roles best first, the player's own
        /// row chosen with its place; another's row offers adding the friend, who then can be bought a drink (the
        /// day's first free: PURCHASE FRIEND_POINT, both get its points), and viewing the player; the level list is
        /// the next tab.</summary>
        [Fact]
        public void RankingsListByTypeAddFriendViewAPlayerAndBuyADrink()
        {
            using (Harness h = CityTests.InCity())
            {
                const string rank = Panels + "rank/";
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton6"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(rank + "List/ListRoot") != null && Rows(h, rank + "List/ListRoot").Length == 6, 5), Logged(h));
                string[] names = Rows(h, rank + "List/ListRoot").Select(r => r.Find("Name").GetComponent<UILabel>().text).ToArray();
                Assert.Equal(new[] { "星河", "青衣", "剑心", "孤鸿", "小雪", "月影" }, names);
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_my_ranking) + 3, Label(h, rank + "TextRank"));
                Assert.Equal("[ffbb00]剑心", Label(h, rank + "TextRoleName"));
                Assert.False(Active(h, rank + "BtnAddFriend"));

                Click(Rows(h, rank + "List/ListRoot")[1].gameObject);
                Assert.Equal("[ffbb00]青衣", Label(h, rank + "TextRoleName"));
                Assert.True(Active(h, rank + "BtnAddFriend") && Active(h, rank + "BtnLook"));
                Assert.False(Active(h, rank + "BtnDrink"));
                Assert.True(h.Host.Click(rank + "BtnAddFriend"));
                Assert.True(h.Host.RunUntil(() => Active(h, rank + "BtnDrink"), 5), Logged(h));
                Assert.False(Active(h, rank + "BtnAddFriend"));

                int points = Me(h).FriendPoints;
                Assert.True(h.Host.Click(rank + "BtnDrink"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_PruchaseAnswer.m_u32CID == ZM_PURCHASE_COMMAND.FRIEND_POINT, 5), Logged(h));
                Assert.Equal(points + 5, Me(h).FriendPoints);
                Assert.Equal(5, h.GameServer.State.FindRole(281474976710659).FriendPoints);
                Assert.Equal(10, Game.PlayerData.GetPurchasePanel().m_i32FriendPointRmb);    // the next drink costs ingots

                Assert.True(h.Host.Click(rank + "BtnLook"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "player_detail"), 5), Logged(h));
                Assert.True(h.Host.Click(Panels + "player_detail/BtnClose"));
                h.Host.RunFrames(2);
                Assert.True(h.Host.Click(rank + "Tabs/Tab1"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "rank_level/List/ListRoot") != null
                    && Rows(h, Panels + "rank_level/List/ListRoot").Length == 6, 5), Logged(h));
                Assert.Equal("[ffbb00]剑心", Label(h, Panels + "rank_level/TextRoleName"));
                NoExceptions(h);
            }
        }

        /// <summary>3. The adventure button opens the area search: its three areas and the player's tokens; a search
        /// (SEARCH) spends a token, turns out the money found and adds the area to the history; an area that completes
        /// a combination brings its reward (its areas leave the history); without tokens the search is refused;
        /// refreshing the areas costs ingots.</summary>
        [Fact]
        public void AreaSearchSpendsTokensFindsAreasAndCombinationsAndRefreshesWithIngots()
        {
            using (Harness h = CityTests.InCity((s, r) =>
            {
                r.City.MainTaskProgress = 7;
                r.Shop.SearchTokens = 2;
                r.Arena.Areas = new System.Collections.Generic.List<uint> { 0, 2, 1 };
                r.Arena.Searched = new System.Collections.Generic.List<uint> { 1 };
            }))
            {
                const string search = Panels + "adventure/";
                const string history = search + "Searched/List/ListRoot";
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton11"), Logged(h));
                h.Host.RunFrames(2);
                Assert.StartsWith(Dynamic(DynamicTextType.search_token, "2"), Label(h, search + "SearchToken"));
                Assert.Equal("pic_tansuo_3", h.Host.Find(search + "Areas/Area1/Picture").GetComponent<UISprite>().spriteName);
                Assert.Equal("ic_tansuo_2", Rows(h, history).Single().GetComponent<UISprite>().spriteName);

                // area 2 (the second) for a token: 300 coins; with area 1 searched before it completes 1 + 2, whose
                // reward (2 hides) is taken and whose areas leave the history
                uint money = Me(h).Money;
                int hides = Me(h).Items.Where(i => i.Id == 30006).Sum(i => i.Count);
                Assert.True(h.Host.Click(search + "Areas/Area1"));
                Assert.True(h.Host.RunUntil(() => Me(h).Items.Where(i => i.Id == 30006).Sum(i => i.Count) == hides + 2, 10), Logged(h));
                Assert.Equal(1, Me(h).Shop.SearchTokens);
                Assert.Equal(money + 300, Me(h).Money);
                Assert.Empty(Me(h).Arena.Searched);
                Assert.True(h.Host.RunUntil(() => Rows(h, history).Length == 0 && Game.PlayerData.m_i32SearchToken == 1, 10), Logged(h));
                Assert.StartsWith(Dynamic(DynamicTextType.search_token, "1"), Label(h, search + "SearchToken"));

                // the last token: the area joins the history
                uint area = Me(h).Arena.Areas[0];
                Assert.True(h.Host.Click(search + "Areas/Area0"));
                Assert.True(h.Host.RunUntil(() => Rows(h, history).Length == 1, 10), Logged(h));
                Assert.Equal("ic_tansuo_" + (area + 1), Rows(h, history)[0].GetComponent<UISprite>().spriteName);

                // no token left: refused at once; new areas for 10 ingots
                Assert.True(h.Host.Click(search + "Areas/Area0"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_6, dbc.m_Table.GetEmallItemName(13)), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnClose"));
                int rmb = Me(h).Rmb;
                Assert.True(h.Host.Click(search + "BtnChangeArea"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == rmb - 10, 5), Logged(h));
                Assert.Equal(rmb - 10, Me(h).Rmb);
                NoExceptions(h);
            }
        }

        /// <summary>2. The arena: its ranking's tab bar leads to the score rewards (the arena score is the activity's
        /// value; a reward's VIP multiple is shown, given to a VIP of that level, the claimed one is marked) and the
        /// arena-coin shop (too few coins refused, a purchase spends them).</summary>
        [Fact]
        public void ArenaScoreRewardsAndShop()
        {
            using (Harness h = CityTests.InCity((s, r) => { r.City.MainTaskProgress = 9; r.VipLevel = 1; }))
            {
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton6"), Logged(h));
                h.Host.RunFrames(2);
                Assert.True(h.Host.Click(Panels + "rank/Tabs/Tab3"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "rank_arena"), 5), Logged(h));
                h.Host.RunFrames(2);

                // the score rewards: 120 points reach the first two (50, 100); the second gives VIP 1 twice as much
                const string redeem = Panels + "arena_score_redeem/";
                Assert.True(h.Host.Click(Panels + "rank_arena/ArenaTabs/Tab1"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, redeem + "ArenaScore"), 5), Logged(h));
                h.Host.RunFrames(2);
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_arena_score, "120"), Label(h, redeem + "ArenaScore"));
                Transform[] rewards = Rows(h, redeem + "List/ListRoot");
                Assert.Equal(4, rewards.Length);
                Assert.Equal(Dynamic(DynamicTextType.ArenaScoreRedeemItem_2, "1", "2"), rewards[1].Find("VIPRewardTimes").GetComponent<UILabel>().text);
                Assert.Equal(Dynamic(DynamicTextType.ArenaScoreRedeemItem_1, "400"), rewards[3].Find("ReceiveCondition").GetComponent<UILabel>().text);
                Assert.False(rewards[3].Find("BtnReceive").gameObject.activeSelf);
                Click(rewards[1].Find("BtnReceive").gameObject);
                Assert.True(h.Host.RunUntil(() => Me(h).Shop.Taken.ContainsKey(4201), 5), Logged(h));
                Assert.Equal(4, Me(h).Items.Where(i => i.Id == 30001).Sum(i => i.Count));
                Assert.True(h.Host.RunUntil(() => Rows(h, redeem + "List/ListRoot")[0].Find("ReceivedMark").gameObject.activeSelf, 5), Logged(h));
                Assert.False(Rows(h, redeem + "List/ListRoot")[0].Find("BtnReceive").gameObject.activeSelf);

                // the shop: 150 coins; the universal fragment (200) is refused, five advance pills (100, 80 on Wednesdays) bought
                const string shop = Panels + "arena_shop/";
                Assert.True(h.Host.Click(redeem + "ArenaTabs/Tab2"), Logged(h));
                h.Host.RunFrames(2);
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_arena_coin, "150"), Label(h, shop + "ArenaCoin"));
                Transform[] goods = Rows(h, shop + "Viewport/ListRoot");
                Assert.Equal(3, goods.Length);
                Click(goods[1].Find("BtnItem").gameObject);
                Assert.Equal(Tips(TipsTextType.arena_coin_lack), Label(h, "PromptUIRoot/WarningPanel/Text"));
                Assert.DoesNotContain(ZM_CPID.ZM_CID_ARENA_SHOP_BUY, Session(h).Requests);
                int cost = DateTime.UtcNow.AddSeconds(h.GameServer.State.Config.TimeZoneOffset).DayOfWeek == DayOfWeek.Wednesday ? 80 : 100;
                Click(goods[0].Find("BtnItem").gameObject);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32ArenaCoin == 150 - cost, 5), Logged(h));
                Assert.Equal(150 - cost, Me(h).Arena.Coins);
                Assert.Equal(5, Me(h).Items.Where(i => i.Id == 40001).Sum(i => i.Count));    // an exchange gives 5
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot").GetComponentsInChildren<UILabel>()
                    .Any(l => l.text.Contains(Tips(TipsTextType.you_buy_some, "5", "进阶丹"))), 5), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_arena_coin, (150 - cost).ToString()), Label(h, shop + "ArenaCoin"));

                NoExceptions(h);
            }
        }

        /// <summary>3. The arena button loads the arena's portal ("level_PK" as ARENA_PORTAL): the opponents above (星河,
        /// 青衣, 小雪) stand with their rank titles and the player's rank; a tap on 小雪's title challenges her, the fight
        /// is won and its result returns to the portal, which shows the report and the rank she had; the
        /// next challenge waits its cooldown; the portal's return leads to the city.</summary>
        [Fact]
        public void ArenaPortalChallengeWinsAndShowsTheNewRank()
        {
            using (Harness h = CityTests.InCity((s, r) => r.City.MainTaskProgress = 9))
            {
                const string ui = "UIRoot/UICamera/";
                Assert.True(h.Host.Click(Hud + "TopRightV/Buttons/FunctionButton4"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(ui + "NameUI/小雪") != null, 10), Logged(h));
                // the portal's own request refreshes the opponents: their titles are made anew
                GameObject first = h.Host.Find(ui + "NameUI/小雪");
                Assert.True(h.Host.RunUntil(() => first == null && h.Host.Find(ui + "NameUI/小雪") != null, 10), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_my_ranking) + 4, Label(h, ui + "MyRanking"));
                Assert.Equal(Dynamic(DynamicTextType.ArenaRankTitle_ranking, "3"), Label(h, ui + "NameUI/小雪/Rank"));
                Assert.NotNull(h.Host.Find(ui + "NameUI/星河"));

                Assert.True(h.Host.Click(ui + "NameUI/小雪"));
                Assert.True(h.Host.RunUntil(() => Game.Battle.type == ZM_FIGHT_DATA_TYPE.ARENA && Game.Battle.battleStart, 10), Logged(h));
                FightTheEnemy(h);
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/Camera/PanelRoot/battle_result/BtnReturn"), 60), Logged(h));
                Assert.Equal(1, Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
                Assert.True(h.Host.Click("UIRoot/Camera/PanelRoot/battle_result/BtnReturn"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(ui + "MyRanking") != null && Label(h, ui + "MyRanking").EndsWith("3"), 10), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_you_challenge, "小雪") + Dynamic(DynamicTextType.ArenaPortalUI_you_win)
                    + Dynamic(DynamicTextType.ArenaPortalUI_rank_elevate, "3"), Label(h, ui + "Report"));
                Assert.True(Active(h, ui + "Countdown"));

                Assert.True(h.Host.Click(ui + "BtnReturn"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null, 10), Logged(h));
                NoExceptions(h);
            }
        }

        /// <summary>Fights the fight's enemy role to its end: taps at it, the skills in turn once their buttons show them usable.</summary>
        internal static void FightTheEnemy(Harness h)
        {
            for (int i = 0; i < 400 && Game.PlayerData.m_csFightResult.m_i32FightResult.Get() < 0; i++)
            {
                js_ai_role[] enemy = csCommon.m_jsSceneControl.m_pMonsterArray.Cast<js_ai_role>().ToArray();
                if (enemy.Length > 0) Input.Tap(0, Camera.main.WorldToScreenPoint(enemy[0].m_vTransform.position));
                h.Host.RunFrames(15);
                string skill = "UIRoot/Camera/SkillPanel/Skill" + (1 + i % 2);
                if (!Active(h, skill + "/CD/Unavailable")) h.Host.Click(skill);
            }
        }

        /// <summary>Back in the city after a fight, as the fight's end takes the player there.</summary>
        static void BackToCity(Harness h)
        {
            GlobalScene.StartLoad("City");
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null, 10), Logged(h));
            h.Host.RunFrames(5);
        }

        /// <summary>4. Today's daily adventure lists its levels in its tab of the adventure form (DAILY_ADVENTURE): the
        /// first open, the next locked; its challenge (CAMPAIGN_FIGHT of the adventure) starts the fight in the level's
        /// scene, for each of the endless, guard, boss, horse and Qin adventures; the day's adventure changing
        /// closes the tab of another.</summary>
        [Fact]
        public void EndlessHorseGuardQinAndBossAdventuresStartTheirFights()
        {
            using (Harness h = CityTests.InCity((s, r) => r.City.MainTaskProgress = 10))
            {
                var adventures = new[] {
                    new { Type = 0, Tab = "Tab2", Panel = "adventure_endless_challenge", Command = ZM_FIGHT_DATA_TYPE.ENDLESS, Scene = "level_endless" },
                    new { Type = 2, Tab = "Tab3", Panel = "adventure_guard_crystal", Command = ZM_FIGHT_DATA_TYPE.GUARD, Scene = "level_guard" },
                    new { Type = 4, Tab = "Tab4", Panel = "adventure_rapid_snatch", Command = ZM_FIGHT_DATA_TYPE.FAST, Scene = "level_fast" },
                    new { Type = 1, Tab = "Tab5", Panel = "adventure_mount_fight", Command = ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS, Scene = "level_mount" },
                    new { Type = 3, Tab = "Tab6", Panel = "adventure_qin_na", Command = ZM_FIGHT_DATA_TYPE.QIN_GUARD, Scene = "level_qin" } };
                foreach (var a in adventures)
                {
                    h.GameServer.SetAdventure(a.Type);
                    Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == a.Type, 5), Logged(h));
                    Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton11"), Logged(h));
                    h.Host.RunFrames(2);
                    Assert.True(h.Host.Click(Panels + "adventure/Tabs/" + a.Tab), Logged(h));
                    string list = Panels + a.Panel + "/List/ListRoot/";
                    Assert.True(h.Host.RunUntil(() => Active(h, list + "DailyAdventureItems1"), 5), a.Panel + "\n" + Logged(h));
                    Assert.Equal(dbc.m_Table.GetDailyAdventureNickName(a.Type, 0u), Label(h, list + "DailyAdventureItems0/ItemName"));
                    Assert.False(h.Host.Find(list + "DailyAdventureItems1/BtnChallenge").GetComponent<UIButton>().isEnabled);
                    if (a.Type == 0)
                    {
                        // the day's adventure changes: the endless tab closes
                        h.GameServer.SetAdventure(2);
                        Assert.True(h.Host.RunUntil(() => !Active(h, Panels + a.Panel), 5), Logged(h));
                        Assert.Equal(Tips(TipsTextType.osa_closed), Label(h, "PromptUIRoot/WarningPanel/Text"));
                        h.GameServer.SetAdventure(0);
                        Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == 0, 5), Logged(h));
                        GameUI.CloseAll();
                        Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton11"), Logged(h));
                        h.Host.RunFrames(2);
                        Assert.True(h.Host.Click(Panels + "adventure/Tabs/" + a.Tab), Logged(h));
                        Assert.True(h.Host.RunUntil(() => Active(h, list + "DailyAdventureItems0"), 5), Logged(h));
                    }
                    Assert.True(h.Host.Click(list + "DailyAdventureItems0/BtnChallenge"), Logged(h));
                    Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == a.Scene && Game.Battle.battleStart, 10), a.Panel + "\n" + Logged(h));
                    Assert.Equal(a.Command, Game.PlayerData.m_csFightData.m_u32Type);
                    Assert.Equal((int)a.Command, h.GameServer.FightOf(Me(h)).Level.Type);
                    BackToCity(h);
                }
                NoExceptions(h);
            }
        }

        /// <summary>5. The party instances: the city's button (function 24) opens the party panel, an item each instance;
        /// another player's team offers joining it (TEAM_OPERATE ADD), an instance without a team creating one (CREATE);
        /// the team's members show, each may leave or be sent away (KICK); a refused operation shows its tip; its leader's
        /// start (START) starts the team's fight in the instance's scene, the team's members its players, dealt one
        /// clock's frames that bring each member's commands to all.</summary>
        [Fact]
        public void PartyInstanceCreateOrJoinATeamAndStart()
        {
            using (Harness h = CityTests.InCity())
            {
                const string list = Panels + "party_instance/List/ListRoot/", team = Panels + "party_instance/Viewport/ListRoot/";
                h.GameServer.CreateTeam("青衣", 0);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_TeamList.m_pTeamList[0] != null, 5), Logged(h));
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton24"), Logged(h));
                h.Host.RunFrames(2);
                Assert.Equal(dbc.m_Table.GetLevelPartyInstanceName(0u), Label(h, list + "PartyInstance0/ItemName"));
                Assert.Equal(Dynamic(DynamicTextType.captain, "青衣"), Label(h, list + "PartyInstance0/BottomDesc"));
                Assert.Equal(Dynamic(DynamicTextType.join_the_team), Label(h, list + "PartyInstance0/BtnItem/Name"));
                Assert.Equal(Dynamic(DynamicTextType.team_builder), Label(h, list + "PartyInstance1/BtnItem/Name"));

                // join 青衣's team (recommended 1000: the low combat power tip, then continue): its members; leave it
                Assert.True(h.Host.Click(list + "PartyInstance0/BtnItem"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/LowCombatPowerTipsPanel(Clone)/BtnContinue"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, team + "PartyComrade1"), 5), Logged(h));
                Assert.Equal("[ffbb00]青衣", Label(h, team + "PartyComrade0/ItemName"));
                Assert.Equal(Dynamic(DynamicTextType.leave_team), Label(h, team + "PartyComrade1/BtnItem/Name"));
                Assert.False(Active(h, Panels + "party_instance/BtnStart"));
                Assert.True(h.Host.Click(team + "PartyComrade1/BtnItem"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(team + "PartyComrade0") == null, 5), Logged(h));

                // joined again, 青衣 (her client at the protocol, a connection of her own) sends the player away (KICK member 1)
                using TcpClient partner = new TcpClient("127.0.0.1", h.GameServer.Port);
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Any(s => s.Role == null), 5));
                GameSession other = h.GameServer.Sessions.First(s => s.Role == null);
                lock (h.GameServer.Lock) other.Role = h.GameServer.State.FindRole(281474976710659);
                Assert.True(h.Host.Click(list + "PartyInstance0/BtnItem"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/LowCombatPowerTipsPanel(Clone)/BtnContinue"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, team + "PartyComrade1"), 5), Logged(h));
                Send(partner, 1, ZM_CPID.ZM_CID_TEAM_OPERATE, new byte[] { 4, 1 });
                Assert.True(h.Host.RunUntil(() => h.Host.Find(team + "PartyComrade0") == null, 5), Logged(h));

                // create a team of the second instance (joining one's own is refused: ZM_TEAM_ERR_HAS_TEAM, the tip shown),
                // 小雪 joins it from the same connection, and start it: the fight of the instance in its scene, both its players
                Assert.True(h.Host.Click(list + "PartyInstance1/BtnItem"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/LowCombatPowerTipsPanel(Clone)/BtnContinue"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "party_instance/BtnStart"), 5), Logged(h));
                Assert.True(h.Host.Click(list + "PartyInstance1/BtnItem"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/LowCombatPowerTipsPanel(Clone)/BtnContinue"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/WarningPanel") && Label(h, "PromptUIRoot/WarningPanel/Text") == Tips(TipsTextType.have_team), 5), Logged(h));
                lock (h.GameServer.Lock) other.Role = h.GameServer.State.FindRole(281474976710660);
                Send(partner, 2, ZM_CPID.ZM_CID_TEAM_OPERATE, new byte[] { 2 }.Concat(BitConverter.GetBytes(Game.PlayerData.m_TeamList.m_pTeamList[1].m_i32TeamID)));
                Assert.True(h.Host.RunUntil(() => Active(h, team + "PartyComrade1"), 5), Logged(h));
                // the player leaves at once: the refusal comes as the fight's scene loads, after the party panel's scene is left
                Assert.True(h.Host.Click(Panels + "party_instance/BtnStart"), Logged(h));
                Click(h.Host.Find(team + "PartyComrade0/BtnItem"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_team_2" && Game.Battle.battleStart, 10), Logged(h));
                Assert.Equal((int)PartyErrorCode.ZM_TEAM_ERR_NOT_IN_TEAM, Game.PlayerData.m_TeamOperateAnswer.m_i32Error);
                Assert.Equal(ZM_FIGHT_DATA_TYPE.TEAMFIGHT, Game.PlayerData.m_csFightData.m_u32Type);
                Assert.Equal(new[] { "剑心", "小雪" }, Game.PlayerData.m_csFightData.m_pcsFightRole.Select(r => r.m_szName).ToArray());
                Assert.Equal(1, Me(h).Arena.PartyFights[1]);

                // one clock: every member fights by itself in 剑心's copy (his progress 0 too), 小雪's auto fight command
                // (player 1) stops hers there, 剑心's (player 0) comes to her in the frames
                js_ai_role[] roles = csCommon.m_jsSceneControl.m_pRoleArray.Cast<js_ai_role>().ToArray();
                Assert.All(roles, r => Assert.Equal(1, r.m_blAutoFight));
                Send(partner, 3, ZM_CPID.ZM_CID_CONTROL_COMMAND, new byte[] { (byte)ZM_CONTROL_COMMAND.AUTO_FIGHT }.Concat(new byte[12]));
                Assert.True(h.Host.RunUntil(() => roles[1].m_blAutoFight == 0, 5), Logged(h));
                Assert.Equal(1, roles[0].m_blAutoFight);
                Assert.True(h.Host.Click("UIRoot/Camera/BtnAutoFight"), Logged(h));
                List<byte> received = new List<byte>();
                Assert.True(h.Host.RunUntil(() => Commands(partner, received).Any(c => c[0] == 0 && c[1] == (int)ZM_CONTROL_COMMAND.AUTO_FIGHT), 5), Logged(h));
                Assert.True(h.Host.RunUntil(() => roles[0].m_blAutoFight == 0, 5), Logged(h));
                NoExceptions(h);
            }
        }

        /// <summary>The team fight of 哥布林营地 played by auto fight alone (剑心 and 星河, whose blow is role3's) reaches its
        /// result: the bosses' second stage falls too.</summary>
        [Fact]
        public void AnAutoOnlyTeamFightReachesItsResult()
        {
            using (Harness h = CityTests.InCity())
            {
                h.GameServer.FrameMs = 4;
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton24"), Logged(h));
                h.Host.RunFrames(2);
                Assert.True(h.Host.Click(Panels + "party_instance/List/ListRoot/PartyInstance0/BtnItem"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/LowCombatPowerTipsPanel(Clone)/BtnContinue"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "party_instance/BtnStart"), 5), Logged(h));
                using TcpClient partner = new TcpClient("127.0.0.1", h.GameServer.Port);
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Any(s => s.Role == null), 5));
                GameSession other = h.GameServer.Sessions.First(s => s.Role == null);
                lock (h.GameServer.Lock) other.Role = h.GameServer.State.FindRole(281474976710700);
                Send(partner, 1, ZM_CPID.ZM_CID_TEAM_OPERATE, new byte[] { 2 }.Concat(BitConverter.GetBytes(Game.PlayerData.m_TeamList.m_pTeamList[0].m_i32TeamID)));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "party_instance/Viewport/ListRoot/PartyComrade1"), 5), Logged(h));
                Assert.True(h.Host.Click(Panels + "party_instance/BtnStart"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_team_1" && Game.Battle.battleStart, 10), Logged(h));

                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_csFightResult.m_i32FightResult.Get() >= 0, 90), Logged(h));
                Assert.Equal(1, Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
                NoExceptions(h);
            }
        }

        /// <summary>A request of the connection's n-th packet (from 1), framed as the client's encoder frames it.</summary>
        internal static void Send(TcpClient c, uint n, ZM_CPID id, IEnumerable<byte> body)
        {
            byte[] b = body.ToArray();
            int r = (int)(n & 15) * 2 + 1;
            uint x = (uint)id | (uint)(b.Length + 4) << 16, head = (x << r | x >> (32 - r)) + (uint)r;
            c.GetStream().Write(new[] { (byte)(head >> 8), (byte)(head >> 24), (byte)head, (byte)(head >> 16) }.Concat(b).ToArray());
        }

        /// <summary>The player index and command of each command in the fight's frames (MULTI_PLAYER_FRAME_SYNC: u32 frame,
        /// u16 count, each u8 player, u8 command, for SWIPE to ROB_FLAG u32 x, z) the connection has received so far.</summary>
        internal static IEnumerable<int[]> Commands(TcpClient c, List<byte> received)
        {
            byte[] buffer = new byte[c.Available];
            received.AddRange(buffer.Take(c.GetStream().Read(buffer, 0, buffer.Length)));
            for (int pos = 0, size; pos + 4 <= received.Count && (size = received[pos] + received[pos + 1] * 256) <= received.Count - pos; pos += size)
                if (received[pos + 2] + received[pos + 3] * 256 == (int)ZM_SPID.ZM_SID_MULTI_PLAYER_FRAME_SYNC)
                    for (int i = pos + 10; i < pos + size; i += received[i + 1] >= 6 && received[i + 1] <= 9 ? 10 : 2)
                        yield return new int[] { received[i], received[i + 1] };
        }
    }
}
