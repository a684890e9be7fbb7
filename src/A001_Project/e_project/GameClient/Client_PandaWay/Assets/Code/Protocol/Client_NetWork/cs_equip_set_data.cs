/// <summary>
/// 套装: the attribute bonus and passive skill of one equipment set style
/// </summary>
public class cs_equip_set_data
{
    public int[] m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
    public uint m_u32PassiveSkillID;
}
