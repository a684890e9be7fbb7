using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>Growth from the city through the host and the stand-in game server: the horse (info, skills, advance,
    /// the skill slot machine), the horoscope and souls (star positions, placing, upgrading, the sacrifice), fashions,
    /// runestone cultivation and the role's own info. 剑心 starts with the stand-in's growth showcase.</summary>
    public class GrowthTests
    {
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string P = "UIRoot/UICamera/PanelRoot/";

        static string Logged(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }
        static string Label(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            Assert.True(go != null, "no " + path + "\n" + Logged(h));
            return go.GetComponent<UILabel>().text;
        }
        static bool Active(Harness h, string path) { GameObject go = h.Host.Find(path); return go != null && go.activeInHierarchy; }
        static string Dynamic(DynamicTextType t, params string[] args) { return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(t, args); }
        static int Sent(Harness h, ZM_CPID id) { return h.GameServer.Sessions.Last().Requests.Count(r => r == id); }

        static void Click(Harness h, string path)
        {
            Assert.True(h.Host.Click(path), Logged(h));
        }

        static void NoExceptions(Harness h)
        {
            lock (h.Log) Assert.False(h.Log.Any(l => l.StartsWith("[Exception]")), string.Join("\n", h.Log.Where(l => l.StartsWith("[Exception]"))));
        }

        /// <summary>Clicks an object of a list (list items share their names), as the host's click does.</summary>
        static void Tap(GameObject go)
        {
            Assert.True(go.activeInHierarchy, go.name + " is not shown");
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        static GameObject Child(Harness h, string path, int index) { return h.Host.Find(path).transform.GetChild(index).gameObject; }

        /// <summary>In the city with every growth function open (main task progress 4) and the changes of <paramref name="more"/>.</summary>
        static Harness InCity(Action<GameState, Role> more = null)
        {
            return CityTests.InCity((s, r) =>
            {
                r.City.MainTaskProgress = 4;
                if (more != null) more(s, r);
            });
        }

        /// <summary>1. The mount button shows the horse and its skills; from VIP 1 it advances by itself, ingots standing
        /// in for the missing pills, until the bless is full; the slot machine spins for mount points, re-rolls a slot for
        /// ingots and gives the skill shown in all five slots its experience.</summary>
        [Fact]
        public void TheHorseShowsItsSkillsAdvancesAndLevelsItsSkillOnTheSlotMachine()
        {
            Role role = null;
            using (Harness h = InCity((s, r) =>
            {
                role = r;
                r.VipLevel = 1;
                r.Rmb = 100;
                r.Growth.Pills = 3;
                s.City.VipOpenLevels[0] = 1;      // 22: ingots for missing pills
                s.City.VipOpenLevels[17] = 1;     // 39: auto advance
                s.Growth.Horses[0].SuccessProb = 0;
                s.Growth.SmallCritProb = s.Growth.BigCritProb = 0;
                s.Growth.HorseSkills[1].Grade = 3;
            }))
            {
                Click(h, Hud + "BottomRightH/Buttons/FunctionButton2");
                Assert.Equal("小马驹", Label(h, P + "horse/MountName"));
                Assert.True(Active(h, P + "horse/Spells/Slot0"));
                Assert.False(Active(h, P + "horse/Spells/Slot1"));
                Click(h, P + "horse/Spells/Slot0/Frame/Icon");
                Assert.Equal(3, h.Host.Find(P + "horse_spell_list/List/ListRoot").transform.childCount);
                Assert.Equal("[00ff00]铁蹄", Child(h, P + "horse_spell_list/List/ListRoot", 0).GetComponent<HorseSpellItem>().SpellName.text);
                Click(h, P + "horse_spell_list/BtnClose");

                // advance: 2 pills, then ingots for 1 and 2 missing pills; the bless fills at the third
                h.Host.RunFrames(1);
                Click(h, P + "horse/Tabs/Tab1");
                Assert.Equal(Dynamic(DynamicTextType.HorseAdvvancePanel_advance_pill, "3"), Label(h, P + "horse_advance/PillNum"));
                Assert.True(Active(h, P + "horse_advance/BtnAdvance"));
                Click(h, P + "horse_advance/BtnAutoAdvance");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_csHorse.m_u32ID == 3002, 10), Logged(h));
                Assert.Equal(3, Sent(h, ZM_CPID.ZM_CID_HORSE_OPERATE));
                Assert.Equal(70, Game.PlayerData.m_i32RMB);
                Assert.Equal(0, role.Growth.Pills);
                Assert.Contains("战马", Label(h, P + "horse_advance/Current/MountName"));
                Assert.Equal(Dynamic(DynamicTextType.HorseAdvvancePanel_auto_advance), Label(h, P + "horse_advance/BtnAutoAdvance/Name"));

                // the slot machine: spin (10 mount points), re-roll slot 2 (5 ingots), collect: 铁蹄 in all five slots, 160 exp (level 2)
                string up = P + "horse_spell_upgrade/";
                h.Host.RunFrames(1);
                Click(h, P + "horse_advance/Tabs/Tab2");
                Assert.Equal(Dynamic(DynamicTextType.HorseSpellUpgradePanel_spell_point_ingot, "100", "70"), Label(h, up + "MountPoint"));
                Click(h, up + "BtnStartUpgrade");
                Assert.True(h.Host.RunUntil(() => Active(h, up + "BtnChangeSlot"), 10), Logged(h));
                Assert.Equal("601", Child(h, up + "Slots/Slot0/Items", 0).name);
                Assert.Equal(Dynamic(DynamicTextType.get_reward), Label(h, up + "BtnStartUpgrade/Name"));
                Assert.Equal(Dynamic(DynamicTextType.HorseSpellUpgradePanel_spell_point_ingot, "90", "70"), Label(h, up + "MountPoint"));
                Click(h, up + "Slots/Slot1/Toggle");
                Click(h, up + "BtnChangeSlot");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 65 && Active(h, up + "BtnChangeSlot"), 10), Logged(h));
                Click(h, up + "BtnStartUpgrade");
                Assert.True(h.Host.RunUntil(() => role.Growth.HorseSkills[0].Level == 2 && Game.PlayerData.m_csHorse.m_pcsPassiveSkill[0].m_i32Exp == 60, 10), Logged(h));
                Assert.Equal("+160", Child(h, up + "SpellRoot", 0).GetComponent<HorseSpellIcon>().ObtainExp.text);
                Assert.Equal(Dynamic(DynamicTextType.HorseSpellUpgradePanel_start_upgrade), Label(h, up + "BtnStartUpgrade/Name"));
                NoExceptions(h);
            }
        }

        /// <summary>The VIP gates of the horse: without the VIP level that opens them there is no auto advance, and
        /// missing pills are not made up with ingots (the pills' popup, nothing sent).</summary>
        [Fact]
        public void WithoutVipMissingPillsStopTheAdvance()
        {
            using (Harness h = InCity((s, r) => { r.Growth.Pills = 1; s.City.VipOpenLevels[0] = 1; s.City.VipOpenLevels[17] = 1; }))
            {
                Assert.True(GameUI.OpenPanel("horse_advance") != null);
                Assert.False(Active(h, P + "horse_advance/BtnAutoAdvance"));
                Assert.True(Active(h, P + "horse_advance/BtnAdvance"));
                Click(h, P + "horse_advance/BtnAdvance");
                h.Host.RunFrames(3);
                Assert.Equal(0, Sent(h, ZM_CPID.ZM_CID_HORSE_OPERATE));
                Assert.True(Active(h, "PromptUIRoot/RewardPopupPanel(Clone)"));
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheDisabledActivateButtonTakesNoClickFromTheHost()
        {
            using (Harness h = InCity())
            {
                Click(h, Hud + "BottomRightH/Buttons/FunctionButton33");
                Click(h, P + "horoscope/BtnActiveStarPos");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_i32StarPosProgress == 3, 5), Logged(h));
                Assert.False(h.Host.Click(P + "horoscope/BtnActiveStarPos"));      // 200 soul power left, too few
                h.Host.RunFrames(5);
                Assert.Equal(1, Sent(h, ZM_CPID.ZM_CID_STAR_POS_OPERATE));
            }
        }

        /// <summary>2. The horoscope activates the next star position with soul power, places a soul of the right type on
        /// an open one, upgrades the soul on another with a soul of the bag (told the result first), and the sacrifice
        /// gives a soul (free the first time), soul power when it fails, and from VIP 1 one sacrifice to every god.</summary>
        [Fact]
        public void TheHoroscopeOpensStarsPlacesAndUpgradesSoulsAndTheSacrificeGivesThem()
        {
            Role role = null;
            using (Harness h = InCity((s, r) =>
            {
                role = r;
                r.VipLevel = 1;
                r.Rmb = 100;
                r.Growth.StarSouls[0].Exp = 550;
                s.City.VipCounts[1][15] = 1;
                s.Growth.Gods[0].SuccessProb = 100;
                s.Growth.Gods[1].SuccessProb = 0;
            }))
            {
                string hs = P + "horoscope/";
                Click(h, Hud + "BottomRightH/Buttons/FunctionButton33");
                Assert.Equal(Dynamic(DynamicTextType.SoulInfoPanel_star_point, "500"), Label(h, hs + "StarPoint"));
                Click(h, hs + "BtnActiveStarPos");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_i32StarPosProgress == 3, 5), Logged(h));
                Assert.Equal(Dynamic(DynamicTextType.SoulInfoPanel_star_point, "200"), Label(h, hs + "StarPoint"));

                // star position 1 (type 2) is open and empty: the 白虎魂 of the bag goes there
                Transform stars = Child(h, hs + "List/ListRoot", 0).GetComponent<HoroscopeItem>().ListRoot;
                Tap(stars.GetChild(1).gameObject);
                Assert.True(Active(h, P + "soul_change"));
                Click(h, P + "soul_change/BtnPlaceSoul");
                Assert.True(h.Host.RunUntil(() => !Active(h, P + "soul_change"), 5), Logged(h));
                Assert.Equal(70002u, Game.PlayerData.m_MainChar.m_pFabao[1].m_u32ID);
                Assert.Null(Game.PlayerData.m_pFabao[1]);

                // the soul on position 0 (level 3, 550 exp): upgraded with the level 2 青龙魂 (100 exp + 50 base)
                Tap(stars.GetChild(0).gameObject);
                Click(h, P + "soul_change/BtnGotoUpgrade");
                string up = P + "soul_upgrade_detail/";
                Assert.Equal(Dynamic(DynamicTextType.max_level_need_exp, "50", "3950"), Label(h, up + "UpgradeRemainExp"));
                Click(h, up + "BtnSelect");
                Tap(Child(h, P + "soul_upgrade_material/List/ListRoot", 0));
                Assert.Equal(Dynamic(DynamicTextType.get_exp, "150/50"), Label(h, P + "soul_upgrade_material/ObtainExp"));
                Click(h, P + "soul_upgrade_material/BtnOK");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_GetEvolutionAnswer.m_i32Level == 4, 5), Logged(h));
                Click(h, up + "BtnUpgrade");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pFabao[0].m_i32Level == 4, 5), Logged(h));
                Assert.Null(Game.PlayerData.m_pFabao[2]);
                Assert.Equal(700, role.Growth.StarSouls[0].Exp);

                // the sacrifice: free and successful (a soul, the next god), then 2000 coins and failed (20 soul power)
                Click(h, up + "BtnClose");
                Click(h, hs + "BtnGotoSacrifice");
                string sc = P + "adventure_soul_sacrifice/";
                Assert.Equal(Dynamic(DynamicTextType.free_this_time), Label(h, sc + "CoinCost/Label"));
                int souls = Game.PlayerData.m_i32FabaoNum;
                Click(h, sc + "BtnSacrifice");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32FabaoNum == souls + 1, 5), Logged(h));
                Assert.Equal(1, Game.PlayerData.SacrificeMajorGodIndex);
                Assert.Equal(Dynamic(DynamicTextType.consume_coins, "2000"), Label(h, sc + "CoinCost/Label"));
                uint money = Game.PlayerData.m_u32Money;
                Click(h, sc + "BtnSacrifice");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.SoulPower == 220, 5), Logged(h));
                Assert.Equal(money - 2000, Game.PlayerData.m_u32Money);
                Assert.Equal(Dynamic(DynamicTextType.SoulSacrificePanel_sacrifice_fail_get_stars, "20"), Label(h, sc + "Gods/God1/FailedDesc"));

                // "sacrifice all" (VIP 1, 50 ingots): gods 0 and 1 as before, the rest fail
                for (int i = 2; i < 6; i++) h.GameServer.State.Growth.Gods[i].SuccessProb = 0;
                Assert.True(Active(h, sc + "BtnSacrificeAll"));
                Click(h, sc + "BtnSacrificeAll");
                Click(h, "PromptUIRoot/PopupPanel/BtnLeft");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 50 && Game.PlayerData.m_i32FabaoNum == souls + 2, 5), Logged(h));
                Assert.Equal(220 + 20 + 30 + 40 + 50 + 60, Game.PlayerData.SoulPower);
                NoExceptions(h);
            }
        }

        /// <summary>3. Fashions: wear one (the role's skin changes), level it up with its essence, open its skill, take it
        /// off; the one on sale is bought for ingots from its VIP level on.</summary>
        [Fact]
        public void AFashionIsWornLevelledGivesItsSkillAndTheOneOnSaleIsBoughtFromItsVipLevel()
        {
            using (Harness h = InCity((s, r) => { r.VipLevel = 2; r.Rmb = 150; }))
            {
                string f = P + "fashion/";
                Click(h, Hud + "BottomRightH/Buttons/FunctionButton28");
                Assert.False(Active(h, f + "BtnPutOn") || Active(h, f + "BtnGetOff"));   // none chosen yet
                Click(h, f + "List/ListRoot/0");
                Click(h, f + "BtnPutOn");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_FashionData.m_u32FashionID == 50001, 5), Logged(h));
                Assert.Equal("role1-tz2", Game.PlayerData.m_MainChar.m_szPrefabSkinName);
                Assert.True(Active(h, f + "BtnGetOff"));

                // level 1 → 2 for 5 of its 20 essences; level 2 lets its skill open
                Assert.Equal("20", Label(h, f + "UpgradeDetail/MaterialValue"));
                Click(h, f + "UpgradeDetail/BtnUpgrade");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[0].m_i32Level == 2, 5), Logged(h));
                Assert.Equal("15", Label(h, f + "UpgradeDetail/MaterialValue"));
                Assert.True(Active(h, f + "Spell/Mark"));
                Click(h, f + "Condition/BtnGetSpell");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[0].m_i32SkillLevel == 1, 5), Logged(h));
                Assert.False(Active(h, f + "Spell/Mark"));

                Click(h, f + "BtnGetOff");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_FashionData.m_u32FashionID == 0, 5), Logged(h));
                Assert.Equal("role1-tz1", Game.PlayerData.m_MainChar.m_szPrefabSkinName);

                // the second fashion is on sale from VIP 2: 100 ingots
                Click(h, f + "List/ListRoot/1");
                Assert.True(Active(h, f + "NotGetDetail/BtnBuy"));
                Click(h, f + "NotGetDetail/BtnBuy");
                Click(h, "PromptUIRoot/PopupPanel/BtnLeft");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[1].m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET, 5), Logged(h));
                Assert.Equal(50, Game.PlayerData.m_i32RMB);
                Assert.True(Active(h, f + "BtnPutOn"));
                NoExceptions(h);
            }
        }

        /// <summary>Below the fashion's VIP level there is no buy button.</summary>
        [Fact]
        public void BelowItsVipLevelTheFashionOnSaleCannotBeBought()
        {
            using (Harness h = InCity((s, r) => r.VipLevel = 1))
            {
                Click(h, Hud + "BottomRightH/Buttons/FunctionButton28");
                Click(h, P + "fashion/List/ListRoot/1");
                Assert.True(Active(h, P + "fashion/NotGetDetail"));
                Assert.False(Active(h, P + "fashion/NotGetDetail/BtnBuy"));
                NoExceptions(h);
            }
        }

        /// <summary>4. Runestone cultivation (the horoscope's third tab): the list puts the inlaid stone first; its attribute is chosen, up to six
        /// materials give their god power, the cultivated value replaces the old one; from VIP 1 ingots cultivate
        /// without materials; the stone's detail shows it.</summary>
        [Fact]
        public void ARunestoneIsCultivatedWithMaterialsOrIngotsAndShowsItsDetail()
        {
            Role role = null;
            using (Harness h = InCity((s, r) =>
            {
                role = r;
                r.VipLevel = 1;
                r.Rmb = 100;
                s.City.VipOpenLevels[12] = 1;     // 34: ingot cultivation
                for (int i = 4; i < 8; i++) r.Runestones.Add(new Runestone { Index = i, Id = 60002, Attrs = { new System.Collections.Generic.List<int> { 1, 3 } } });
                s.Growth.Runestones[0].Attrs[0].Min = s.Growth.Runestones[0].Attrs[0].Max = 25;
            }))
            {
                Click(h, Hud + "BottomRightH/Buttons/FunctionButton33");
                h.Host.RunFrames(1);
                Click(h, P + "horoscope/Tabs/Tab2");
                string list = P + "runestone_cultivate/List/ListRoot/";
                Assert.Equal(8, h.Host.Find(list).transform.childCount);
                Assert.Equal("0", h.Host.Find(list).transform.GetChild(0).name);
                Click(h, list + "0/BtnDetail");
                Assert.True(Active(h, P + "runestone_detail"));
                Click(h, P + "runestone_detail/BtnClose");
                Click(h, list + "0");
                Click(h, "PromptUIRoot/CultivateAttrSelectPopup/Select/Attr0");
                string d = P + "runestone_cultivate_detail/";
                Assert.True(Active(h, d.TrimEnd('/')));
                Assert.Equal(Dynamic(DynamicTextType.EquipCultivateDetail_need_power, "30"), Label(h, d + "NeedExp"));

                // seven stones to choose from: the seventh is refused, three give the 30 god power it needs
                Click(h, d + "BtnSelect");
                string m = P + "runestone_cultivate_material/List/ListRoot/";
                for (int i = 1; i < 8; i++) Click(h, m + i);
                Assert.Equal(Dynamic(DynamicTextType.PanelSelectCultivateMaterial_got_godpower, "60/30"), Label(h, P + "runestone_cultivate_material/ObtainExp"));
                for (int i = 4; i < 7; i++) Click(h, m + i);
                Assert.Equal(Dynamic(DynamicTextType.PanelSelectCultivateMaterial_got_godpower, "30/30"), Label(h, P + "runestone_cultivate_material/ObtainExp"));
                Click(h, P + "runestone_cultivate_material/BtnOK");
                Assert.Equal(Dynamic(DynamicTextType.EquipCultivateDetail_got_godpower, "30"), Label(h, d + "ObtainExp"));
                Click(h, d + "BtnCultivate");
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/CultivateAttrReplacePopup/Result"), 5), Logged(h));
                Assert.Equal(5, role.Runestones.Count);
                Click(h, "PromptUIRoot/CultivateAttrReplacePopup/Result/BtnReplace");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_kRunestoneItemData.m_kItem[0].m_aAttrValues[0] == 25, 5), Logged(h));
                Assert.Equal(1, Game.PlayerData.m_kRunestoneItemData.m_kItem[0].m_u16CultivateIndex);
                Assert.Null(Game.PlayerData.m_kUntreatedCultivateAttr);

                // with ingots: 30 god power, 1 ingot each; the result given up
                Assert.Equal(Dynamic(DynamicTextType.EquipCultivateDetail_consume_ingot, "30"), Label(h, d + "RmbCultivate/Cost"));
                Click(h, d + "RmbCultivate/BtnRmbCultivate");
                Click(h, "PromptUIRoot/PopupPanel/BtnLeft");
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 70 && Active(h, "PromptUIRoot/CultivateAttrReplacePopup/Result"), 5), Logged(h));
                Click(h, "PromptUIRoot/CultivateAttrReplacePopup/Result/BtnAbandon");
                Assert.True(h.Host.RunUntil(() => role.Growth.Untreated == null, 5), Logged(h));

                // the stone's detail, as its list item opens it
                Click(h, d + "BtnClose");
                h.Host.Find(list + "0").SendMessage("ItemDetailClick", "runestone_detail");
                Assert.Equal("镶嵌后增加伤害。", Label(h, P + "runestone_detail/Desc"));
                Assert.True(Active(h, P + "runestone_detail/CultivatedMark"));
                NoExceptions(h);
            }
        }

        /// <summary>Without the VIP level that opens it, the ingot cultivation is not offered.</summary>
        [Fact]
        public void IngotCultivationNeedsItsVipLevel()
        {
            using (Harness h = InCity((s, r) => { r.Rmb = 100; s.City.VipOpenLevels[12] = 1; }))
            {
                GameUI.OpenPanel<int, int>("runestone_cultivate_detail", 0, 0);
                Assert.False(Active(h, P + "runestone_cultivate_detail/RmbCultivate"));
                NoExceptions(h);
            }
        }

        /// <summary>5. The role's info: level, experience and the equipment's attributes, its two skills; the skills'
        /// details list both.</summary>
        [Fact]
        public void TheRoleInfoShowsItsStatsAndSkills()
        {
            using (Harness h = InCity())
            {
                Assert.True(h.Host.Click("UIRoot/UICamera/MainUI/TopLeftV/FunctionButton5"));
                string ri = P + "role_info/";
                Assert.Equal("剑心", Label(h, ri + "RoleName"));
                Assert.StartsWith(Dynamic(DynamicTextType.level, " [ffff00]12[-]") + Dynamic(DynamicTextType.p_1, "340/1200"), Label(h, ri + "Property"));
                Assert.Equal(dbc.m_Table.GetSkillIcon(1001), h.Host.Find(ri + "Skills/Skill0/Icon").GetComponent<UISprite>().spriteName);
                Assert.False(Active(h, ri + "Skills/Skill1/Lock"));
                Click(h, ri + "Skills");
                Transform skills = h.Host.Find(P + "player_spell_detail/List/ListRoot").transform;
                Assert.Equal(2, skills.childCount);
                Assert.Equal(dbc.m_Table.GetSkillName(1002), skills.GetChild(1).GetComponent<ItemSkill>().skillNameLabel.text);
                NoExceptions(h);
            }
        }
    }
}
