/// <summary>
/// 符石: one runestone of the runestone bag (decoded by cs_decode_packet.DecodePacketRunestoneItem;
/// the table fields are filled by cs_player_data.UpdateRunestoneItem)
/// </summary>
public class cs_runestone_item
{
    public ushort m_u16Index;
    public uint m_uiID;
    public uint m_uiCombatPower;
    public bool m_bInlayed;
    public ushort m_u16CultivateIndex;      //培养中的属性
    public ushort[] m_aAttrIndexs;          //属性下标(同装备战斗属性)
    public int[] m_aAttrValues;
    public short m_i16InlayType;            //可镶嵌的装备部位
    public short m_i16NeedEquipStar;        //镶嵌需要的装备星级
    public uint m_uiHoldExp;                //被吞噬时提供的经验

    /// <summary>
    /// 属性描述, 每行一条: 名称 +值(%)
    /// </summary>
    public string GetAttrDesc()
    {
        string desc = string.Empty;
        if (m_aAttrIndexs == null || m_aAttrValues == null)
        {
            return desc;
        }
        for (int i = 0; i < m_aAttrIndexs.Length && i < m_aAttrValues.Length; ++i)
        {
            if (desc.Length > 0)
            {
                desc += "\n";
            }
            desc += dbc.m_Table.GetNameBattleAttrAreaName(m_aAttrIndexs[i]) + " +" + m_aAttrValues[i]
                + (dbc.m_Table.GetNameBattleAttrIsProb(m_aAttrIndexs[i]) == 1 ? "%" : string.Empty);
        }
        return desc;
    }
}
