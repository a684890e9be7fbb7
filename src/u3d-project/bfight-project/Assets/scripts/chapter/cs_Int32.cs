public class cs_Int32
{
}
