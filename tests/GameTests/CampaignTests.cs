using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The campaign through the host and the stand-in game server: the campaign map (BigMapPanel with
    /// BigMapSystem, LevelPoint, LevelMsg), the start-fight and mop-up panels, the demon gods, the material guide's
    /// ways to a material and the caravan scene, from the city (CityTests.InCity).</summary>
    public class CampaignTests
    {
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";
        const string Map = Panels + "big_map/";

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        static void NoExceptions(Harness h)
        {
            lock (h.Log) Assert.DoesNotContain(h.Log, l => l.StartsWith("[Exception]"));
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

        /// <summary>The role won the first levels of the normal chapter (three stars each) and did the main tasks
        /// that open them.</summary>
        static Action<GameState, Role> Progress(int won, Action<GameState, Role> more = null)
        {
            return (s, r) =>
            {
                r.CampaignProgress = won;
                r.City.MainTaskProgress = won;
                if (more != null) more(s, r);
            };
        }

        /// <summary>The city's campaign button (function 12) opens the map.</summary>
        static void OpenMap(Harness h)
        {
            Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton12"), Logged(h));
            h.Host.RunFrames(2);
            Assert.True(Active(h, Map.TrimEnd('/')), Logged(h));
        }

        [Fact]
        public void TheChapterMapShowsTheLevelsAndRoadsTheProgressOpens()
        {
            using (Harness h = CityTests.InCity(Progress(1)))
            {
                OpenMap(h);
                // level 1 (won) is the chapter's hidden first point, only its name shown; level 2 is new, with the
                // road from level 1; level 3 stays locked
                Transform points = h.Host.Find(Map + "Map/MapBarrier/ListRoot").transform;
                LevelPoint[] open = points.GetComponentsInChildren<LevelPoint>(false);
                Assert.Equal(new[] { "Level2" }, open.Select(p => p.name));
                Assert.Equal(new Vector3(20, 0, 10), open[0].transform.localPosition);
                Assert.True(open[0].newOpen.activeSelf);
                Assert.True(open[0].normalLevelNew.activeSelf);
                GameObject[] roads = open[0].roadPoints;
                Assert.Equal(4, roads.Length);
                Assert.All(roads, r => Assert.True(r.activeInHierarchy && r.transform.localPosition.x > 0 && r.transform.localPosition.x < 20));
                Assert.True(Active(h, Map + "ListRoot/LevelMsg0_0"));
                Assert.True(Active(h, Map + "ListRoot/LevelMsg0_1"));
                Assert.Equal("2", Label(h, Map + "ListRoot/LevelMsg0_1/BarrierBtn/Name"));
                Assert.Null(h.Host.Find(Map + "ListRoot/LevelMsg0_2"));

                // the elite tab opens at main task progress 2: refused with the table's message
                Assert.True(h.Host.Click(Map + "Tabs/BtnElite"));
                Assert.True(h.Host.RunUntil(() => Show(h).Contains("[fff000]通关食人魔巢穴后开启精英副本"), 5), Show(h));   // tips show one a 1.2 s
                Assert.True(Active(h, Map + "ListRoot/LevelMsg0_1"));
                NoExceptions(h);
            }
        }

        [Fact]
        public void ANewRolesMapShowsTheFirstLevelsNameWhoseFightRunsTheBattleGuide()
        {
            using (Harness h = CityTests.InCity())
            {
                OpenMap(h);
                string panel = OpenLevel(h, 0, 0);
                Assert.Equal("[ffff00]1[-]【森林入口】", Label(h, panel + "Container/Name"));
                Assert.True(h.Host.Click(panel + "Buttons/BtnFight"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_1_1", 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/Camera/PanelRoot/BattleGuide(Clone)"), 60), Logged(h));
                Assert.Equal("敌人靠近了! 点击技能按钮释放技能", Label(h, "UIRoot/Camera/PanelRoot/BattleGuide(Clone)/Text"));
            }
        }

        static string Show(Harness h)
        {
            return h.Host.Show();
        }

        static GameSession Session(Harness h)
        {
            return h.GameServer.Sessions.Last();
        }

        /// <summary>A level's name on the map opens its start-fight panel.</summary>
        static string OpenLevel(Harness h, int chapter, int level)
        {
            Assert.True(h.Host.Click(Map + "ListRoot/LevelMsg" + chapter + "_" + level + "/BarrierBtn"), Logged(h));
            h.Host.RunFrames(2);
            Assert.True(Active(h, Map + "StartFightPanel(Clone)"), Show(h));
            return Map + "StartFightPanel(Clone)/";
        }

        [Fact]
        public void TheStartFightPanelRefusesTooLittleVigorAndOtherwiseStartsTheFight()
        {
            // levels 1 and 2 won; 8 vigor: the boss level 3 costs 12, level 2 costs 6
            using (Harness h = CityTests.InCity(Progress(2, (s, r) => r.Vigor = 8)))
            {
                OpenMap(h);
                string panel = OpenLevel(h, 0, 2);
                Assert.Equal("[ffff00]3[-]【食人魔巢穴】", Label(h, panel + "Container/Name"));
                Assert.Equal("12", Label(h, panel + "Container/Vigor/Cost"));
                Assert.Equal("3", Label(h, panel + "Container/TimesRoot/Value"));   // the boss: 3 fights a day
                Assert.True(h.Host.Click(panel + "Buttons/BtnFight"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.vigor_lack), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnClose"));
                Assert.True(h.Host.Click(panel + "BtnClose"));
                h.Host.RunFrames(2);
                Assert.Null(h.Host.Find(panel.TrimEnd('/')));

                // level 2 (6 vigor): the fight request, its answer, the level's scene
                panel = OpenLevel(h, 0, 1);
                Assert.True(h.Host.Click(panel + "Buttons/BtnFight"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_1_2", 10), Logged(h));
                Assert.Contains(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT, Session(h).Requests);
                Assert.Equal(2, h.GameServer.State.FindRole(RoleId).Vigor);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32Vigor == 2, 5));
            }
        }

        /// <summary>A click on an object of a list whose items share one name (as Host.Click sends it).</summary>
        static void Click(GameObject go)
        {
            Assert.True(go.activeInHierarchy, go.name);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        [Fact]
        public void TheMaterialGuideLeadsToTheLevelAndItsMopUpOrToTheShop()
        {
            using (Harness h = CityTests.InCity(Progress(2, (s, r) => s.Campaign.DemonGods.Clear())))
            {
                // the sword's evolve detail, as the equipment panels open it: its missing ore opens the guide
                int index = Enumerable.Range(0, Game.PlayerData.m_pItem.Length).First(i => Game.PlayerData.m_pItem[i] != null && Game.PlayerData.m_pItem[i].m_u32ID == 10001);
                GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_evolve_detail", ZM_PACKAGE_TYPE.ITEM, index);
                h.Host.RunFrames(2);
                Click(h.Host.Find(Panels + "equip_evolve_detail/Materials").transform.GetChild(0).gameObject);
                h.Host.RunFrames(2);
                string guide = Panels + "equip_evolve_guide/";
                Assert.True(Active(h, guide + "Paths/ListRoot"), Show(h));
                Transform paths = h.Host.Find(guide + "Paths/ListRoot").transform;
                Assert.Equal(new[] { "1【森林入口】", "2【林间小道】" }, Enumerable.Range(0, 2).Select(i => paths.GetChild(i).GetComponent<PathItem>().pathNameLabel.text.Substring(8)));

                // the second level's way: its start-fight panel inside the guide, and the mop-up shown there
                Click(paths.GetChild(1).gameObject);
                h.Host.RunFrames(2);
                string panel = guide + "StartFightPanel(Clone)/";
                Assert.Equal("[ffff00]2[-]【林间小道】", Label(h, panel + "Container/Name"));
                Assert.True(h.Host.Click(panel + "Buttons/MopUp/BtnMopUp"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                string mopUp = guide + "InstanceMopUpPanel(Clone)/";
                Assert.True(h.Host.RunUntil(() => Active(h, mopUp.TrimEnd('/')) && MopUpRows(h, mopUp) == 1, 10), Logged(h));
                Assert.Null(h.Host.Find(panel.TrimEnd('/')));
                Assert.True(h.Host.Click(mopUp + "BtnClose"));
                h.Host.RunFrames(2);
                Assert.Null(h.Host.Find(mopUp.TrimEnd('/')));

                // the shop's way: the equipment lottery
                Click(paths.GetChild(2).gameObject);
                h.Host.RunFrames(2);
                Assert.True(Active(h, Panels + "shop_equip_lottery"), Logged(h));
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheCaravanButtonLoadsTheCaravanSceneWithItsPromptsAndGuide()
        {
            // the caravan function opens at main task progress 5; its scene's name comes with the game rules
            using (Harness h = CityTests.InCity((s, r) => r.City.MainTaskProgress = 5))
            {
                // the fashion panel, opened and closed before, is gone with its camera before the city unloads
                Assert.True(h.Host.Click(Hud + "BottomRightH/Buttons/FunctionButton28"), Logged(h));
                Assert.True(h.Host.Click(Panels + "fashion/BtnClose"), Logged(h));
                h.Host.RunFrames(1);
                Assert.True(h.Host.Click(Hud + "TopRightV/Buttons/FunctionButton35"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_caravan" && Active(h, "CaravanController"), 10), Logged(h));
                h.Host.RunFrames(3);
                Assert.Equal(ZM_FIGHT_DATA_TYPE.CARAVAN_PORTAL, Game.Battle.type);
                Assert.True(Active(h, "PromptUIRoot"));
                Assert.Same(h.Host.Find("PromptUIRoot").GetComponent<UIPrompt>(), UI.PromptUI);
                Assert.NotNull(typeof(CaravanController).GetField("mNewbieGuide", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .GetValue(h.Host.Find("CaravanController").GetComponent<CaravanController>()));
                Assert.NotNull(h.Host.Find("mainscene").GetComponent<js_caravan>());
                NoExceptions(h);
            }
        }

        const ulong RoleId = 281474976710657;
        const ulong FriendRoleId = 281474976710658;

        /// <summary>The demon gods' list: the name and button of each item, top to bottom.</summary>
        static string[] Gods(Harness h)
        {
            return h.Host.Find(Panels + "demon_god/List/ListRoot").GetComponentsInChildren<DemonItem>(false)
                .OrderByDescending(d => d.transform.localPosition.y)
                .Select(d => d.m_kDemonGodName.text + ":" + d.m_kBtnName.text).ToArray();
        }

        static string GodButton(Harness h, string god)
        {
            DemonItem item = h.Host.Find(Panels + "demon_god/List/ListRoot").GetComponentsInChildren<DemonItem>(false).Single(d => d.m_kDemonGodName.text == god);
            return Panels + "demon_god/List/ListRoot/" + item.name + "/Button";
        }

        static string Dynamic(DynamicTextType text)
        {
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(text);
        }

        [Fact]
        public void DemonGodsListClaimInviteFriendsAndFight()
        {
            // 剑心 found 炎魔 (alive, nobody invited yet) and helped kill 月影's 冰魔 (its reward waits, 10 friend points)
            using (Harness h = CityTests.InCity((s, r) => r.Social.Friends.Add(FriendRoleId)))
            {
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton105"), Logged(h));
                h.Host.RunFrames(2);
                Assert.Equal(new[] { "魔神·冰魔:" + Dynamic(DynamicTextType.get_reward), "魔神·炎魔:" + Dynamic(DynamicTextType.demonoItem_invite_friend) }, Gods(h));
                Assert.Contains("20", Label(h, Panels + "demon_god/FriendPoint"));

                // the reward of the dead god: the reward popup, the god leaves the list, 10 friend points paid
                Assert.True(h.Host.Click(GodButton(h, "魔神·冰魔")));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null && Gods(h).Length == 1, 5), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.RewardPopupPanel_1), Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1"));
                Assert.True(h.Host.RunUntil(() => Label(h, Panels + "demon_god/FriendPoint").EndsWith("10"), 5));
                Assert.Equal(2, h.GameServer.State.FindRole(RoleId).Items.Single(i => i.Id == 30007).Count);

                // invite a friend to the god found: the friend list, pick 月影, send; the god can be fought now
                Assert.True(h.Host.Click(GodButton(h, "魔神·炎魔")));
                h.Host.RunFrames(2);
                string invite = Panels + "demon_invite_friend/";
                Transform friends = h.Host.Find(invite + "List/ListRoot").transform;
                Assert.Equal(1, friends.childCount);
                Assert.Equal("月影", friends.GetChild(0).GetComponent<FriendListBar>().txt_playername.text);
                Assert.False(h.Host.Find(invite + "BtnInvite").GetComponent<UIButton>().isEnabled);
                Assert.True(h.Host.Click(invite + "List/ListRoot/" + friends.GetChild(0).name));
                Assert.True(h.Host.Find(invite + "BtnInvite").GetComponent<UIButton>().isEnabled);
                Assert.True(h.Host.Click(invite + "BtnInvite"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "demon_god") && Gods(h).SequenceEqual(new[] { "魔神·炎魔:" + Dynamic(DynamicTextType.goddessitem_fight) }), 5), Logged(h));
                Assert.Equal(new[] { "月影" }, h.GameServer.State.Campaign.DemonGods[0].Invited);
                Assert.True(h.Host.Click(Panels + "demon_god/BtnClose"));
                Assert.True(h.Host.Find(Hud.TrimEnd('/')).activeSelf);
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton105"), Logged(h));
                h.Host.RunFrames(2);

                // the fight: the request for the god, its fight data and answer, the god's scene
                Assert.True(h.Host.Click(GodButton(h, "魔神·炎魔")));
                Assert.True(h.Host.RunUntil(() => Game.Battle.type == ZM_FIGHT_DATA_TYPE.GOD && Application.loadedLevelName == "level_1_3", 10), Logged(h));
                h.Host.RunFrames(60);
                Assert.Equal(4, h.GameServer.State.Campaign.DemonGods[0].Attacks);
                NoExceptions(h);
            }
        }

        /// <summary>The rows of item icons of the mop-up panel (one a mop-up).</summary>
        static int MopUpRows(Harness h, string panel)
        {
            return h.Host.Find(panel + "Container/ListRoot").transform.childCount;
        }

        [Fact]
        public void MopUpCostsIngotsBelowTheVipThatFreesItAndRepeatsFromItsPanel()
        {
            // level 2 won with three stars; VIP 0: a mop-up costs 10 ingots (the role has 30). No demon god found
            // (one the role found would befall after the mop-up instead of the next one)
            using (Harness h = CityTests.InCity(Progress(2, (s, r) => s.Campaign.DemonGods.Clear())))
            {
                OpenMap(h);
                string panel = OpenLevel(h, 0, 1);
                Assert.True(Active(h, panel + "Buttons/MopUp/BtnMopUp"));
                Assert.True(h.Host.Click(panel + "Buttons/MopUp/BtnMopUp"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_mop_up), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                string mopUp = Map + "InstanceMopUpPanel(Clone)/";
                Assert.True(h.Host.RunUntil(() => Active(h, mopUp.TrimEnd('/')) && MopUpRows(h, mopUp) == 1, 10), Logged(h));
                Assert.Null(h.Host.Find(panel.TrimEnd('/')));
                Assert.Contains("260", Label(h, mopUp + "Container/Obtain"));    // the level's coins
                Assert.Contains("80", Label(h, mopUp + "Container/Obtain"));     // and experience
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 20 && Game.PlayerData.m_i32Vigor == 74, 5));

                // again from the mop-up panel (its loot replaces the last): 10 more ingots, a second fight today
                Assert.True(h.Host.RunUntil(() => h.Host.Find(mopUp + "Buttons/BtnMopUp").GetComponent<UIButton>().isEnabled, 5));
                Assert.True(h.Host.Click(mopUp + "Buttons/BtnMopUp"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 10 && Game.PlayerData.GetLevelNormalPanel(0, 1).m_i32FightNum == 2, 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => MopUpRows(h, mopUp) == 1 && h.Host.Find(mopUp + "Buttons/BtnMopUp").GetComponent<UIButton>().isEnabled, 5));
                Assert.Contains("260", Label(h, mopUp + "Container/Obtain"));
                NoExceptions(h);
            }

            // VIP 3 opens free mop-ups (mop-ups without three stars stay closed, as shipped): five at once, no ingots
            using (Harness h = CityTests.InCity(Progress(2, (s, r) =>
            {
                s.Campaign.DemonGods.Clear();
                r.VipLevel = 3;
                s.City.VipOpenLevels[(int)VIPPrerogativeDesc.FreeMopUpInstanceOpenLevel - 22] = 3;
            })))
            {
                OpenMap(h);
                string panel = OpenLevel(h, 0, 1);
                Assert.True(h.Host.Click(panel + "Buttons/MopUp/BtnMopUp5Times"));
                string mopUp = Map + "InstanceMopUpPanel(Clone)/";
                Assert.True(h.Host.RunUntil(() => h.Host.Find(mopUp.TrimEnd('/')) != null && MopUpRows(h, mopUp) == 5, 20), Logged(h));
                Assert.Equal(5, Session(h).Requests.Count(r => r == ZM_CPID.ZM_CID_CAMPAIGN_FIGHT));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32Vigor == 50, 5));
                Assert.Equal(30, Game.PlayerData.m_i32RMB);
                NoExceptions(h);
            }
            // vigor for two of the five: the run stops at the third with the vigor popup, and the panel's button works again
            using (Harness h = CityTests.InCity(Progress(2, (s, r) =>
            {
                s.Campaign.DemonGods.Clear();
                r.VipLevel = 3;
                r.Vigor = 12;
                s.City.VipOpenLevels[(int)VIPPrerogativeDesc.FreeMopUpInstanceOpenLevel - 22] = 3;
            })))
            {
                OpenMap(h);
                Assert.True(h.Host.Click(OpenLevel(h, 0, 1) + "Buttons/MopUp/BtnMopUp5Times"));
                string mopUp = Map + "InstanceMopUpPanel(Clone)/";
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel"), 20), Logged(h));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.vigor_lack), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.Equal(2, Session(h).Requests.Count(r => r == ZM_CPID.ZM_CID_CAMPAIGN_FIGHT));
                Assert.True(h.Host.Find(mopUp + "Buttons/BtnMopUp").GetComponent<UIButton>().isEnabled);
                NoExceptions(h);
            }
        }
    }
}
