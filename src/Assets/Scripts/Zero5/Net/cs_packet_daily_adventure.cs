public class cs_packet_daily_adventure : cs_packet_event_base
{
    public int m_i32ActivityIndex;
    public int m_i32OpenIndexBegin;
    public int m_i32OpenNum;
    public daily_adventure_base[] m_pcsDailAdventureBase;
    public int m_i32Done;
    public int m_i32PurchaseFlag;
}
