public class cs_packet_multi_frame_sync
{
}
