public class cs_packet_char_equip_set : cs_packet_event_base
{
}
