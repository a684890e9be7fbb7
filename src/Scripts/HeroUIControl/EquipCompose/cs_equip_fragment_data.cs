/// <summary>
/// 装备碎片: how many of each fragment the player owns (indexed like dbc_equip_fragment)
/// and the attributes of what each fragment composes into ([fragment index, battle attribute])
/// </summary>
public class cs_equip_fragment_data
{
    public bool m_bPriorUniversalFrag;      //是否优先使用万用碎片
    public int[] m_pi32FragmentNum = new int[0];
    public int[,] m_pBattleAttr = new int[0, cs_player_data.BATTLE_ATTR_NUM];
}
