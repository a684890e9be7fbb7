using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The battle (the level scenes, js_scene_control/csSceneControl, BattleController and its procedures,
    /// the HUD, the result and revive panels) through the host and the stand-in game server: the role enters the
    /// city, then asks for a campaign fight as the start-fight panel does.</summary>
    public class BattleTests
    {
        const ulong RoleId = 281474976710657;
        const string Hud = "UIRoot/Camera/";
        const string Panels = "UIRoot/Camera/PanelRoot/";

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        static void NoExceptions(Harness h)
        {
            lock (h.Log) Assert.False(h.Log.Any(l => l.StartsWith("[Exception]")), string.Join("\n", h.Log.Where(l => l.StartsWith("[Exception]"))));
        }

        /// <summary>The campaign fight request of the start-fight panel (normal chapter, level index), then the
        /// level's scene with its HUD up.</summary>
        static void Fight(Harness h, int campaign, int level, string scene)
        {
            Game.NetworkRequest.RequestBattleSmallCopy(false, campaign, level, 0, string.Empty);
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == scene && Scene() != null && Role() != null, 10), Logged(h));
        }

        static csSceneControl Scene() { return csCommon.m_jsSceneControl; }
        static js_ai_role Role() { return Scene() == null ? null : Scene().m_jsRoleAI; }
        static js_ai_role[] Monsters() { return Scene().m_pMonsterArray.Cast<js_ai_role>().ToArray(); }

        static object Procedure()
        {
            GameObject c = GameObject.Find("BattleController");
            return c == null ? null : typeof(BattleController).GetField("_currentProcedure", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c.GetComponent<BattleController>());
        }

        /// <summary>A finger on the scene at a point of the ground, as the main camera sees it.</summary>
        static void Tap(Harness h, Vector3 world)
        {
            Input.Tap(0, Camera.main.WorldToScreenPoint(world));
            h.Host.RunFrames(3);
        }

        /// <summary>Runs the fight, the role attacking the first monster every few frames, until the condition holds.</summary>
        static bool FightUntil(Harness h, Func<bool> condition, int frames = 3000)
        {
            for (int i = 0; i < frames && !condition(); i += 10)
            {
                if (Scene() != null && Scene().m_pMonsterArray != null && Scene().m_pMonsterArray.Count > 0 && Role() != null)
                    Input.Tap(0, Camera.main.WorldToScreenPoint(Monsters()[0].m_vTransform.position));
                h.Host.RunFrames(10);
            }
            return condition();
        }

        /// <summary>Runs frames until the condition holds (at most <paramref name="frames"/>).</summary>
        static bool Frames(Harness h, Func<bool> condition, int frames)
        {
            for (int i = 0; i < frames && !condition(); i++) h.Host.RunFrames(1);
            return condition();
        }

        static float Distance(js_ai_role a, js_ai_role b)
        {
            return Vector3.Distance(a.m_vTransform.position, b.m_vTransform.position);
        }

        static bool Active(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            return go != null && go.activeInHierarchy;
        }

        static string Label(Harness h, string path)
        {
            return h.Host.Find(path).GetComponent<UILabel>().text;
        }

        [Fact]
        public void TheFightAnswerLoadsTheLevelWhoseControllerStartsTheBattleAndTheHud()
        {
            using (Harness h = CityTests.InCity())
            {
                Fight(h, 0, 0, "level_1_1");
                GameSession s = h.GameServer.Sessions.Last();
                Assert.Contains(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT, s.Requests);
                Assert.Equal(ZM_FIGHT_DATA_TYPE.NORMAL, Game.Battle.type);
                Assert.Equal("level_1_1", BattleDataInfo.battledata.m_szPrefabName);

                // js_scene_control gave the battle's procedures the scene's delegates; the controller runs the battle
                BattleControllerDelegates d = Game.battleControllerData.battleSceneDelegates;
                Assert.NotNull(d.Pause);
                Assert.NotNull(d.GetMonstersInRadius);
                Assert.IsType<BattleProcedureBattle>(Procedure());

                // the role stands at its born point with the fight data's attributes; the HUD shows it
                Assert.Equal("剑心", Role().m_vTransform.name);
                Assert.Equal(1000 + 100 * 11, Role().m_Char.GetMaxHp());
                Assert.True(Active(h, Hud + "MyInfo"));
                Assert.Equal("12", Label(h, Hud + "MyInfo/Level"));
                Assert.True(Active(h, Hud + "SkillPanel/Skill1"));
                Assert.True(Active(h, Hud + "SkillPanel/Skill2"));
                Assert.False(Active(h, Hud + "SkillPanel/Skill3"));   // no fashion skill
                NoExceptions(h);
            }
        }
    
        [Fact]
        public void WavesSpawnTheAiBringsTheMonstersToTheRoleAndTheRolesAttacksKillThem()
        {
            using (Harness h = CityTests.InCity())
            {
                Fight(h, 0, 1, "level_1_2");
                // the first wave: two goblins at their born points, the HUD counts the wave
                Assert.True(Frames(h, () => Scene().m_pMonsterArray.Count == 2, 300), Logged(h));
                Assert.Equal("1/2", Label(h, Hud + "BattleProcess/Label"));
                js_ai_role goblin = Monsters()[0];
                float far = Distance(goblin, Role());
                int hp = Role().m_Char.GetHp();

                // their AI walks them to the role and attacks it
                Assert.True(Frames(h, () => Role().m_Char.GetHp() < hp, 1500), Logged(h));
                Assert.True(Distance(goblin, Role()) < far);
                Assert.Equal(Role().m_Char.GetHp(), Game.PlayerData.GetFightPanel().m_i32Hp);

                // the role's attacks (a tap on a monster) hurt and kill them; then the second wave comes
                int goblinHp = goblin.m_Char.GetHp();
                Assert.True(FightUntil(h, () => goblin.m_Char.GetHp() < goblinHp, 300), Logged(h));
                Assert.True(FightUntil(h, () => goblin.m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD, 1500), Logged(h));
                Assert.True(FightUntil(h, () => Label(h, Hud + "BattleProcess/Label") == "2/2", 1500), Logged(h));
                NoExceptions(h);
            }
        }
    
        [Fact]
        public void TheSkillButtonCastsWithTheManaTheKillsGiveAndTheHudShowsItsCooldown()
        {
            using (Harness h = CityTests.InCity())
            {
                Fight(h, 0, 1, "level_1_2");
                // no mana yet: the skill can't be cast and its button shows it
                Assert.Equal(0, Role().m_Char.GetMp());
                Assert.True(Active(h, Hud + "SkillPanel/Skill1/CD/Unavailable"));
                h.Host.Click(Hud + "SkillPanel/Skill1");
                h.Host.RunFrames(5);
                Assert.NotEqual((int)CHAR_STATE.SKILL, Role().m_Char.m_pBaseAttr[3]);

                // a killed goblin drops a mana ball the role takes in
                Assert.True(FightUntil(h, () => Role().m_Char.GetMp() >= 15, 2500), Logged(h));
                Assert.True(Frames(h, () => !Active(h, Hud + "SkillPanel/Skill1/CD/Unavailable"), 30));
                Assert.True(Frames(h, () => Scene().m_pMonsterArray.Count > 0, 600));
                js_ai_role target = Monsters()[0];
                Assert.True(Frames(h, () => Distance(target, Role()) < 4, 900), Logged(h));
                int hp = target.m_Char.GetHp();

                // the skill button: the skill's action, its mana paid, its 6 s cooldown on the button, damage around
                Assert.True(h.Host.Click(Hud + "SkillPanel/Skill1"));
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.SKILL, 10), Logged(h));
                Assert.Equal(1u, Scene().m_BattleOperate.m_pu32CallSkillNum[0]);
                Assert.Equal(15u, Scene().m_BattleOperate.m_MpBase.m_u32ReduceTotal);
                h.Host.RunFrames(2);
                Assert.Equal("6", Label(h, Hud + "SkillPanel/Skill1/CD/Time"));
                Assert.True(Frames(h, () => target.m_Char.GetHp() < hp, 40), Logged(h));
                Assert.True(Frames(h, () => Label(h, Hud + "SkillPanel/Skill1/CD/Time") == "", 200));
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheAutoFightButtonHandsTheRoleToItsAiWhichWinsTheFight()
        {
            // a level won before: its auto fight needs no VIP level
            using (Harness h = CityTests.InCity((s, r) => { r.CampaignProgress = 2; r.City.MainTaskProgress = 2; }))
            {
                Fight(h, 0, 1, "level_1_2");
                Assert.True(h.Host.Click(Hud + "BtnAutoFight"), Logged(h));
                h.Host.RunFrames(2);
                Assert.Equal(1, Role().m_blAutoFight);
                Assert.Equal("托管中", Label(h, Hud + "BtnAutoFight/Name"));
                // no taps: the next blow comes within the first's combo window, no QTE click waited for
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.ATTACK && Role().m_Char.CharGetAnimationString() == "gongji2", 600), Logged(h));
                NoExceptions(h);
                // the role's AI fights both waves, its blows not broken off by the wolf's, and charges at an enemy near
                bool charged = false;
                Assert.True(Frames(h, () => (charged |= Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.CHARGE) && Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1, 3000), Logged(h));
            }
        }
    
        [Fact]
        public void KeptAttackingTheRolesNormalAttackChainsItsSecondAndThirdBlow()
        {
            using (Harness h = CityTests.InCity())
            {
                Fight(h, 0, 1, "level_1_2");
                Assert.True(Frames(h, () => Scene().m_pMonsterArray.Count > 0, 300), Logged(h));
                List<string> blows = new List<string>();
                Assert.True(FightUntil(h, () =>
                {
                    cCharacter c = Role().m_Char;
                    string blow = c.m_pBaseAttr[3] == (int)CHAR_STATE.ATTACK ? c.CharGetAnimationString() : null;
                    if (blow != null && (blows.Count == 0 || blows.Last() != blow)) blows.Add(blow);
                    return string.Join(",", blows).Contains("gongji1,gongji2,gongji3");
                }, 1500), string.Join(",", blows));
                NoExceptions(h);
            }
        }

        [Fact]
        public void AClickRunsThereADoubleClickRollsAndASwipeCharges()
        {
            // rolling and charging are open from main task progress 1
            using (Harness h = CityTests.InCity((s, r) => r.City.MainTaskProgress = 2))
            {
                Fight(h, 0, 0, "level_1_1");
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.IDLE, 200), Logged(h));

                // a click on the ground: the role (after the swing a click starts with) runs to that point
                Vector3 start = Role().m_vTransform.position, dest = start + new Vector3(6, 0, 2);
                Tap(h, dest);
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.RUN, 60), Logged(h));
                Assert.True(Frames(h, () => Vector3.Distance(Role().m_vTransform.position, dest) < 1f, 200), Logged(h));
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.IDLE, 100));

                // two clicks in quick succession: a roll
                Tap(h, dest + new Vector3(-3, 0, 0));
                Tap(h, dest + new Vector3(-3, 0, 0));
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.ROLL, 10), Logged(h));
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.IDLE, 200));

                // a swipe across a tenth of the screen: a charge that way
                int wait = 0;
                ZM.Host.Program.Execute(h.Host, "swipe 640 360 896 360", ref wait);
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.CHARGE, 10), Logged(h));
                NoExceptions(h);
            }
        }
    
        [Fact]
        public void AWonFightAsksItsRewardShowsItAndReturnsToTheCity()
        {
            // no demon god of the role's finding, which would come down on its return
            using (Harness h = CityTests.InCity((s, r) => s.Campaign.DemonGods.RemoveAll(g => g.Finder == r.Name)))
            {
                Role role = h.GameServer.State.FindRole(RoleId);
                uint money = role.Money;
                Fight(h, 0, 1, "level_1_2");
                Assert.True(FightUntil(h, () => Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1, 4000), Logged(h));

                // the fight's end: its result, checked by the server, earns the level's reward, shown on the result panel
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "battle_result/BtnReturn"), 15), Logged(h));
                Assert.Equal("common_pic_wintxt", h.Host.Find(Panels + "battle_result/Result").GetComponent<UISprite>().spriteName);
                Assert.Equal("260", Label(h, Panels + "battle_result/Lines/Line1/Value"));
                Assert.Equal("80", Label(h, Panels + "battle_result/Lines/Line2/Value"));
                Assert.Equal("1", Label(h, Panels + "battle_result/LastLine/ItemIcons(Clone)/Stack/StackNum"));
                Assert.Equal(money + 260, role.Money);
                Assert.Equal(money + 260, Game.PlayerData.m_u32Money);
                Assert.Contains(role.Items, i => i.Id == 30006 && i.Count == 1);

                // return: the role leaves the level, then the city
                Assert.True(h.Host.Click(Panels + "battle_result/BtnReturn"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City", 15), Logged(h));
                NoExceptions(h);
            }
        }
    
        [Fact]
        public void WinningTheMainTasksLevelMakesTheTaskReadyToHandIn()
        {
            // progress 1: the task's goal is the second level (the level table's task_progress), won before, so auto fight
            using (Harness h = CityTests.InCity((s, r) => { r.CampaignProgress = 2; r.City.MainTaskProgress = 1; }))
            {
                Fight(h, 0, 1, "level_1_2");
                Assert.Equal(ZM_TASK_STATE.ALREADY, ((cs_task_base)Game.PlayerData.m_TaskArray[0]).m_i32State);
                Assert.True(h.Host.Click(Hud + "BtnAutoFight"), Logged(h));
                Assert.True(Frames(h, () => Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1, 3000), Logged(h));
                Assert.True(h.Host.RunUntil(() => ((cs_task_base)Game.PlayerData.m_TaskArray[0]).m_i32State == ZM_TASK_STATE.SUBMIT, 15), Logged(h));
                Assert.Equal(1002u, ((cs_task_base)Game.PlayerData.m_TaskArray[0]).m_u32ID);
            }
        }
    
        [Fact]
        public void AFallenRoleIsOfferedARevivalItsFreeOneReturnsToTheFightAndRefusingEndsIt()
        {
            // a frail role (100 HP), whose progress opens the refight
            using (Harness h = CityTests.InCity((s, r) => { s.FightCareers[0].Attrs[3] = 100; s.FightCareers[0].AttrsPerLevel[3] = 0; r.City.MainTaskProgress = 2; r.Rmb = 25; }))
            {
                Fight(h, 0, 0, "level_1_1");
                Assert.Equal(1, Game.PlayerData.GetFightPanel().FreeReviveTimes);

                // the goblins kill it: after its dying the revive panel, the fight paused, the level's free revival offered
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD, 3000), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "player_revive"), 10), Logged(h));
                Assert.IsType<BattleProcedureWaitRevive>(Procedure());
                Assert.True(Scene().IsPause());
                Assert.Equal("复  活", Label(h, Panels + "player_revive/Cost"));

                // revive: the server grants it, the role stands again with full HP and the fight goes on
                Assert.True(h.Host.Click(Panels + "player_revive/BtnRevive"));
                Assert.True(h.Host.RunUntil(() => Procedure() is BattleProcedureBattle, 10), Logged(h));
                Assert.False(Scene().IsPause());
                Assert.Equal(100, Role().m_Char.GetHp());
                Assert.False(Active(h, Panels + "player_revive"));
                Assert.Equal(1, h.GameServer.FightOf(h.GameServer.State.FindRole(RoleId)).Revives);
                Assert.Equal(0, Game.PlayerData.GetFightPanel().FreeReviveTimes);

                // fallen again, the revival costs 20 ingots: refused by the server, the lack of ingots shows; paid, the ingots left show
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD, 3000), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "player_revive"), 10), Logged(h));
                Role server = h.GameServer.State.FindRole(RoleId);
                server.Rmb = 10;
                Assert.True(h.Host.Click(Panels + "player_revive/BtnRevive"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                string ingotLack = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.gold_ingot_lack);
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel/Title") && Label(h, "PromptUIRoot/PopupPanel/Title") == ingotLack, 10), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnClose"));
                server.Rmb = 25;
                Assert.True(h.Host.Click(Panels + "player_revive/BtnRevive"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Procedure() is BattleProcedureBattle && Game.PlayerData.m_i32RMB == 5, 10), Logged(h));

                // and again: giving up ends the fight as lost
                Assert.True(Frames(h, () => Role().m_Char.m_pBaseAttr[3] == (int)CHAR_STATE.DEAD, 3000), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "player_revive"), 10), Logged(h));
                Assert.True(h.Host.Click(Panels + "player_revive/BtnClose"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "battle_result/BtnRefight"), 15), Logged(h));
                Assert.Equal(0, Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
                Assert.True(Active(h, Panels + "battle_result/FailedBack"));
                // the ways to grow stronger that the defeat table names for the role's progress
                Transform guide = h.Host.Find(Panels + "battle_result/DefeatedGuide").transform;
                Assert.Equal(new[] { "装备穿戴", "装备进化", "装备升级" }, guide.Cast<Transform>().Select(b => b.Find("Title/Name").GetComponent<UILabel>().text));

                // refight: the same level again
                Assert.True(h.Host.Click(Panels + "battle_result/BtnRefight"));
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Last().Requests.Count(r => r == ZM_CPID.ZM_CID_CAMPAIGN_FIGHT) == 2, 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_1_1" && Role() != null && Role().m_Char != null && Role().m_Char.GetHp() == 100 && Procedure() is BattleProcedureBattle, 10), Logged(h));
                NoExceptions(h);
            }
        }
    
        [Fact]
        public void TheFirstLevelsGuideStopsTheFightWhenAnEnemyComesNearAndPointsAtTheSkillButton()
        {
            using (Harness h = CityTests.InCity())
            {
                Fight(h, 0, 0, "level_1_1");
                Assert.Equal(1, BattleDataInfo.battledata.m_i32BattleGuideID);

                // a goblin within 8 of the role: the guide shows, the fight and time stop, taps reach the scene too
                Assert.True(Frames(h, () => Active(h, Panels + "BattleGuide(Clone)"), 1500), Logged(h));
                Assert.True(Monsters().Any(m => Distance(m, Role()) <= 8));
                Assert.Equal("敌人靠近了! 点击技能按钮释放技能", Label(h, Panels + "BattleGuide(Clone)/Text"));
                Assert.True(Scene().IsPause());
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(AcceptInputMode.Tutorial, Scene().m_acceptInputMode);
                int frame = Game.PlayerData.GetFightPanel().m_iFrames;
                h.Host.RunFrames(30);
                Assert.Equal(frame, Game.PlayerData.GetFightPanel().m_iFrames);

                // the skill button it points at: the guide ends and the fight goes on
                Assert.True(h.Host.Click(Hud + "SkillPanel/Skill1"));
                Assert.True(Frames(h, () => !Scene().IsPause(), 5), Logged(h));
                Assert.Null(h.Host.Find(Panels + "BattleGuide(Clone)"));
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(AcceptInputMode.Normal, Scene().m_acceptInputMode);
                h.Host.RunFrames(10);
                Assert.True(Game.PlayerData.GetFightPanel().m_iFrames > frame);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheBossLevelStopsForTheBossesStoryADoubleTapSkipsItAndItsDeathHasOneToo()
        {
            using (Harness h = CityTests.InCity())
            {
                Fight(h, 0, 2, "level_1_3");

                // the goblins' wave beaten, the boss's coming plays its story: the fight paused, the cameras off
                Assert.True(FightUntil(h, () => GameObject.Find("story_ui") != null, 4000), Logged(h));
                Assert.Equal("食人魔首领: 谁敢闯进我的巢穴!", GameObject.Find("story_ui").GetComponentInChildren<UILabel>().text);
                Assert.True(Scene().IsPause());
                Assert.Null(Camera.main);
                Assert.Equal(AcceptInputMode.Story, Scene().m_acceptInputMode);

                // a double tap skips it: the fight goes on, the boss is there
                for (int i = 0; i < 2; i++)
                {
                    Input.Tap(0, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                    h.Host.RunFrames(3);
                }
                Assert.True(Frames(h, () => !Scene().IsPause(), 10), Logged(h));
                Assert.Null(GameObject.Find("story_ui"));
                Assert.True(Frames(h, () => Monsters().Any(m => m.m_Char.m_pBaseAttr[2] == (int)CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS), 300), Logged(h));

                // at half its HP the boss turns into its raging stage, keeping its HP
                js_ai_role boss = Monsters().First(m => m.m_Char.m_pBaseAttr[2] == (int)CHAR_STATE_MACHINE_TYPE.MONSTER_BOSS);
                int max = boss.m_Char.GetMaxHp();
                Assert.True(FightUntil(h, () => Monsters().Any(m => m.m_vTransform.name == "boss_ogre_1"), 4000), Logged(h));
                js_ai_role raging = Monsters().First(m => m.m_vTransform.name == "boss_ogre_1");
                Assert.InRange(raging.m_Char.GetHp(), 1, max / 2);
                Assert.DoesNotContain(boss, Monsters());

                // the boss killed: its death's story, not to be skipped, ends by itself; then the fight is won
                Assert.True(FightUntil(h, () => GameObject.Find("story_ui") != null, 6000), Logged(h));
                Assert.Equal("食人魔首领倒下了, 森林恢复了平静.", GameObject.Find("story_ui").GetComponentInChildren<UILabel>().text);
                Assert.True(Frames(h, () => GameObject.Find("story_ui") == null, 200), Logged(h));
                Assert.True(Frames(h, () => Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1, 300), Logged(h));
                NoExceptions(h);
            }
        }
    
        [Fact]
        public void PauseStopsTheFightContinueResumesItAndQuittingEndsItAsLostBackInTheCity()
        {
            using (Harness h = CityTests.InCity())
            {
                Role role = h.GameServer.State.FindRole(RoleId);
                uint money = role.Money;
                Fight(h, 0, 1, "level_1_2");
                h.Host.RunFrames(60);

                // pause: the pause panel, the fight and time stopped
                Assert.True(h.Host.Click(Hud + "BtnPause"));
                Assert.True(Active(h, Hud + "PausePanel"));
                Assert.True(Scene().IsPause());
                Assert.Equal(0f, Time.timeScale);
                int frame = Game.PlayerData.GetFightPanel().m_iFrames;
                h.Host.RunFrames(30);
                Assert.Equal(frame, Game.PlayerData.GetFightPanel().m_iFrames);

                // continue: the fight goes on
                Assert.True(h.Host.Click(Hud + "PausePanel/BtnContinue"));
                Assert.False(Active(h, Hud + "PausePanel"));
                Assert.Equal(1f, Time.timeScale);
                h.Host.RunFrames(10);
                Assert.True(Game.PlayerData.GetFightPanel().m_iFrames > frame);

                // quit: the fight reported lost (no reward), the role back in the city
                Assert.True(h.Host.Click(Hud + "BtnPause"));
                Assert.True(h.Host.Click(Hud + "PausePanel/BtnExitFight"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null, 15), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.GameServer.FightOf(role) == null, 5), Logged(h));
                Assert.Contains(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD, h.GameServer.Sessions.Last().Requests);
                Assert.Equal(0, Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
                Assert.Equal(money, role.Money);
                Assert.Null(BattleDataInfo.battledata);
                NoExceptions(h);
            }
        }

        [Fact]
        public void ALostConnectionMidFightIsRetriedThroughTheReconnectSceneWhichStartsTheFightAgainAndItsRewardCounts()
        {
            using (Harness h = CityTests.InCity((s, r) => s.Campaign.DemonGods.RemoveAll(g => g.Finder == r.Name)))
            {
                Role role = h.GameServer.State.FindRole(RoleId);
                uint money = role.Money;
                Fight(h, 0, 1, "level_1_2");
                Assert.True(FightUntil(h, () => Scene().m_pMonsterArray.Count > 0, 1000), Logged(h));

                // the server drops the connection: the default reconnect popup over the fight, which goes on alone
                h.GameServer.Sessions.Last().Close();
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/PopupPanel") != null, 10), Logged(h));
                int frame = Game.PlayerData.GetFightPanel().m_iFrames;
                h.Host.RunFrames(30);
                Assert.True(Game.PlayerData.GetFightPanel().m_iFrames > frame);

                // retry (once its countdown is over): the reconnect scene logs in again and loads the level anew
                string retry = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1);
                Assert.True(h.Host.RunUntil(() => Label(h, "PromptUIRoot/PopupPanel/BtnLeft/Label") == retry, 20), Logged(h));
                csSceneControl before = Scene();
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "reconnect", 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_1_2" && Scene() != before && Role() != null && Role().m_Char != null, 10), Logged(h));
                Assert.Equal(new[] { ZM_CPID.ZM_CID_AUTH_SESSION, ZM_CPID.ZM_CID_LOGIN2 }, h.GameServer.Sessions.Last().Requests);
                Assert.Equal(Role().m_Char.GetMaxHp(), Role().m_Char.GetHp());

                // the fight, the server's still, is won and rewarded
                Assert.True(FightUntil(h, () => Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1, 4000), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "battle_result/BtnReturn"), 15), Logged(h));
                Assert.Equal(money + 260, role.Money);
                NoExceptions(h);
            }
        }

        [Fact]
        public void AMultiplayerFightAdvancesOnlyByTheServersFramesWhichBringThePlayersTapsBack()
        {
            // level 1002 played by the account's two roles, at the scene's born points _1 and _2
            using (Harness h = CityTests.InCity((s, r) => s.Levels.First(l => l.Id == 1002).MultiPlayer = true))
            {
                h.GameServer.FrameMs = 5;
                Fight(h, 0, 1, "level_1_2");
                Role role = h.GameServer.State.FindRole(RoleId);
                Assert.Equal(1, Game.PlayerData.m_csFightData.m_blMultiPlayer);
                Assert.Equal(new[] { "剑心", "月影" }, Game.PlayerData.m_csFightData.m_pcsFightRole.Select(r => r.m_szName).ToArray());
                Assert.Equal("剑心", Role().m_vTransform.name);
                Vector3 start = Role().m_vTransform.position;
                Assert.Equal(GameObject.Find("RoleBornPoint_1").transform.position, start);
                Assert.Equal(GameObject.Find("RoleBornPoint_2").transform.position, GameObject.Find("月影").transform.position);

                // the server's clock stopped: the fight stands still, a tap waits at the server
                GameTcpServer.FrameClock clock = h.GameServer.FramesOf(role);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GetFightPanel().m_iFrames > 30, 10), Logged(h));
                clock.Timer.Change(Timeout.Infinite, Timeout.Infinite);
                Thread.Sleep(50);   // a frame being dealt
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GetFightPanel().m_iFrames == clock.Frame, 5), Logged(h));
                int frame = Game.PlayerData.GetFightPanel().m_iFrames, state = Role().m_Char.m_pBaseAttr[3];
                Vector3 dest = start + new Vector3(-6, 0, 2);
                Tap(h, dest);
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Last().Requests.Contains(ZM_CPID.ZM_CID_CONTROL_COMMAND), 5), Logged(h));
                h.Host.RunFrames(30);
                Assert.Equal(frame, Game.PlayerData.GetFightPanel().m_iFrames);
                Assert.Equal(state, Role().m_Char.m_pBaseAttr[3]);

                // the clock going again: a frame brings the tap back, and the role acts on it
                clock.Timer.Change(5, 5);
                Assert.True(h.Host.RunUntil(() => Vector3.Distance(Role().m_AiInput.m_DestPos, dest) < 0.01f && Role().m_Char.m_pBaseAttr[3] != state, 10), Logged(h));

                NoExceptions(h);
            }
        }

        /// <summary>A fighter of the fight rules: HP, attack (min = max), defense, crit level and damage, the fight
        /// constant 100; its scene's random numbers from a fixed seed.</summary>
        static cCharacter Fighter(int hp, int attack, int defense, int crit = 0, int critDamage = 0)
        {
            js_ai_role ai = new js_ai_role();
            ai.m_vjsSceneControl = new csSceneControl { m_Random = new csRandom(12345) };
            ai.m_jsRoleConfig = new GameObject("fighter").AddComponent<js_role_config>();
            cCharacter c = new cCharacter();
            c.Init();
            c.m_aiRole = ai;
            ai.m_Char = c;
            c.SetMaxHp(hp);
            c.SetHp(hp);
            c.m_pBattleAttr[6].Set(attack);
            c.m_pBattleAttr[7].Set(attack);
            c.m_pBattleAttr[8].Set(defense);
            c.m_pBattleAttr[14].Set(crit);
            c.m_pBattleAttr[15].Set(critDamage);
            c.m_u32FightProb.Set(100);
            return c;
        }

        [Fact]
        public void AHitDealsTheAttackReducedByTheDefenseScaledByTheSkillAndCritsDoubleIt()
        {
            GameStatics.Reset();
            cCharacter attacker = Fighter(1000, 100, 0), defender = Fighter(500, 10, 50);
            int[] effect = new int[4];

            // attack * c / (defense + c): 100 * 100 / 150
            cCharacter.CharAttack(attacker, null, defender, effect, "shouji", 10, "dead", 1, 1.0f);
            Assert.Equal(66, effect[0]);
            Assert.Equal(0, effect[1]);
            Assert.Equal(434, defender.GetHp());
            Assert.Equal((int)CHAR_STATE.HITTED, defender.m_pBaseAttr[3]);
            Assert.Equal(10, defender.m_iHittedEnableFrames.Get());

            // a skill: its base damage plus its percent of the hit; a part hitting at half
            cCharacter.CharAttack(attacker, new[] { 10, 150 }, defender, effect, "shouji", 10, "dead", 1, 0.5f);
            Assert.Equal((10 + 66 * 150 / 100) / 2, effect[0]);
            Assert.Equal(434 - 54, defender.GetHp());

            // a crit (crit level far above the defender's constant) adds crit damage / c of the hit
            cCharacter critter = Fighter(1000, 100, 0, 1000000, 100);
            cCharacter.CharAttack(critter, null, defender, effect, "shouji", 10, "dead", 1, 1.0f);
            Assert.Equal(1, effect[1]);
            Assert.Equal(132, effect[0]);

            // HP stays within 0 and its top; at 0 the defender is dead
            defender.ModifyHp(10000);
            Assert.Equal(500, defender.GetHp());
            defender.SetHp(60);
            cCharacter.CharAttack(attacker, null, defender, effect, "shouji", 10, "dead", 1, 1.0f);
            Assert.Equal(0, defender.GetHp());
            Assert.Equal((int)CHAR_STATE.DEAD, defender.m_pBaseAttr[3]);
            Assert.Equal("dead", defender.CharGetAnimationString());
        }

        [Fact]
        public void AMonstersAiComesInThenRunsToItsEnemyAttacksInReachAndReactsToHits()
        {
            GameStatics.Reset();
            Transform enemy = new GameObject("enemy").transform, self = new GameObject("self").transform;
            enemy.position = new Vector3(5, 0, 5);
            int attack = 0, hitted = 0, walkRange = 0;
            cs_ai_command ai = new cs_ai_command();
            FnCastSkillEnable no = i => 0;
            FnGetSkillFrames frames = i => 10;
            FnIsTrue not = () => 0;
            ai.m_FnGetDestTransform = () => enemy;
            ai.m_FnGetTransform = () => self;
            ai.m_FnCastSkillEnable = ai.m_FnCastHorseSkillEnable = ai.m_FnCastSpecialAttackEnable = ai.m_FnCastChargeEnable = no;
            ai.m_FnCastRollEnable = ai.m_FnCastCatchEnable = ai.m_FnRunEnable = ai.m_FnHorseRunEnable = ai.m_FnHorseUpEnable = no;
            ai.m_FnHorseDownEnable = ai.m_FnHorseAttackEnable = ai.m_FnJumpoutEnable = ai.m_FnRoleAiEnable = no;
            ai.m_FnCastAttackEnable = i => attack;
            ai.m_FnCatchEnd = ai.m_FnGetSkillFrames = ai.m_FnGetHorseSkillFrames = ai.m_FnGetAttackFrames = ai.m_FnGetChargeFrames = frames;
            ai.m_FnGetRollFrames = ai.m_FnGetCatchFrames = ai.m_FnGetHittedFrames = ai.m_FnGetHorseUpFrames = ai.m_FnGetHorseDownFrames = frames;
            ai.m_FnGetRunAfterFrames = ai.m_FnGetJumpinFrames = ai.m_FnGetIntoFrames = ai.m_FnGetVictoryFrames = ai.m_FnGetIdleFrames = frames;
            ai.m_FnGetWeakFrames = ai.m_FnGetWeakOutFrames = frames;
            ai.m_FnIsBeHitted = () => { int v = hitted; hitted = 0; return v; };   // a hit is taken once
            ai.m_FnIsWalkRange = () => walkRange;
            ai.m_FnIsDead = ai.m_FnIsAnimationStop = ai.m_FnIsBackWalkRange = ai.m_FnIsRunStopRange = ai.m_FnIsQteAttack = not;
            ai.m_FnLookatEnemy = ai.m_FnIsBeCatched = not;
            ai.m_FnGetInput = () => null;
            ai.m_FnGetEnemyNum = ai.m_FnGetEnemyTotalNum = r => 1;
            ai.m_FnLookAtPoint = (x, y, z) => 0;
            ai.Init(AI_COMMAND_GENERATOR_ID.MONSTER_NORMAL, AI_COMMAND.RUN, false, AI_STATE_MACHINE_ID.NMS_WALK01, null);

            // it comes in, then (after its coming in) runs at its enemy
            Assert.Equal(AI_COMMAND.INTO, ai.Generator(1).m_AiCommandID);
            cAiCommand c = null;
            for (int f = 2; f < 40 && (c == null || c.m_AiCommandID != AI_COMMAND.RUN); f++) c = ai.Generator(f);
            Assert.Equal(AI_COMMAND.RUN, c.m_AiCommandID);
            Assert.Equal(enemy.position, c.m_DestPos);

            // within walking range it walks; its attack in reach, it attacks once it has walked two seconds
            walkRange = 1;
            int frame = 40;
            for (; frame < 60 && c.m_AiCommandID != AI_COMMAND.WALK; frame++) c = ai.Generator(frame) ?? c;
            Assert.Equal(AI_COMMAND.WALK, c.m_AiCommandID);
            attack = 1;
            int walked = frame;
            for (; frame < 200 && c.m_AiCommandID != AI_COMMAND.ATTACK; frame++) c = ai.Generator(frame) ?? c;
            Assert.Equal(AI_COMMAND.ATTACK, c.m_AiCommandID);
            Assert.InRange(frame - walked, 60, 64);

            // a hit stops it: it reacts to the hit
            hitted = 1;
            c = ai.Generator(frame);
            Assert.Equal(AI_COMMAND.HITTED, c.m_AiCommandID);
        }

        [Fact]
        public void TheFightIsWonWhenTheBossesOrEveryWaveAreDeadLostWhenTheRoleIsAndRevivingDependsOnTheFight()
        {
            GameStatics.Reset();
            csSceneControl scene = new csSceneControl();
            Func<string, object, object> set = (field, value) =>
            {
                typeof(csSceneControl).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(scene, value);
                return value;
            };
            Func<string, object[], int> call = (method, args) =>
                (int)typeof(csSceneControl).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, args);
            cs_packet_fight_data data = new cs_packet_fight_data();
            data.m_i32MonsterBornNum.Set(2);
            ArrayList monsters = new ArrayList();
            set("m_pMonsterArray", monsters);
            cs_Int32 born = (cs_Int32)typeof(csSceneControl).GetField("m_SafeDataMonsterBornNum", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);
            cs_Int32 bossDead = (cs_Int32)typeof(csSceneControl).GetField("m_SafeDataBossDeadNum", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);

            // no boss: won once every wave was born and no monster is left
            born.Set(1);
            Assert.Equal(0, call("IsVictory", new object[] { data }));
            born.Set(2);
            monsters.Add(new js_ai_role());
            Assert.Equal(0, call("IsVictory", new object[] { data }));
            monsters.Clear();
            Assert.Equal(1, call("IsVictory", new object[] { data }));

            // with bosses: won when every boss is dead, whatever else is left
            scene.m_SafeDataBossTotalNum.Set(1);
            monsters.Add(new js_ai_role());
            Assert.Equal(0, call("IsVictory", new object[] { data }));
            bossDead.Set(1);
            Assert.Equal(1, call("IsVictory", new object[] { data }));

            // lost when the role is dead
            js_ai_role role = new js_ai_role { m_Char = new cCharacter() };
            role.m_Char.Init();
            scene.m_jsRoleAI = role;
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.NORMAL;
            Assert.Equal(0, call("IsFailed", new object[0]));
            role.m_Char.m_pBaseAttr[3] = (int)CHAR_STATE.DEAD;
            Assert.Equal(1, call("IsFailed", new object[0]));

            // a campaign fight may be revived, an arena fight not, the guard only while its stone stands
            Assert.True(scene.CanRevive());
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.ARENA;
            Assert.False(scene.CanRevive());
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.GUARD;
            Game.PlayerData = new cs_player_data();
            Game.PlayerData.GetFightPanel().m_i32GuardHp = 0;
            Assert.False(scene.CanRevive());
            Game.PlayerData.GetFightPanel().m_i32GuardHp = 100;
            Assert.True(scene.CanRevive());
        }
    }
}
