public class cs_c_battle_operate
{
}
