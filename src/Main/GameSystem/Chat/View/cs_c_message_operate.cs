public class cs_c_message_operate
{
}
