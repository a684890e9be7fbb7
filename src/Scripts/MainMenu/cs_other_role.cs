public class cs_other_role
{
}
