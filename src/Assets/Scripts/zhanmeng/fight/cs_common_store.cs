public class cs_common_store
{
}
