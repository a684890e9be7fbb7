public class cs_c_battle_damage_sample
{
}
