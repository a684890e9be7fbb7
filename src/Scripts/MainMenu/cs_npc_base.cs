public class cs_npc_base
{
}
