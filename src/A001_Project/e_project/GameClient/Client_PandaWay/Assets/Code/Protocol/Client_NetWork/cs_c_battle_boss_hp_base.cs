public class cs_c_battle_boss_hp_base
{
}
