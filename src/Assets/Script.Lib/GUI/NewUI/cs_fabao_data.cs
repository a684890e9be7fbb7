public class cs_fabao_data
{
}
