public class OppoLoginInfo
{
}
