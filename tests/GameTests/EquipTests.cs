using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The equipment panels (the city's "equip" button and the panels it leads to) through the host and the
    /// stand-in game server: each job as the player does it, the request, the server's answer, what changes.</summary>
    public class EquipTests
    {
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        static void NoExceptions(Harness h)
        {
            string[] errors;
            lock (h.Log) errors = h.Log.Where(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")).ToArray();
            Assert.True(errors.Length == 0, string.Join("\n", errors));
        }

        static string Label(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            Assert.True(go != null, "no " + path + "\n" + Logged(h));
            return go.GetComponent<UILabel>().text;
        }

        static Item Equip(int index, uint id, int level = 1) { return new Item { Index = index, Id = id, Level = level }; }

        /// <summary>A material store: (material index, count) pairs; indexes are item id - 30001.</summary>
        static List<int> Materials(params (int Index, int Count)[] counts)
        {
            List<int> store = new List<int>(new int[EquipRules.Materials.Count]);
            foreach (var c in counts) store[c.Index] = c.Count;
            return store;
        }

        static string Text(DynamicTextType text) { return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(text); }

        static Role ServerRole(Harness h) { return h.GameServer.State.FindRole(281474976710657); }

        static bool PopupShown(Harness h)
        {
            GameObject popup = h.Host.Find("PromptUIRoot/PopupPanel");
            return popup != null && popup.activeInHierarchy;
        }

        /// <summary>Opens the change panel of a slot of the worn equipment (the slot's icon on the equip panel).</summary>
        static void OpenSlot(Harness h, int slot)
        {
            Assert.True(h.Host.Click(Panels + "equip/Slots/Slot" + slot + "/ItemIcons(Clone)"), Logged(h));
            Assert.True(h.Host.RunUntil(() => Shown(h, "equip_change"), 5), Logged(h));
        }

        /// <summary>Clicks the list item of a panel's list (named by the code, e.g. "1-0" worn slot 0) or the first.</summary>
        static void ClickListItem(Harness h, string list, string name = null)
        {
            GameObject root = h.Host.Find(Panels + list);
            Assert.True(root != null && root.transform.childCount > 0, "empty list " + list + "\n" + Logged(h));
            string item = name ?? root.transform.GetChild(0).name;
            Assert.True(h.Host.Click(Panels + list + "/" + item), Logged(h));
        }

        /// <summary>The city with the role's main task at progress 3 (the equipment tabs open) and its state set first.</summary>
        static Harness InCity(Action<Role> prepare)
        {
            return CityTests.InCity((s, r) =>
            {
                r.City.MainTaskProgress = 3;
                prepare(r);
            });
        }

        /// <summary>Opens the city's equipment button (the equip form's first tab, the worn equipment).</summary>
        static void OpenEquip(Harness h)
        {
            Assert.True(h.Host.Click(Hud + "BottomRightH/Buttons/FunctionButton1"), Logged(h));
            Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "equip") != null && h.Host.Find(Panels + "equip").activeInHierarchy, 5), Logged(h));
            h.Host.RunFrames(2);    // the tab bar starts
        }

        /// <summary>Clicks a tab of the equipment form's tab bar and waits for its panel.</summary>
        static void Tab(Harness h, string form, string tab, string panel)
        {
            Assert.True(h.Host.Click(Panels + form + "/Tabs/" + tab), Logged(h));
            Assert.True(h.Host.RunUntil(() => Shown(h, panel), 5), Logged(h));
            h.Host.RunFrames(2);
        }

        static bool Shown(Harness h, string panel)
        {
            GameObject go = h.Host.Find(Panels + panel);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>Wearing a god-seal sword from the bag completes the blue suit (the suit effect plays and the
        /// suit's name shows); taking it off empties the slot again and puts the sword back in the bag.</summary>
        [Fact]
        public void WearingAndTakingOffEquipmentChangesTheSlotsAndTheSuit()
        {
            using (Harness h = InCity(r =>
            {
                r.Items = new List<Item> { Equip(0, 10003, 5) };
                r.Equip.Worn = Enumerable.Range(1, 9).Select(s => Equip(s, (uint)(10005 + s))).ToList();
            }))
            {
                OpenEquip(h);
                Assert.Equal(0, Game.PlayerData.m_MainChar.m_i32EquipSetLevel);
                Assert.True(h.Host.Click(Panels + "equip/Slots/Slot0/ItemIcons(Clone)"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_change"), 5), Logged(h));
                // the sword's detail covers the list; closed, the list shows the sword once
                Assert.True(h.Host.Click(Panels + "equip_change/Other/BtnDetail"), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_detail/BtnClose"), Logged(h));
                Assert.Equal(new[] { "0" }, h.Host.Find(Panels + "equip_change/List/ListRoot").GetComponentsInChildren<DragItemIcons>().Select(i => i.name));
                Assert.True(h.Host.Click(Panels + "equip_change/BtnPutOn"), Logged(h));

                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[0] != null && !Shown(h, "equip_change"), 5), Logged(h));
                Assert.Equal(10003u, Game.PlayerData.m_MainChar.m_pEquip[0].m_u32ID);
                Assert.Null(Game.PlayerData.m_pItem[0]);
                Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "equip/Suit/Effect").activeSelf, 5), Logged(h));
                Assert.Equal(3, Game.PlayerData.m_MainChar.m_i32EquipSetLevel);
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.blue_godseal), Label(h, Panels + "equip/Suit/Name"));

                // take it off again: the slot empties, the sword is back in the bag; the reopened list holds no worn sword
                Assert.True(h.Host.Click(Panels + "equip/Slots/Slot0/ItemIcons(Clone)"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_change"), 5), Logged(h));
                Assert.Equal(0, h.Host.Find(Panels + "equip_change/List/ListRoot").transform.childCount);
                Assert.True(h.Host.Click(Panels + "equip_change/BtnTakeOff"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[0] == null && Shown(h, "equip"), 5), Logged(h));
                Assert.Equal(10003u, Game.PlayerData.m_pItem[0].m_u32ID);
                Assert.Equal(0, Game.PlayerData.m_MainChar.m_i32EquipSetLevel);
                NoExceptions(h);
            }
        }

        /// <summary>The detail of the bag's sword shows its level and attributes and where it drops (a path
        /// opens the level's start panel); opened on an evolve material (the fourth argument, the slot), the detail's
        /// tree makes fine gold of ore and hide (MATERIAL_MAKE) and composes dragon scale of its fragments.</summary>
        [Fact]
        public void TheDetailShowsAttributesAndPathsAndMakesAndComposesMaterials()
        {
            using (Harness h = InCity(r =>
            {
                r.Items = new List<Item> { Equip(0, 10001, 3) };
                r.Equip.Worn = new List<Item> { Equip(0, 10002, 5), Equip(1, 10005, 6) };
                r.Equip.Materials = Materials((4, 1), (5, 1));
                r.City.Fragments = new List<int> { 10, 0, 0 };
            }))
            {
                OpenEquip(h);
                OpenSlot(h, 0);
                Assert.True(h.Host.Click(Panels + "equip_change/Other/BtnDetail"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_detail"), 5), Logged(h));
                Assert.Contains("3/10", Label(h, Panels + "equip_detail/Info/Level"));
                Assert.Contains("最小攻击:[ffff00]24", Label(h, Panels + "equip_detail/Info/Attrs"));
                Transform paths = h.Host.Find(Panels + "equip_detail/Guide/PathList/Paths/ListRoot").transform;
                Assert.Equal(2, paths.childCount);
                Assert.True(h.Host.Click(Panels + "equip_detail/Guide/PathList/Paths/ListRoot/" + paths.GetChild(0).name), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/StartFightPanel(Clone)") != null, 5), Logged(h));

                // the worn armour's evolve material: fine gold, made of ore and hide
                GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail", Game.PlayerData.m_MainChar.m_pEquip[1], ZM_PACKAGE_TYPE.CHAR_EQUIP, 1, 0);
                Assert.True(h.Host.Click(Panels + "equip_detail/Guide/Tree/ItemMaterial(Clone)"), Logged(h));
                Assert.Equal(Text(DynamicTextType.PanelEquipDetail_evolution), Label(h, Panels + "equip_detail/Guide/Button/Name"));
                Assert.True(h.Host.Click(Panels + "equip_detail/Guide/Button"), Logged(h));
                Assert.True(h.Host.RunUntil(() => dbc.m_Table.GetEquipMaterialCount(30008) == 1, 5), Logged(h));
                Assert.Equal(new[] { 0, 0, 1 }, new[] { 4, 5, 7 }.Select(i => ServerRole(h).Equip.Materials[i]));

                // the worn steel sword's dragon scale, composed of its ten fragments
                GameUI.OpenPanel<cs_item_data, ZM_PACKAGE_TYPE, int, int>("equip_detail", Game.PlayerData.m_MainChar.m_pEquip[0], ZM_PACKAGE_TYPE.CHAR_EQUIP, 0, 0);
                Assert.True(h.Host.Click(Panels + "equip_detail/Guide/Tree/ItemMaterial(Clone)"), Logged(h));
                Assert.Equal(Text(DynamicTextType.PanelEquipDetail_composite), Label(h, Panels + "equip_detail/Guide/Button/Name"));
                Assert.True(h.Host.Click(Panels + "equip_detail/Guide/Button"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"), Logged(h));
                Assert.True(h.Host.RunUntil(() => dbc.m_Table.GetEquipMaterialCount(30007) == 1, 5), Logged(h));
                Assert.Equal(0, Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[0]);
                NoExceptions(h);
            }
        }

        /// <summary>The worn sword's evolve detail: its material is placed through the material popup (INLAY),
        /// then it evolves into the steel sword (EQUIP_EVOLUTION) and gains a star with a star stone (EQUIP_STAR_UP).</summary>
        [Fact]
        public void EvolvingPlacesTheMaterialThenEvolvesAndRaisesAStar()
        {
            using (Harness h = InCity(r =>
            {
                r.Equip.Worn = new List<Item> { Equip(0, 10001, 3) };
                r.Equip.Materials = Materials((4, 1), (8, 1));
            }))
            {
                OpenEquip(h);
                Tab(h, "equip", "TabEvolve", "equip_evolve");
                ClickListItem(h, "equip_evolve/List/ListRoot");
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_evolve_detail") && Label(h, Panels + "equip_evolve_detail/Next/Detail/Name").Contains("精钢剑"), 5), Logged(h));

                Assert.True(h.Host.Click(Panels + "equip_evolve_detail/Materials/ItemIcons(Clone)"), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/EquipEvolveMaterialPopup(Clone)/BtnAdd"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[0].EvolvePlacedFlag == 1, 5), Logged(h));
                Assert.Equal(0, dbc.m_Table.GetEquipMaterialCount(30005));

                Assert.True(h.Host.Click(Panels + "equip_evolve_detail/BtnEvolve"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[0].m_u32ID == 10002, 5), Logged(h));
                Assert.True(h.Host.RunUntil(() => Label(h, Panels + "equip_evolve_detail/Equip/Name").Contains("精钢剑"), 5), Logged(h));

                Assert.True(h.Host.Click(Panels + "equip_evolve_detail/BtnRaiseStar"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/EquipStarLevelUpPopup(Clone)") != null, 5), Logged(h));
                Assert.Equal(1, Game.PlayerData.m_MainChar.m_pEquip[0].m_iStartLevel);
                Assert.Equal(1, ServerRole(h).Equip.Worn[0].Stars);
                NoExceptions(h);
            }
        }

        /// <summary>Levelling the worn armour up: choosing exp potions previews the level it reaches, the
        /// level-up takes the potions and coins; with too few coins the coin popup shows instead, and a potion
        /// the player has none of offers to buy it.</summary>
        [Fact]
        public void UpgradingPreviewsTakesPotionsAndCoinsAndRefusesWithoutThem()
        {
            using (Harness h = InCity(r =>
            {
                r.Money = 2500;
                r.Equip.Materials = Materials((1, 3));
            }))
            {
                OpenEquip(h);
                Tab(h, "equip", "TabUpgrade", "equip_upgrade");
                ClickListItem(h, "equip_upgrade/List/ListRoot");
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_upgrade_detail"), 5), Logged(h));
                string materials = Panels + "equip_upgrade_detail/Materials/";
                Assert.True(h.Host.Click(materials + "Material1"), Logged(h));
                Assert.True(h.Host.Click(materials + "Material1"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Label(h, Panels + "equip_upgrade_detail/EquipDetail/Level").Contains("+1"), 5), Logged(h));

                Assert.True(h.Host.Click(Panels + "equip_upgrade_detail/BtnUpgrade"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[1].m_i32Level == 6, 5), Logged(h));
                Assert.Equal(500u, Game.PlayerData.m_u32Money);
                Assert.Equal(1, dbc.m_Table.GetEquipMaterialCount(30002));

                // the last potion's 500 exp would cost 1000 coins: the coin popup
                Assert.True(h.Host.Click(materials + "Material1"), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_upgrade_detail/BtnUpgrade"), Logged(h));
                Assert.True(PopupShown(h), Logged(h));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.coin_lack), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnClose"), Logged(h));

                // no small potions: the popup offers to buy them
                Assert.True(h.Host.Click(materials + "Material0"), Logged(h));
                Assert.True(PopupShown(h), Logged(h));
                Assert.Contains(dbc.m_Table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.ExpPotion1), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.Equal(6, ServerRole(h).Equip.Worn[0].Level);
                NoExceptions(h);
            }
        }

        /// <summary>Inlaying a runestone into the worn sword and taking it off again (GOD_SEAL_OPERATE 0, 4); the
        /// armour, for which the bag has no runestone, shows the code's runestone popup.</summary>
        [Fact]
        public void RunestonesAreInlaidAndRemovedAndTheirLackIsShown()
        {
            using (Harness h = InCity(r =>
            {
                r.Equip.Worn = new List<Item> { Equip(0, 10003, 5), Equip(1, 10004, 5) };
                r.Runestones = new List<Runestone> { new Runestone { Index = 0, Id = 60001, Attrs = { new List<int> { 0, 12 } } } };
            }))
            {
                OpenEquip(h);
                Tab(h, "equip", "TabInlay", "equip_inlay");
                ClickListItem(h, "equip_inlay/List/ListRoot", "1-0");
                Assert.True(h.Host.RunUntil(() => Shown(h, "runestone_change"), 5), Logged(h));
                Assert.Equal(new[] { "镶嵌", "卸下" }, new[] { "BtnInlay", "BtnRemove" }.Select(b => Label(h, Panels + "runestone_change/" + b + "/Name")));
                Assert.True(h.Host.Click(Panels + "runestone_change/BtnInlay"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[0].m_u16RunestoneIndex == 1, 5), Logged(h));
                Assert.True(Game.PlayerData.m_kRunestoneItemData.m_kItem[0].m_bInlayed);
                Assert.True(h.Host.Find(Panels + "runestone_change/Inlayed").activeSelf);

                Assert.True(h.Host.Click(Panels + "runestone_change/BtnRemove"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_MainChar.m_pEquip[0].m_u16RunestoneIndex == 0, 5), Logged(h));
                Assert.False(ServerRole(h).Runestones[0].Inlayed);

                Assert.True(h.Host.Click(Panels + "runestone_change/BtnClose"), Logged(h));
                ClickListItem(h, "equip_inlay/List/ListRoot", "1-1");
                Assert.True(PopupShown(h), Logged(h));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_lack), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.Equal("确定", Label(h, "PromptUIRoot/PopupPanel/BtnLeft/Label"));
                NoExceptions(h);
            }
        }

        /// <summary>Selling materials (ITEM_SELL): the auto-selected white potions (the quick-sell rank 0) and the
        /// chosen ore go for their price.</summary>
        [Fact]
        public void SellingMaterialsGivesTheirPrice()
        {
            using (Harness h = InCity(r => r.Equip.Materials = Materials((0, 2), (4, 3))))
            {
                OpenEquip(h);
                Tab(h, "equip", "TabSale", "equip_sale");
                Assert.True(h.Host.Click(Panels + "equip_sale/AutoSelect"), Logged(h));
                Assert.Equal("已选择装备:[ffff00]2", Label(h, Panels + "equip_sale/Selected"));
                Assert.Contains("20", Label(h, Panels + "equip_sale/CoinGet"));
                ClickListItem(h, "equip_sale/List/ListRoot", "4");
                Assert.Contains("80", Label(h, Panels + "equip_sale/CoinGet"));
                Assert.True(h.Host.Click(Panels + "equip_sale/BtnSale"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_u32Money == 52080u, 5), Logged(h));
                Assert.Equal(0, dbc.m_Table.GetEquipMaterialCount(30001));
                Assert.Equal(0, dbc.m_Table.GetEquipMaterialCount(30005));
                Assert.Equal(0, h.Host.Find(Panels + "equip_sale/List/ListRoot").transform.childCount);
                NoExceptions(h);
            }
        }

        /// <summary>Composing dragon scale from eight of its ten fragments and two universal ones: refused below
        /// the VIP level that allows universal fragments (the option to use them first is hidden), composed from it.</summary>
        [Fact]
        public void ComposingWithUniversalFragmentsNeedsTheVipLevel()
        {
            using (Harness h = InCity(r => r.City.Fragments = new List<int> { 8, 0, 5 }))
            {
                OpenEquip(h);
                Tab(h, "equip", "TabCompose", "equip_compose");
                ClickListItem(h, "equip_compose/List/ListRoot");
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_compose_detail"), 5), Logged(h));
                Assert.False(h.Host.Find(Panels + "equip_compose_detail/UseUniversal").activeSelf);
                Assert.True(h.Host.Click(Panels + "equip_compose_detail/UniversalFrag"), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_compose_detail/UniversalFrag"), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_compose_detail/BtnCompose"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_OperateAnswer.m_u32CID == 53u, 5), Logged(h));
                Assert.Equal(new[] { 8, 0, 5 }, Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum.Take(3));
                Assert.Equal(0, dbc.m_Table.GetEquipMaterialCount(30007));

                ServerRole(h).VipLevel = 3;
                ClickListItem(h, "equip_compose/List/ListRoot");
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_compose_detail"), 5), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_compose_detail/UniversalFrag"), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_compose_detail/UniversalFrag"), Logged(h));
                Assert.True(h.Host.Click(Panels + "equip_compose_detail/BtnCompose"), Logged(h));
                Assert.True(h.Host.RunUntil(() => dbc.m_Table.GetEquipMaterialCount(30007) == 1, 5), Logged(h));
                Assert.Equal(new[] { 0, 0, 3 }, Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum.Take(3));
                NoExceptions(h);
            }
        }

        /// <summary>Decomposing the bag's sword (coins) deals five cards; changing one costs ingots and flips
        /// it; taking the fragments gives the sword's universal fragments and those of the cards' combination.</summary>
        [Fact]
        public void DecomposingDealsCardsChangesOneAndGivesTheFragments()
        {
            using (Harness h = InCity(r => r.Rmb = 30))
            {
                OpenEquip(h);
                Tab(h, "equip", "TabDecompose", "equip_decompose");
                Assert.True(h.Host.Click(Panels + "equip_decompose/List/ListRoot/" + h.Host.Find(Panels + "equip_decompose/List/ListRoot").transform.GetChild(0).name + "/BtnDecompose"), Logged(h));
                string detail = Panels + "equip_decompose/EquipDecomposeDetail(Clone)/";
                Assert.True(h.Host.RunUntil(() => h.Host.Find(detail + "Card0") != null, 5), Logged(h));
                Assert.Null(Game.PlayerData.m_pItem[0]);
                Assert.Equal(51500u, Game.PlayerData.m_u32Money);

                Assert.True(h.Host.Click(detail + "Card0"), Logged(h));
                Assert.True(h.Host.Click(detail + "BtnChangeCard"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 25, 5), Logged(h));
                Assert.True(h.Host.RunUntil(() => !h.Host.Find(detail + "Card0").GetComponent<TweenRotation>().enabled, 5), Logged(h));
                Assert.Equal(Game.PlayerData.m_csEquipDecompose.m_pu32Card[0].ToString(), Label(h, detail + "Card0/CardNum"));

                int[] cards = ServerRole(h).Equip.Decompose.Cards;
                int expected = 2 + (EquipRules.CardComb(cards) == 0xFFFF ? 0 : EquipRules.CardFragments[EquipRules.CardComb(cards)]);
                Assert.True(h.Host.Click(detail + "BtnReceiveFrag"), Logged(h));
                Assert.True(h.Host.RunUntil(() => PopupShown(h), 5), Logged(h));
                Assert.Equal(expected, Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[2]);
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(detail + "Card0") == null, 5), Logged(h));
                NoExceptions(h);
            }
        }

        /// <summary>The suit panel lists the suits the worn god-seal pieces reach; handing in the ogre task reveals
        /// its steel sword (equip_quest_gain), whose button leads to the worn equipment; the bag's items list with
        /// their levels.</summary>
        [Fact]
        public void SuitsTheQuestEquipmentRevealAndTheItemLists()
        {
            using (Harness h = CityTests.InCity((s, r) =>
            {
                r.City.MainTaskProgress = 2;
                r.City.TaskState = 4;
                r.Equip.Worn = Enumerable.Range(0, 10).Select(i => Equip(i, i == 0 ? 10003u : (uint)(10005 + i))).ToList();
            }))
            {
                Assert.Equal(3, Game.PlayerData.m_MainChar.m_i32EquipSetLevel);
                OpenEquip(h);
                Assert.True(h.Host.Click(Panels + "equip/Suit/BtnSuit"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_suit_detail"), 5), Logged(h));
                Transform suits = h.Host.Find(Panels + "equip_suit_detail/List/ListRoot").transform;
                Assert.Equal(4, suits.childCount);
                Assert.Contains("(10/10)", suits.GetChild(2).Find("Body/StyleName").GetComponent<UILabel>().text);
                Assert.Contains("最小攻击:+[ffff00]50", suits.GetChild(2).Find("Body/BuffEffect").GetComponent<UILabel>().text);
                Assert.True(h.Host.Click(Panels + "equip_suit_detail/BtnClose"), Logged(h));
                GameUI.CloseAll();

                UI.Mission.ShowMissionDetail(1003);
                Assert.True(h.Host.Click("UIRoot/UICamera/Mission/Dialogue/BtnOk"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_quest_gain"), 10), Logged(h));
                Assert.Contains("精钢剑", Label(h, Panels + "equip_quest_gain/ItemName"));
                Assert.True(h.Host.Click(Panels + "equip_quest_gain/BtnConfirm"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Shown(h, "equip_wear"), 5), Logged(h));
                h.Host.RunFrames(2);

                // the upgrade tab's list: the worn pieces with their levels first, in the cells its height shows (twice: cs_common_cache)
                Tab(h, "equip_wear", "TabUpgrade", "equip_upgrade");
                Transform list = h.Host.Find(Panels + "equip_upgrade/List/ListRoot").transform;
                Assert.Equal(8, list.childCount);
                Assert.Contains("1/30", list.GetChild(0).Find("Info/LabelLevel").GetComponent<UILabel>().text);
                Assert.Equal(10002u, Game.PlayerData.m_pItem[2].m_u32ID);
                NoExceptions(h);
            }
        }
    }
}
