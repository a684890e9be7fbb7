/// <summary>
/// 套装: 每种套装(1白 2绿 3蓝 4紫神印套装)激活后的属性加成和被动技能, m_pItemArray[套装 - 1]
/// </summary>
public class cs_packet_char_equip_set : cs_packet_event_base
{
    public const int EQUIP_SET_NUM = 4;

    public cs_equip_set_data[] m_pItemArray = new cs_equip_set_data[EQUIP_SET_NUM];
}
