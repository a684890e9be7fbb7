public class cs_c_battle_hp_base
{
}
