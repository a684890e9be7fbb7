public class cs_packet_event_config
{
}
