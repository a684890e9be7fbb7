using UnityEngine;

//静态数据 (the game's static data, read from the binary dbc_* tables of cs_asset_bundle.m_DbcBundle)
public static class dbc
{
    //拷贝表格 (the cs_table_list tables and their getters)
    public static cs_table m_Table = null;

    //主城功能
    public static cs_city_table m_CityTabel = null;

    //界面页签
    public static cs_ui_table m_uiTable = null;

    //公会
    public static cs_table_union m_TableUnion = null;

    //NPC
    public static cs_table_npc m_TableNpc = null;

    //AI
    public static cs_table_ai m_TableAi = null;

    //随机名字
    public static cs_table_random_name m_TableRandomName = null;

    //战斗剧情触发器
    public static cs_story_battle_trigger_table m_storyBattleTriggerTable = null;

    //战斗指引
    public static cs_battle_guide_table m_battleGuide = null;

    //新手指引
    public static cs_newbie_guide_table m_newbieGuide = null;

    //剧情
    public static cs_story_table m_storyTable = null;

    //文本 (the start texts from the start language asset, and the game's texts)
    public static cs_table_text m_TableText = new cs_table_text(null);

    //Start界面文本: read before the asset bundles are there, from the asset the Start scene carries
    public static void InitializeStartLang(TextAsset textAsset)
    {
        m_TableText = new cs_table_text(textAsset);
    }

    //读取所有表格 (once the asset bundles are loaded)
    public static void Initialize()
    {
        m_Table = new cs_table();
        m_CityTabel = new cs_city_table();
        m_uiTable = new cs_ui_table();
        m_TableUnion = new cs_table_union();
        m_TableNpc = new cs_table_npc();
        m_TableAi = new cs_table_ai();
        m_TableRandomName = new cs_table_random_name();
        m_storyBattleTriggerTable = new cs_story_battle_trigger_table();
        m_battleGuide = new cs_battle_guide_table();
        m_newbieGuide = new cs_newbie_guide_table();
        m_storyTable = new cs_story_table();
    }
}
