public class cs_cooldown_info
{
}
