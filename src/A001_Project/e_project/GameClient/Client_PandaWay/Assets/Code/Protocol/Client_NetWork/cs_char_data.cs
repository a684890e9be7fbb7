/// <summary>
/// 角色: the main role (cs_player_data.m_MainChar) or a role looked at (cs_other_role_info_panel.m_MainChar)
/// </summary>
public class cs_char_data
{
    public int m_i32Career;
    public int m_i32Level;
    public int m_i32Exp;
    public int m_i32LevelUpExp;
    public string m_szPrefabSkinName;
    public string m_szPrefabWeaponName;
    public int m_i32StarPosProgress;                //已激活的星位数
    public int m_i32EquipSetLevel;                  //套装等级
    public int m_i32WeightMax;                      //负重上限
    public int m_i32CombatPower;
    public int[] m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];     //总战斗属性
    public cs_item_data[] m_pEquip = new cs_item_data[cs_player_data.CHAR_EQUIP_NUM];
    public cs_fabao_data[] m_pFabao = new cs_fabao_data[cs_player_data.CHAR_FABAO_NUM];
    public cs_packet_char_skill m_pSkill = new cs_packet_char_skill();
    public cs_packet_char_equip_set m_EquipSet = new cs_packet_char_equip_set();
    public uint[] m_pu32RecommendEquipIds;          //推荐装备

    public int GetCombatPower()
    {
        return m_i32CombatPower;
    }

    public void UpdateEquipRecommend(cs_equip_recommend_info EquipRecommend)
    {
        m_pu32RecommendEquipIds = EquipRecommend.equipIds;
    }
}
