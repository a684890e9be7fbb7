public class cs_table_base
{
}
