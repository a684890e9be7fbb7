public class cs_c_battle_buffer_base
{
}
