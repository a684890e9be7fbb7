public class cs_packet_battle_attr : cs_packet_event_base
{
    public int m_i32PackageID;
    public int m_i32Index;
    public int[] m_pBattleAttr;
    public int[] m_pNextLevelBattleAttr;
    public int m_i32CombatPower;
}
