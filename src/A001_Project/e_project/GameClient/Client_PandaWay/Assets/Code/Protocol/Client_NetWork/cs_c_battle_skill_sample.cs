public class cs_c_battle_skill_sample
{
}
