using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The static data: the shipped dbc_* tables and texts, loaded by dbc as the start loads them
    /// (StartController.OnAwake → dbc.InitializeStartLang, StartProcedurePrepareEnterGame → dbc.Initialize).</summary>
    public class TablesTests
    {
        static Harness StartUntilLogin()
        {
            Harness h = new Harness();
            h.Host.Start();
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
            return h;
        }

        [Fact]
        public void EveryTableTheStartOpensIsFound()
        {
            using (Harness h = StartUntilLogin())
            {
                Assert.False(h.Logged("not found!"));
                // the tables shipped in numbered parts are read until the first missing part
                Assert.Equal(5, dbc.m_Table.DailyAdventureTables.Count);
                Assert.Single(dbc.m_Table.EndLessDescTables);
                Assert.Single(dbc.m_Table.MountFightDescTables);
            }
        }

        [Fact]
        public void RowsAreFoundByIdAndAMissingIdGivesTheCodesNotFoundValue()
        {
            using (Harness h = StartUntilLogin())
            {
                cs_table t = dbc.m_Table;
                Assert.Equal("铁剑", t.GetEquipName(10001));
                Assert.Equal("equip_sword_1", t.GetEquipIcon(10001));
                Assert.Equal(1u, t.GetEquipColor(10002));
                Assert.Equal(30005u, t.GetEquipEvolutionTree(ZM_ITEM_TYPE.EQUIP, 10001).m_aMaterialIDs[0]);
                Assert.Equal("铁矿石", t.GetEquipMaterialName(30005));
                Assert.Equal("icon_ingot", t.GetIconInfoIcon(1001));
                Assert.Equal(ZM_ITEM_TYPE.VIGOR, t.GetIconInfoType(1004));
                Assert.Equal("旋风斩", t.GetSkillName(1001));
                Assert.Equal("skill_1001", t.GetSkillPrefabName(1001));
                Assert.Equal("level_1_1", t.GetLevelNormalPrefabName(0, 0));
                // the refusal shown for the role-creation answer 1 (name taken)
                Assert.Equal("该名字已被使用", t.GetErrorInfoName(0));
                // the smith NPC opens the equipment function, whose panel is the "equip" sheet form
                Assert.Equal("equip", dbc.m_uiTable.GetPanelNameByFunction_ForDev((int)dbc.m_TableNpc.GetNpcBaseById(1).m_u32FunctionID));
                Assert.Equal(2, dbc.m_uiTable.GetTabOpenProgress("equip", "equip_evolve"));

                Assert.Null(t.GetEquipName(10099));
                Assert.Equal(0u, t.GetEquipColor(10099));
                Assert.Null(t.GetErrorInfoName(3));
                Assert.Null(dbc.m_TableNpc.GetNpcBaseById(99));
                Assert.Equal(-1, dbc.m_CityTabel.GetFunctionQuestProgress(999));
                Assert.Null(dbc.m_uiTable.GetSheetFormTab("equip", "no_such_tab"));
            }
        }

        [Fact]
        public void TextsComeWithTheirParametersInPlace()
        {
            using (Harness h = StartUntilLogin())
            {
                LanguageWrapper lang = Singleton<LanguageWrapper>.Instance;
                Assert.Equal("亲,加载场景不消耗流量哦!", lang.ChangeStartText(StartTextType.tips_1));
                Assert.Equal("VIP3开启此功能", lang.ChangeTipsText(TipsTextType.vip_level_lack1, "3"));
                Assert.Equal("您要花费[ffff00]50[-]元宝获得一个幸运材料吗?\n今日还有[ffff00]2[-]幸运次数.",
                    lang.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery_cost_tips, "50", "2"));
                Assert.Equal("战力:1200", lang.ChangeDynamicText(DynamicTextType.combat_power, "1200"));
                // a text whose parameter isn't given keeps its place-holder
                Assert.Equal("战力:$", lang.ChangeDynamicText(DynamicTextType.combat_power));
                // the server's tip texts (ZM_TIPS_INFO rows of the tips table), the name put in by ConvertString
                Assert.Equal("公会升级到5级!", ConvertString.Replace(Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.GUILD_LEVELUP), "5"));
                Assert.Equal("装备进化功能尚未开放", Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.ZMT_GNKF_zhuangbeijinhua));
            }
        }
    }
}
