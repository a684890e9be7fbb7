public class cs_equip_recommend_info : cs_packet_event_base
{
    public uint[] equipIds;
}
