public class cs_c_battle_boss_ai_base
{
}
