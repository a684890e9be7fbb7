public class cs_c_battle_role_base
{
}
