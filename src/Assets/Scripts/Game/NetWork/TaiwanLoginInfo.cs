public class TaiwanLoginInfo
{
}
