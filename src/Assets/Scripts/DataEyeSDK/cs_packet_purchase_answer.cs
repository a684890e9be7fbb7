public class cs_packet_purchase_answer
{
}
