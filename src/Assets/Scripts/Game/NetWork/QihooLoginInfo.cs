public class QihooLoginInfo
{
}
