public class cs_passive_skill
{
}
