public class cs_c_battle_attack_base
{
}
