public class cs_packet_item_base
{
}
